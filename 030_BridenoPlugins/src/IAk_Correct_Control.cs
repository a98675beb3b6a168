/*
 * A contract for a correction control: on/off state, button enablement, and events for toggling,
 * pressing Correct and double-clicking.
 */
using System;

namespace Brideno.Plugins
{
	public interface IAK_Correct_Control
	{
		event EventHandler<EventArgs> CorrectionOnOffChanged;
		event EventHandler<EventArgs> CorrectPressed;
		event EventHandler<EventArgs> DoubleClicked;

		bool IsCorrectionOn { get; set; }
		bool IsCorrectionButtonEnabled { get; set; }
	}
}
