using System.Windows.Forms;

namespace Brideno
{
	/// <summary>
	/// The warnings window that Warnings creates once on first use.
	/// </summary>
	public class WarningsForm : Form
	{
	}
}
