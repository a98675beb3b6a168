/*
 * Holds one step's code and description for display and editing, with localized display labels on
 * both properties. A new step starts with the code "default" and a placeholder description.
 * ToString returns the code, so lists show steps by code.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
    /// <summary>
    /// Step definition
    /// </summary>
    public class SyvetiaStep : IHasName
    {
        private string name;
        private string description;
        
        /// <summary>
        /// The steps collection's GetItem matches on this value, so it also serves as the lookup
        /// key.
        /// </summary>
        [DisplayName("Код")]
        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => name;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => name = value;
        }

        [DisplayName("Описание")]
        public string Description
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => description;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => description = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Yields null if Name was assigned null, since no default is re-applied after
            // construction.
            return Name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SyvetiaStep()
        {
            // Constructor defaults keep both fields non-null until a caller assigns otherwise.
            name = "default";
            description = "Не задано";
            
        }
    }
}
