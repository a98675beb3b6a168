using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
	/// <summary>
	/// Dafna's serial exchange. No file gives the packet layout: the request and where the reply
	/// holds its fields come from the tool's config string, as its neighbours take theirs:
	/// "req=AA 01" (request bytes in hex; the packet number follows them), "len=N" (reply bytes),
	/// "num=i" (offset of the packet number), "code=i" (offset of the 16-bit code), "regs=i"
	/// (offset of the first 16-bit register); 16-bit values low byte first.
	/// </summary>
	public partial class Dafna
	{
		static Dictionary<string, string> prm = new Dictionary<string, string>();

		public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
		{
			base.Activate(argument, plt, cfg);
			prm = ArgParams;
		}

		static int Prm(string key)
		{
			return int.Parse(prm[key]);
		}

		/// <summary>
		/// Sends the request with the current packet number, reads the reply and takes its
		/// packet number, code and registers; the next request carries the next number.
		/// </summary>
		static void ReadPacket()
		{
			byte[] request = prm["req"].Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(x => Convert.ToByte(x, 16)).Concat(new[] { pkt_no }).ToArray();
			req = true;
			req_lat = DateTime.Now;
			_port.Write(request, 0, request.Length);

			byte[] reply = new byte[Prm("len")];
			for (int n = 0; n < reply.Length; )
				n += _port.Read(reply, n, reply.Length - n);
			req = false;

			last_pkt_no = reply[Prm("num")];
			int c = Prm("code");
			code = (ushort)(reply[c] | reply[c + 1] << 8);
			int r = Prm("regs");
			for (int i = 0; i < rds.Length && r + 2 * i + 1 < reply.Length; i++)
				rds[i] = (ushort)(reply[r + 2 * i] | reply[r + 2 * i + 1] << 8);
			pkt_no++;
		}
	}

	/// <summary>Dafna's side panel: picks and opens the serial port and shows the exchange status.</summary>
	public class DafnaControl : UserControl
	{
		readonly ComboBox portComboBox = new ComboBox { Dock = DockStyle.Top };
		readonly ComboBox baudComboBox = new ComboBox { Dock = DockStyle.Top };
		readonly Button connectButton = new Button { Dock = DockStyle.Top, Text = Utils.Loc("Подключить", "Connect") };
		readonly Label statusLabel = new Label { Dock = DockStyle.Top };

		public DafnaControl()
		{
			portComboBox.Items.AddRange(SerialPort.GetPortNames());
			baudComboBox.Items.AddRange(new object[] { "9600", "19200", "38400", "57600", "115200" });
			baudComboBox.Text = new SerialPort().BaudRate.ToString();
			connectButton.Click += (s, e) => Connect();
			Controls.AddRange(new Control[] { statusLabel, connectButton, baudComboBox, portComboBox });
			Height = 100;
		}

		/// <summary>The open port (null until connected).</summary>
		public SerialPort Port { get; private set; }

		public event EventHandler<EventArgs> PortConnected;

		void Connect()
		{
			try
			{
				Port?.Close();
				Port = new SerialPort(portComboBox.Text, int.Parse(baudComboBox.Text));
				Port.Open();
				PortConnected?.Invoke(this, EventArgs.Empty);
			}
			catch (Exception ex)
			{
				SetStatus(ex.Message);
			}
		}

		public void SetStatus(string status)
		{
			if (InvokeRequired)
				BeginInvoke(new Action<string>(SetStatus), status);
			else
				statusLabel.Text = status;
		}
	}
}
