/*
 * Drives a device through the FTD2XX driver's native calls to send and receive 16-bit words, and
 * holds reading-progress state (status, percent, size, elapsed and remaining time) for callers
 * that subscribe to ReadingProgress. Outgoing words are passed through LIS.Swap, optionally
 * followed by a CRC16, and handed to the byte-level SendData. Incoming bytes from ReadData are
 * turned back into words the same way. FTDeviceHandle is the driver handle shared by every call,
 * and Close skips the driver calls when it is zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Brideno;

namespace Brideno.Plugins
{
	public partial class FTDReader
	{
		private EventHandler<EventArgs> m_ReadingProgress;
		public enum ReadingStatus 
		{
			None,
			Reading,
			Finished,
			Canceled,
			Error 
		}

		[DllImport(@"FTD2XX.dll", EntryPoint = @"FT_Open")]
		private static extern FT_Result FT_Open( int cport, out int pHandle );

		[DllImport(@"FTD2XX.dll", EntryPoint = @"FT_ListDevices")]
		private static extern FT_Result FT_ListDevices(out uint lpdwNumDevices, out int Handle, uint d);

		[DllImport(@"FTD2XX.dll", EntryPoint = @"FT_ResetDevice")]
		private static extern FT_Result FT_ResetDevice( int Handle );

		[DllImport(@"FTD2XX.dll", EntryPoint = @"FT_SetFlowControl")]
		private static extern FT_Result FT_SetFlowControl( int Handle, ushort FlowControl, byte XOn, byte XOff );
	
		[DllImport(@"FTD2XX.dll", EntryPoint = @"FT_Purge")]
		private static extern FT_Result FT_Purge( int Handle, uint Mask );

		[DllImport(@"FTD2XX.dll", EntryPoint = @"FT_Write")]
		private static extern FT_Result FT_Write( int Handle, byte [] pBuffer, uint BytesToWrite, out uint BytesWritten );

		[DllImport(@"FTD2XX.dll", EntryPoint = @"FT_Close")]
		private static extern FT_Result FT_Close( int Handle );

		[DllImport(@"FTD2XX.dll", EntryPoint = @"FT_GetQueueStatus")]
		private static extern FT_Result FT_GetQueueStatus( int Handle, out uint pBytesAvailable );

		[DllImport(@"FTD2XX.dll", EntryPoint = @"FT_Read")]
		private static extern FT_Result FT_Read( int Handle, byte [] pBuffer, uint BytesToRead, out uint BytesRead );

		/// <summary>
		/// Only FT_OK has an explicit value (0); each later member takes its value from its
		/// position, so reordering members changes which driver status code each name matches.
		/// </summary>
		enum FT_Result : uint 
		{ 
			FT_OK = 0,
			FT_INVALID_HANDLE,
			FT_DEVICE_NOT_FOUND,
			FT_DEVICE_NOT_OPENED,
			FT_IO_ERROR,
			FT_INSUFFICIENT_RESOURCES,
			FT_INVALID_PARAMETER,
			FT_INVALID_BAUD_RATE,
			FT_DEVICE_NOT_OPENED_FOR_ERASE,
			FT_DEVICE_NOT_OPENED_FOR_WRITE,
			FT_FAILED_TO_WRITE_DEVICE,
			FT_EEPROM_READ_FAILED,
			FT_EEPROM_WRITE_FAILED,
			FT_EEPROM_ERASE_FAILED,
			FT_EEPROM_NOT_PRESENT,
			FT_EEPROM_NOT_PROGRAMMED,
			FT_INVALID_ARGS,
			FT_NOT_SUPPORTED,
			FT_OTHER_ERROR
		};

		public event EventHandler<EventArgs> ReadingProgress 
		{
			// Handlers are chained with Delegate.Combine; removing the last one leaves the field
			// null.
			add { m_ReadingProgress = (EventHandler<EventArgs>)Delegate.Combine(m_ReadingProgress, value); }
			remove { m_ReadingProgress = (EventHandler<EventArgs>)Delegate.Remove(m_ReadingProgress, value); }
		}

		ReadingStatus m_Status;
		public ReadingStatus Status 
		{
			get { return m_Status; }
			set { m_Status = value; }
		}

		int m_PercentReaded;
		public int PercentReaded 
		{
			get { return m_PercentReaded; }
			set { m_PercentReaded = value; }
		}

		uint m_Size;
		public uint Size 
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		/// <summary>
		/// Divides by 1024 twice in decimal, so fractions are kept: 3145728 bytes gives 3 and
		/// 1572864 gives 1.5.
		/// </summary>
		public decimal SizeMb { get { return ((decimal)Size / 1024) / (decimal)1024; } }


		TimeSpan m_Elapsed;
		public TimeSpan Elapsed 
		{
			get { return m_Elapsed; }
			set { m_Elapsed = value; }
		}

		TimeSpan? m_Remaining;
		public TimeSpan? Remaining 
		{
			get { return m_Remaining; }
			set { m_Remaining = value; }
		}

		bool m_Abort;
		bool Abort 
		{
			get { return m_Abort; }
			set { m_Abort = value; }
		}

		bool m_Connected;
		public bool Connected { get { return m_Connected; } }

		int FTDeviceHandle;
		public FTDReader()
		{
		}

		public void Close()
		{
			m_Connected = false;
			// A zero handle is treated as nothing open, so the driver is not called.
			if (FTDeviceHandle != 0)
			{
				FT_Purge( FTDeviceHandle, 3);
				FT_Close( FTDeviceHandle );
			}
		}

		public void SendCmd( ushort cmd )
		{
				// The high byte goes first, so cmd 0x1234 is sent as 0x12 then 0x34.
				SendData( new byte[] {(byte)(cmd >> 8), (byte)(cmd & 0xFF)} );
		}

		public void SendData( ushort [] data, bool crc )
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms);
			// The CRC is computed over the given words only, before it is appended, and is
			// computed even when crc is false.
			ushort rcrc = CRC.CRC16(data);
			List<ushort> d = new List<ushort>((IEnumerable<ushort>)data);
			if (crc)
				d.Add(rcrc);
			for (int i = 0; i < d.Count; i++)
				sw.Write(LIS.Swap(d[i]));
			SendData( ms.ToArray() );
		}

		public ushort [] ReadUInt16( int count, bool raiseException = true, int timeOut = 100 )
		{
			byte [] buff = ReadData( count * 2, raiseException, timeOut);
			// A null buffer from ReadData is returned as null rather than parsed.
			if (buff == null)
				return null;
			BinaryReader s = new BinaryReader(new MemoryStream(buff)); 
			ushort [] dat = new ushort[count];
			// Each pair of bytes is read low byte first and then passed through LIS.Swap,
			// mirroring the send path.
			for (int i = 0; i < count; i++)
				dat[i] = LIS.Swap(s.ReadUInt16());
			return dat;
		}
	}
}
