using Brideno.Registration;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
	/// <summary>
	/// The link of the dialog recording control to the tool: the mode, the channel boxes, the
	/// channel selection and the commands, sent through the recorder for the active DialogAKSH.
	/// No file holds the command header or the channel-selection command: they come from the
	/// plug-in's config string ("cmd=req,value,index; sel=N"), as its neighbours take theirs.
	/// </summary>
	public partial class DialogAKSHControl
	{
		private bool ak8Mode;

		/// <summary>Switches the control into the eight-channel (АК8) mode.</summary>
		public void SetMode(bool ak8)
		{
			ak8Mode = ak8;
		}

		/// <summary>Reads the mode: true in the eight-channel mode.</summary>
		private bool IsAk8Mode()
		{
			return ak8Mode;
		}

		/// <summary>Busy while the start runs (state 10); failures re-enable through state 11.</summary>
		private void SetBusyState()
		{
			SetState(10);
		}

		/// <summary>The channel boxes, in panel order.</summary>
		private List<CheckBox> GetChannelBoxes()
		{
			return channelsPanel.Controls.OfType<CheckBox>().ToList();
		}

		/// <summary>
		/// Writes the channel selection to the tool: one bit per checked channel (channel n is bit
		/// n-1), low byte first, under the configured "sel" command.
		/// </summary>
		private bool WriteChannelSelection()
		{
			var prm = DialogAKSH.Current?.ArgParams;
			if (prm == null || !prm.ContainsKey("sel") || !int.TryParse(prm["sel"], out int sel))
				return false;
			int mask = 0;
			foreach (CheckBox c in GetChannelBoxes().Where(c => c.Checked))
				mask |= 1 << (int.Parse(c.Tag.ToString()) - 1);
			return SendToolCommand(3, sel, new byte[] { (byte)mask, (byte)(mask >> 8) });
		}

		/// <summary>
		/// Sends a command to the tool at the address: the configured header, the address, the
		/// command and its bytes. False when there is no header or no recorder to take it.
		/// </summary>
		private bool SendToolCommand(int address, int command, byte[] data)
		{
			var plugin = DialogAKSH.Current;
			if (plugin == null || !plugin.ArgParams.TryGetValue("cmd", out string cmd))
				return false;
			var head = cmd.Split(',').Where(x => x.Trim().Length > 0).Select(x => decimal.Parse(x.Trim())).ToList();
			if (head.Count < 3)
				return false;
			head.Add(address);
			head.Add(command);
			head.AddRange(data.Select(x => (decimal)x));
			return Registrator.SendRegComand(new RegCommand(RegCommandType.VulcanComandB, head.ToArray()), plugin);
		}
	}

	/// <summary>The link to a tool's planshet: Init says whether the recorder that reaches the tool is connected.</summary>
	public class MainControl
	{
		public MainControl(Planshet planshet, bool readOnly)
		{
			Planshet = planshet;
			ReadOnly = readOnly;
		}

		public Planshet Planshet { get; }
		public bool ReadOnly { get; }

		public bool Init()
		{
			return Registrator.CurrentConnected;
		}
	}
}
