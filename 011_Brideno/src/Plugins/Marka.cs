/*
 * A plugin that keeps four boolean gain flags in step with a MarkaGains object stored in the
 * parent device's CHANGE_REG8 register, and shows header details on its MarkaPluginControl.
 * GetControl must run first, because every other member dereferences control; it reads the
 * register once and sets each flag where a stored gain differs from 1. StopRegistring writes gains
 * built from those flags back to the device, at most once until gainsApplied is cleared again.
 * EndCalibration writes unit gains and the stored frames, then clears gainsApplied so that the
 * next StopRegistring writes the flag-based gains again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using Brideno;
using Brideno.Devices;
using System.IO;

namespace Brideno.Plugins
{
	public class Marka : BasePlugin
	{
		private bool gainsApplied;
		/// <summary>
		/// Filled only through calibrationFrames in EndCalibration; StartCalibration replaces it
		/// with an empty list.
		/// </summary>
		private List<byte[]> calibrationFrames;
		private int calibrationCount;
		public bool GKS;
		public bool INGKS;
		public bool INGKS2;
		public bool INGKS2_v2013;
		private MarkaPluginControl control;
		private string outputPath;
		private MarkaHeader header;
		private int frameWidth;
		public bool ShowClb;
		private bool stopRequested;
		private int pendingFrames;
		private FileStream outputStream;
		private Dictionary<string, Counter> counters;
		private int frameIndex;
		private Dictionary<string, double> values;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void StartCalibration(int count)
		{
			calibrationFrames = new List<byte[]>();
			calibrationCount = count;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void EndCalibration()
		{
			// Frames are sent only when exactly the requested number was collected, so a partial
			// or overfull set writes nothing at all.
			int expectedCount = calibrationCount;
			if (calibrationFrames != null && calibrationFrames.Count == expectedCount)
			{
				BaseDevice device = (BaseDevice)control.parent;
				MarkaGains markaGains = (MarkaGains)device.GetRegistr(Devices.CHANGE_REG8);
				if (markaGains == null)
				{
					markaGains = new MarkaGains();
				}
				// Unit gains are written before the frames, so the device holds 1 for every gain
				// while CALIBR_REG8 receives them.
				markaGains.GKSGain = 1m;
				markaGains.INGKSGain = 1m;
				markaGains.INGKS2Gain2 = 1m;
				markaGains.INGKS2Gain1 = 1m;
				device.SetRegistr(Devices.CHANGE_REG8, (object)markaGains);
				for (int j = 0; j < expectedCount; j++)
				{
					byte[] array = calibrationFrames[j];
					device.SetDataRegistr(Devices.CALIBR_REG8, array);
				}
				gainsApplied = false;
			}
		}

		public MarkaHeader MarkaHeader
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// The header is built once with defaults and cached, but WIDTH, DATE and TIME are
				// overwritten on every read, so each caller sees the current width and clock.
				MarkaHeader markaHeader = header;
				if (markaHeader == null)
				{
					markaHeader = new MarkaHeader
					{
						VER = "USB2.0, SPI"
					};
					BaseDevice device = (BaseDevice)control.parent;
					object manufacturer = device.GetRegistr(Devices.MANUFACTURER);
					object modelName = device.GetRegistr(Devices.MODEL_NAME);
					// A null register falls back to fixed text; a non-null value that isn't a
					// string makes the cast throw InvalidCastException.
					markaHeader.MEAS_EQUIP = (manufacturer == null) ? "Brideno" : (string)manufacturer;
					markaHeader.MODEL = (modelName == null) ? "Cam-Link 5000 PC" : (string)modelName;
					markaHeader.FORMAT = "RGB";
					header = markaHeader;
				}
				markaHeader.WIDTH = frameWidth;
				DateTime value = DateTime.Now;
				markaHeader.DATE = value.ToString("dd-MM-yyyy");
				markaHeader.TIME = value.ToString("HH:mm:ss");
				return markaHeader;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				header = value;
				if (value == null)
				{
					// Clearing the header takes the width from the control's parent, so the next
					// get rebuilds the defaults with that width.
					frameWidth = control.Parent.Width;
				}
				else
				{
					// The checked cast throws OverflowException instead of wrapping when WIDTH
					// falls outside the int range.
					frameWidth = checked((int)value.WIDTH);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void StartRegistring()
		{
			control.WXnFEuRNmbt.Enabled = false;
			stopRequested = false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override object GetControl(object param)
		{
			if (control == null)
			{
				control = new MarkaPluginControl
				{
					Plugin = this
				};
				control.WXnFEuRNmbt.Enabled = true;
				MarkaGains markaGains = (MarkaGains)((BaseDevice)control.parent).GetRegistr(Devices.CHANGE_REG8);
				if (markaGains == null)
				{
					markaGains = new MarkaGains();
				}
				// A flag is set when the stored gain isn't exactly 1. With no register, the new
				// MarkaGains holds decimal zeros, so all four flags become true.
				GKS = markaGains.GKSGain != 1m;
				INGKS = markaGains.INGKSGain != 1m;
				INGKS2 = markaGains.INGKS2Gain2 != 1m;
				INGKS2_v2013 = markaGains.INGKS2Gain1 != 1m;
				// These resets change only the local object and aren't written back. Setting
				// gainsApplied keeps StopRegistring from writing until EndCalibration clears it.
				markaGains.GKSGain = 1m;
				markaGains.INGKSGain = 1m;
				markaGains.INGKS2Gain2 = 1m;
				markaGains.INGKS2Gain1 = 1m;
				gainsApplied = true;
			}
			return control;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void StopRegistring()
		{
			MarkaGains markaGains;
			if (!gainsApplied)
			{
				gainsApplied = true;
				BaseDevice device = (BaseDevice)control.parent;
				markaGains = (MarkaGains)device.GetRegistr(Devices.CHANGE_REG8);
				if (markaGains == null)
				{
					markaGains = new MarkaGains();
				}
				// For example, GKS true and INGKS2 false give GKSGain 1.2 and INGKS2Gain2 1.0; the
				// two INGKS2 flags map to 2.0 and the others to 1.2.
				markaGains.GKSGain = (decimal)(GKS ? 1.2 : 1.0);
				markaGains.INGKS2Gain1 = (decimal)(INGKS2_v2013 ? 2.0 : 1.0);
				markaGains.INGKS2Gain2 = (decimal)(INGKS2 ? 2.0 : 1.0);
				markaGains.INGKSGain = (decimal)(INGKS ? 1.2 : 1.0);
				device.SetRegistr(Devices.CHANGE_REG8, (object)markaGains);
			}
			control.WXnFEuRNmbt.Enabled = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void StartRecord()
		{
			control.WXnFEuRNmbt.Enabled = false;
			// Reading the property refreshes DATE and TIME, so the labels show when recording
			// started.
			MarkaHeader markaHeader = MarkaHeader;
			control.JV1oHd0PG61.Text = markaHeader.MEAS_EQUIP;
			control.BKcoglrly9S.Text = markaHeader.MODEL;
			control.ZgOoSqO5rhc.Text = frameWidth.ToString();
			control.WCyoPQSPkJPaw.Text = markaHeader.DATE;
			control.McfotwnBNxsm4.Text = markaHeader.TIME;
			control.WXnFEuRNmbt.Enabled = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void StopRecord()
		{
			base.StopRecord();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetLabelValue(Label a, int b, bool c)
		{
			// Calls from other threads are queued to the label's UI thread through BeginInvoke and
			// return at once, without waiting for the update.
			if (a.InvokeRequired)
			{
				a.BeginInvoke(new Action<Label, int, bool>(SetLabelValue), a, b, c);
			}
			else
			{
				a.Text = b.ToString() + (c ? "XiAkFsQcC4G" : string.Empty);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void RegDataReceived(RegData raw)
		{
			base.RegDataReceived(raw);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Marka()
		{
			gainsApplied = false;
		}

		/// <summary>
		/// Holds a value and a count per key in the counters dictionary, with plain get and set
		/// access and no checks.
		/// </summary>
		private class Counter
		{
			private int value;
			private int count;

			public int Value
			{
				get
				{
					return value;
				}
				set
				{
					this.value = value;
				}
			}

			public int Count
			{
				get
				{
					return count;
				}
				set
				{
					count = value;
				}
			}
		}
	}
}
