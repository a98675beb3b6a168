/*
 * Declares valve state, valve action and power-source enums, plus small classes that hold a target
 * in public fields and expose bool methods for use as LINQ predicates. Callers must set those
 * fields before passing the methods to Count or Where. ConfigComparison reports an entry as
 * missing when no stored planshet, selected address or config channel matches it. RegDataFilter
 * first checks that a reply was read and received OK, then splits accepted data by PS state, or by
 * reply error and battery level.
 */
using Brideno.Registration;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins;

public partial class Lannolix2AutoForm : Form
{
	private enum ValveState
	{
		[Description("Открыто")]
		Open = 0,
		[Description("Закрыто")]
		Closed = 1,
		[Description("Промежуточное")]
		Intermediate = 2
	}

	private enum ValveAction
	{
		Раскрытие = 0,
		Закрытие = 1
	}

	public enum OpenClosePowerType
	{
		[Description("Внешний источник")]
		External = 0,
		[Description("Вулкан")]
		Vulcan = 1
	}

	private sealed partial class ModuleMatch
	{
		/// <summary>
		/// Entries without a PltEntry are rejected before Module is asked, so IsForTool only sees
		/// entries that have one.
		/// </summary>
		internal bool IsDetectedEntryAccepted(AsmAutoDetectEntry entry)
		{
			if (entry.PltEntry == null)
			{
				return false;
			}
			return Module.IsForTool(entry);
		}
	}

	private sealed class ConfigComparison
	{
		public PltAsmEntry[] PltEntries;

		public Asm CurrentAsm;

		public PriborConfig Config;

		/// <summary>
		/// Non-plot entries return false, so only a PltAsmEntry can be reported missing, and only
		/// when no PltEntries item shares its planshet name.
		/// </summary>
		internal bool IsPlanshetMissing(AsmEntry entry)
		{
			PlanshetMatch match = new PlanshetMatch();
			match.Entry = entry;
			if (!(match.Entry is PltAsmEntry))
			{
				return false;
			}
			return PltEntries.Count(match.HasSamePlanshet) == 0;
		}

		internal bool IsAddressNotSelected(PltAsmEntry entry)
		{
			SelectedAddressMatch match = new SelectedAddressMatch();
			match.Target = entry;
			// The Where keeps only PltAsmEntry items, so the cast inside HasSameAddress gets no
			// other type.
			return CurrentAsm.Selected.Where(e => e is PltAsmEntry).Count(match.HasSameAddress) == 0;
		}

		internal bool IsChannelMissing(ChanelInfo channel)
		{
			ChannelNameMatch match = new ChannelNameMatch();
			match.Channel = channel;
			// Names compare case-insensitively, so "T1" and "t1" count as the same channel.
			return Config.Chanels.Count(match.HasSameName) == 0;
		}
	}

	private sealed class PlanshetMatch
	{
		public AsmEntry Entry;

		internal bool HasSamePlanshet(PltAsmEntry entry)
		{
			return entry.Planshet.Name == (Entry as PltAsmEntry).Planshet.Name;
		}
	}

	private sealed class AddressMatch
	{
		public PltAsmEntry Target;

		internal bool HasSameAddress(PltAsmEntry entry)
		{
			return entry.Adress == Target.Adress;
		}
	}

	private sealed class SelectedAddressMatch
	{
		public PltAsmEntry Target;

		internal bool HasSameAddress(AsmEntry entry)
		{
			return (entry as PltAsmEntry).Adress == Target.Adress;
		}
	}

	private sealed class ChannelNameMatch
	{
		public ChanelInfo Channel;

		internal bool HasSameName(ChanelInfo channel)
		{
			return channel.ChanelName.ToLower() == Channel.ChanelName.ToLower();
		}
	}

	private sealed class RegDataFilter
	{
		public Lannolix2AutoForm Form;

		public ValveModule Device;

		public Func<RegData, bool> FirstPredicate;

		public Func<RegData, bool> SecondPredicate;

		internal bool IsAcceptedUnmarked(RegData data)
		{
			// The Unmarked and Marked filters split accepted data by IsPSState.
			return IsAccepted(data) && !Form.IsPSState(data);
		}

		internal bool IsAcceptedConfirmed(RegData data)
		{
			// The Confirmed and Unconfirmed filters both drop reply errors and split on
			// IsBatteryLow.
			return IsAccepted(data) && !Device.IsReplyError(data) && Device.IsBatteryLow(data);
		}

		internal bool IsAcceptedUnconfirmed(RegData data)
		{
			return IsAccepted(data) && !Device.IsReplyError(data) && !Device.IsBatteryLow(data);
		}

		internal bool IsAcceptedMarked(RegData data)
		{
			return IsAccepted(data) && Form.IsPSState(data);
		}

		private bool IsAccepted(RegData data)
		{
			// Because of the &&, ReceiveOK is not evaluated when ReadResponse against testWorker
			// fails.
			return Form.ReadResponse(data, Form.testWorker) && Lannolix2AutoStatus.ReceiveOK(data);
		}
	}
}
