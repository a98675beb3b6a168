/*
 * Immutable event data carrying a text plus the main form mode before and after a mode change.
 */
using System;

namespace Spectr
{
    public class ModeChangeEventArgs
    {
        public ModeChangeEventArgs( string text, MainFormMode oldMode, MainFormMode newMode )
        {
            Text = text;
            OldMode = oldMode;
            NewMode = newMode;
        }
        public String Text { get; private set; }
        public MainFormMode OldMode { get; private set; }
        public MainFormMode NewMode { get; private set; }
    }
}
