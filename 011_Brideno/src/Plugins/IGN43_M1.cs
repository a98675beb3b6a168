/*
 * Turns incoming registration frames into RegistredData. After base handling and the DG05zp89GC6
 * check, raw frames or 128-sample Z frames yield a data channel and, when valid, a battery
 * temperature channel, built under a lock. Every frame that passes DG05zp89GC6 is also forwarded
 * to LWf43AqMikc and the merger callback. The last frame that passes the raw test is kept for
 * SaveLastRawRecord.
 */
using System;
using Brideno;

using System.Data.OleDb;
using System.Windows.Forms;

namespace Brideno.Plugins
{
	public class IGN43_M1 : Ign_43
	{
		private RegData lastRawData = null;

		public IGN43_M1()
		{
		}

		public override void StartRegistring()
		{
		}

		public override void StopRegistring()
		{
		}
		
		public override void RegDataReceived(RegData raw)
		{
			try
			{
				base.RegDataReceived(raw);
				
				if (DG05zp89GC6())
				{
					if (IsWriteRaw || (raw.isZ && raw.Count == 128))
					{
						if (LhWPwy89oU2(Program.INI.LimitRecFrames))
							tfOkwy89fle();
						
						lock (this)
						{
							if ((IsRecord || Program.INI.CanServiceRawWork) && NumberChannelsData >= 0)
							{
								// Channel offset into the frame: 6 gives 4, while 0 stays 0.
								int off = NumberChannelsData; if (off > 0) off -= 2;

								RegistredData data = new RegistredData(this);
								data.Channels.Add((byte)NumberChannelsData);
								if (this.IsCrt && this.CrtId == NumberChannelsData) this.crt_IndexChannels.Add(0);
								
								data.Y.Add(rsaqh89qi8(raw, off));
								
								short t = GetBatT(raw);
								if (t != BAT_T_ERROR && t != BAT_T_NO && BATTring && !data.BatT.Contains(t))
								{
									data.BatT.Add(t);
									// The temperature channel sits four past the data channel. Its
									// value is a little-endian 16-bit word read from bytes off and
									// off+1.
									off = NumberChannelsData + 4;
									data.Channels.Add((byte)off);

									if (this.IsCrt && this.crt_IndexChannels.Count == 0 && this.CrtId == off)
										this.crt_IndexChannels.Add(0);

									data.Y.Add(rn6QQI899ct((ushort)(raw[off] | (raw[off + 1] << 8))));
								}
							
								v8xLZK89ziJ(data);
								ChannelsCalculated(data, raw);
							}

							// The frame is kept even when nothing is recorded.
							lastRawData = raw;
						}
					}
						
					// This runs for every frame that passes DG05zp89GC6, even ones skipped above.
					LWf43AqMikc.AddRegDataItem(raw);
					Program.DeviceManager.GetMergerControlCallback().CmdRegData(raw);
				}
			}
			catch(Exception exc)
			{
				WthtCfqMpf0(exc);
			}
		}
		
		private string FormatCoordinate(UInt16 a, UInt16 b)
		{
			// Example: a = 250 fails this test and gives "-78.º 5'E" from the next branch.
			if (a >= 1000)
				return string.Format("{0}{1}º {2}'N", (((a / 1000) / 6) - 15) * 6, '.', ((a / 1000) % 6) * 10);
			else if (a >= 100)
				return string.Format("{0}{1}º {2}'E", ((a / 100) - 15) * 6, '.', (a % 100) / 10);
			
			return string.Format("{0}{1}º {2}'N", ((a / 6) - 15) * 6, '.', (a % 6) * 10);
		}
		
		private void SaveLastRawRecord()
		{
			// Nothing is stored until a frame has been kept; otherwise its samples are cast to
			// bytes and stored under "SPEED0".
			if (lastRawData == null) return;
			byte[] block = new byte[lastRawData.Count];
			
			for (int i = 0; i < block.Length; i++)
				block[i] = (byte)lastRawData[i];
			
			SLUlIAq675c.AddNewRecord(session, "SPEED0", SLUlIAq675c.GetNewExceptionCode(),
			                         true, DateTime.Now, "", block);
		}

		protected override IgnBase.z30z60 GetSpecs(RegData raw, int offset)
		{
			return null;
		}
	}
}
