/*
 * Polls an RS-485 actuator controller over a COM port shared with other adapters. A background
 * loop reads a status frame each cycle and, while holding the shared port lock, sends any queued
 * command frame. ReadFrame sends a two-byte request, checks the 11-byte reply's echo and checksum,
 * and decodes the U, I, frequency and stabilisation-mode fields. SetUI can pin the current mode,
 * and ReadFrame then stamps that mode into every frame.
 */
using System.ComponentModel;
using System.Threading;
using System.IO;
using Brideno;


namespace Brideno.Registrators
{
	public class AktorGekatControler485Kairos : AktorGekatControler485
	{
		protected override string GetDeviceName
		{
			get
			{
				return Resources.AktorControler485;
			}
		}

		/// <summary>
		/// When non-null, this overrides CurMode in each frame that ReadFrame builds.
		/// </summary>
		AktorGekatMode? PendingModeToSet = null;

		public override void SetUI(int u, int i)
		{
		  base.SetUI(u, i);

		  // A positive u pins the mode current at this call, while zero or a negative u clears the
		  // pin.
		  if (u > 0)
			  PendingModeToSet = CurMode;
		  else
			  PendingModeToSet = null;
		}

		protected override void Exchange(object sender, DoWorkEventArgs e)
		{
		  while (true)
		  {
			if (!CommonA485Exchange.Connected)
				return;
			if (e.Cancel)
				return;

			Thread.Sleep(400);

			if (!Connected)
				return;

			var Resp = new AktorGekatDataFrame();

			var ComLockObj = CommonA485Exchange.Mutex; // Locker to allow EXCTUSIVE access to COM-port shared between differents adapters
			bool bLocked = false; // If locked [by this adapter] - should be unlocked in any cases at the end

			try
			{
			  Monitor.Enter(ComLockObj, ref bLocked);
			  {

			  Resp = ReadFrame();

			  // A bad checksum or a mismatched echo clears the port buffers, so leftover bytes
			  // don't misalign the next read.
			  if (!Resp.CRC_OK)
				CommonA485Exchange.ClearBuffers();

			  LastFrame = Resp;

			  Thread.Sleep(50);

			  if (FrameToSend != null)
			  {
				Thread.Sleep(100);
				CommonA485Exchange.Write(FrameToSend);
				FrameToSend = null;
				Thread.Sleep(100);
				// The 3-byte reply to the command is read and discarded.
				CommonA485Exchange.ReadBytes(3);
			  }

			  }
			}
			catch (System.TimeoutException)
			{
				// A timeout inside the lock marks the frame as not received, and finally still
				// releases the lock.
				Resp.DataReceived = false;
			}
			finally
			{
				if (bLocked) Monitor.Exit(ComLockObj);
			}

			Worker.ReportProgress(0, Resp);

			if (Resp.DataReceived)
			  TimeOutCount = 0;
			else
			  TimeOutCount++;

			// The loop ends on the eleventh consecutive cycle without data.
			if (TimeOutCount > 10)
			  return;
		  }
		}

		protected override byte[] SendCmd(byte[] cmd)
		{
		  Thread.Sleep(100);
		  CommonA485Exchange.Write(cmd);
		  FrameToSend = null;

		  Thread.Sleep(100);
		  var Res = CommonA485Exchange.ReadBytes(3);
		  Thread.Sleep(100);
		  return Res;
		}

		protected override byte[] GetWriteCmdBytes(int u, int i, bool manual)
		{
		  int icor = 0;
		  // The third field carries AktorFreq only in CU mode and is zero otherwise. Fields go low
		  // byte first, so u=300 becomes 44, 1.
		  if (CurMode == AktorGekatMode.CU)
			icor = AktorFreq;

		  return Brideno.CRC.Add_CRC8(
		   new byte[]{6, 16,
					   (byte)(u&0xff),
					   (byte)(u>>8),
					   (byte)(i&0xff),
					   (byte)(i>>8),
					   (byte)(icor&0xff),
					   (byte)(icor>>8),
					   0,0				   
					  });

		}
	 
		protected override AktorGekatDataFrame ReadFrame()
		{
		 byte[] bytes;

		  byte[] request = Brideno.CRC.Add_CRC8(new byte[]{6, 3});
		  Thread.Sleep(10);
		  CommonA485Exchange.Write(request);
		  Thread.Sleep(10);

		  bytes = CommonA485Exchange.ReadBytes(11);

		   // The checksum over the first 10 bytes is compared with byte 10 only when the reply
		   // echoes both request bytes.
		   byte xorsum = Brideno.CRC.Calc_CRC8(bytes, 10);
		   bool CRC_OK;

		   if (bytes[0]==request[0] && bytes[1]==request[1])
					CRC_OK = bytes[10]==xorsum;
			else
				CRC_OK = false;

		   BinaryReader reader= new BinaryReader(new MemoryStream(bytes));
		   reader.BaseStream.Position=2;
		   int curA = reader.ReadUInt16();
		   int curIc = reader.ReadUInt16();
		   int curF = reader.ReadUInt16();
		   byte StabMode = reader.ReadByte();

		   var _AktorGekatDataFrame = new AktorGekatDataFrame();
		   // Frequencies other than 50, 200, 300 or 400 leave AktorFreq at its default.
		   switch(curF)
		   {
			 case 50:
			 case 200:
			 case 300:
			 case 400:
						_AktorGekatDataFrame.AktorFreq = (AktorFreq)curF;
						break;
		   }

		   _AktorGekatDataFrame.CurrrentU = curA;
		   _AktorGekatDataFrame.CurrrentI = curIc;
		   // Mode bytes other than 2 or 3 leave CurStabMode unset.
		   if (StabMode == 2)
				_AktorGekatDataFrame.CurStabMode = AktorGekatStabMode.ResonansFreq;
			if (StabMode == 3)
				_AktorGekatDataFrame.CurStabMode = AktorGekatStabMode.MagneticFlow;

		    _AktorGekatDataFrame.CRC_OK = CRC_OK;
			_AktorGekatDataFrame.DataReceived = true;
			if (PendingModeToSet != null)
				_AktorGekatDataFrame.Mode = PendingModeToSet.Value;
			else
				_AktorGekatDataFrame.Mode = CurMode;

		   return _AktorGekatDataFrame;
		}


	}
}
