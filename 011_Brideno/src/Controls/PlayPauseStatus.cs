/*
 * Three states a playback control can be in: playing, paused, stopped.
 */
using System.Windows.Forms;

namespace Brideno.Controls
{
	public enum PlayPauseStatus
	{
		Playing, Paused, Stoped
	}
}
