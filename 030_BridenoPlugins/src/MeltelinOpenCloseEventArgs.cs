using System;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Management;
using BeldeDor;
using System.Xml.Schema;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
    /// <summary>
    /// Event data for a Meltelin open or close. Both properties are settable, so a listener can
    /// change Action or Name and the code that raised the event would see the change.
    /// </summary>
    public class MeltelinOpenCloseEventArgs : EventArgs
    {
        private MeltelinOpenCloseAction action;
        /// <summary>
        /// Never set in a constructor, so Name is null until assigned.
        /// </summary>
        private string fName;

        public MeltelinOpenCloseAction Action
        {
            // NoInlining keeps each accessor a real call rather than being inlined.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return action;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                action = value;
            }
        }

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return fName;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                fName = value;
            }
        }
    }
}
