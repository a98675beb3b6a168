/*
 * A mutable pair of a name and its text data, stored in VaribleCollection. The parameterless
 * constructor sets both to empty strings instead of leaving them null. ToString joins them with a
 * colon.
 */
using System.Runtime.CompilerServices;

namespace  Brideno.Registration
{
    public class VaribleEntry
    {
        private string name;

        private string data;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public VaribleEntry()
        {
            this.name = "";
            this.data = "";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public VaribleEntry(string name, string data)
        {
            // Both fields are set to empty strings first and then replaced by the arguments, so
            // null arguments still end up as null.
            this.name = "";
            this.data = "";
            this.name = name;
            this.data = data;
        }

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.name;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.name = value;
            }
        }

        public string Data
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.data;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.data = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // With Name "x" and Data "5" the result is "x:5".
            return this.Name + ":" + this.Data;
        }
    }
}
