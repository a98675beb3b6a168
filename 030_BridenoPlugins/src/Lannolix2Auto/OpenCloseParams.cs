/*
 * Describes one module's open and close control. OpenCloseParams holds the action, power type,
 * address, voltage and data offset. It builds motor on and off commands from the address and
 * matches detection entries by a prefix of the planshet name. PfOpenCloseParams reads motor and
 * position state from the status byte at 3 + DataOffset, and MKOpenCloseParams reuses that logic
 * under another module name.
 */
using Brideno;
using Brideno.Registration;

namespace Brideno.Plugins.Lannolix2Auto
{
	public abstract class OpenCloseParams
	{
		public bool DoNotFinish { get; set; }

		public abstract string ModuleName { get; }

		public AsmAutoDetectEntry TableEntry { get; set; }

		public Planshet Planshet { get; set; }

		public PriborConfig Config { get; set; }

		/// <summary>
		/// The result depends only on Action; Закрытие selects the second constant.
		/// </summary>
		public virtual long Rele64
		{
			get
			{
				long result = 1213899079953L;
				if (Action == OpenCloseAction.Закрытие)
				{
					result = 1214167515409L;
				}
				return result;
			}
		}

		public virtual int Rele
		{
			get
			{
				int result = 141825;
				if (Action == OpenCloseAction.Закрытие)
				{
					result = 141829;
				}
				return result;
			}
		}

		public OpenClosePowerType PowerType { get; set; }

		public OpenCloseAction Action { get; set; }

		public int DataOffset { get; set; }

		public virtual OpenCloseState GetState(RegData rd)
		{
			return OpenCloseState.Intermediate;
		}

		public virtual bool IsMotorOn(RegData rd)
		{
			return false;
		}

		public virtual void SetPlanshetName(string name)
		{
		}

		public virtual bool DoControlMotor => true;

		/// <summary>
		/// Returns false unless the table entry, planshet and config are all set; otherwise the
		/// frame is wrapped as RegistredData for the entry to judge.
		/// </summary>
		public bool ReceiveErr(RegData rd)
		{
			if (TableEntry != null && Planshet != null && Config != null)
			{
				return TableEntry.ReceiveErr(new RegistredData(rd, Config, Planshet));
			}
			return false;
		}

		public int Voltage { get; set; }

		public int Adress { get; set; }

		/// <summary>
		/// Case-insensitive prefix match on the planshet name; an entry without PltEntry never
		/// matches.
		/// </summary>
		public virtual bool IsMyEntry(AsmAutoDetectEntry e)
		{
			if (e.PltEntry != null)
			{
				return ((XmlSerrializedObject)e.PltEntry.Planshet).Name.ToUpper().StartsWith(ModuleName.ToUpper());
			}
			return false;
		}

		/// <summary>
		/// The address is written in lowercase hex, so Adress 90 gives 0x5a.
		/// </summary>
		public virtual string MotorOnCmd => "VulcanComandB 0xC6 0x2 0x0 0x0 0x" + System.Convert.ToString(Adress, 16) + " 0x1 0xA2 0xFF 0x01";

		public virtual string MotorOffCmd => "VulcanComandB 0xC6 0x2 0x0 0x0 0x" + System.Convert.ToString(Adress, 16) + " 0x1 0xA4 0xFF 0x01";
	}
	

	public class MKOpenCloseParams : PfOpenCloseParams
	{
		public override string ModuleName => "МАГИС-МК+БМК";
	}

	public class PfOpenCloseParams : OpenCloseParams
	{
		public override bool IsMotorOn(RegData rd)
		{
			// Bit 5 of the status byte is zero while the motor runs; an index past the end of the
			// frame reads as off.
			int statusIndex = 3 + DataOffset;
			if (statusIndex >= rd.DataB.Length)
			{
				return false;
			}
			return ((rd.DataB[statusIndex] >> 5) & 1) == 0;
		}

		public override bool DoControlMotor => true;
		
		public override OpenCloseState GetState(RegData rd)
		{
			int statusIndex = 3 + DataOffset;
			if (statusIndex >= rd.DataB.Length)
			{
				return OpenCloseState.Intermediate;
			}
			// Only the low two bits are used: 1 means closed, 2 means opened, and 0 or 3 mean
			// intermediate; for example 0x22 gives opened.
			int stateBits = rd.DataB[statusIndex] & 3;
			if (stateBits == 1)
			{
				return OpenCloseState.Closed;
			}
			if (stateBits == 2)
			{
				return OpenCloseState.Opened;
			}
			return OpenCloseState.Intermediate;
		}

		public override string ModuleName => "МАГИС-ПФ";
	}
}
