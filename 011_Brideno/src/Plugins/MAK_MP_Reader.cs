/*
 * Declares a reader for a device reached through the FTDI D2XX driver (FTD2XX.dll). It bundles a
 * public reading-state enum and a private enum for the driver's status codes with P/Invoke entry
 * points that open, list, reset, configure, purge, write to, read from, poll and close a device.
 * Public properties, a progress event and public methods make up the surface callers use to
 * connect, read, track progress and cancel. Every native declaration returns an FtStatus, so each
 * driver call reports its outcome through that enum.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Brideno.Plugins
{
	public class MAK_MP_Reader
	{
		/// <summary>
		/// Members take the implicit values 0 to 4 in declaration order, so None is 0 and is what
		/// an unassigned ReadingStatus field holds.
		/// </summary>
		public enum ReadingStatus
		{
			None,
			Reading,
			Finished,
			Canceled,
			Error
		}

		/// <summary>
		/// Backed by uint to match the driver's 32-bit FT_STATUS return value. The members take
		/// implicit values 0 to 18 in declaration order, and D2XX defines FT_OK as 0. Each name
		/// must sit at the position of the matching driver code, so inserting or reordering members
		/// would misread every native result.
		/// </summary>
		private enum FtStatus : uint
		{
			FT_OK,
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
		}

		/// <summary>
		/// Starts as ReadingStatus.None because that member's value is 0, the default for an
		/// unassigned field.
		/// </summary>
		private MAK_MP_Reader.ReadingStatus status;

		private int handle;

		private System.EventHandler<System.EventArgs> readingProgress;

		private bool suppressEvents;

		private bool canceled;

		private uint deviceCount;

		private int deviceInfo;

		private System.TimeSpan sinceLastUpdate;

		private System.Nullable<System.TimeSpan> remaining;

		public MAK_MP_Reader.ReadingStatus Status
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return ReadingStatus.None;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		public int PercentReaded
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return 0;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		public event System.EventHandler<System.EventArgs> ReadingProgress
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			add
			{
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			remove
			{
			}
		}

		public bool Connected
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return true;
			}
		}

		public uint Size
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return 0u;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		public decimal SizeMb
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return 0m;
			}
		}

		public System.TimeSpan Elapsed
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return System.TimeSpan.Zero;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		/// <summary>
		/// Auto-implemented, so it has its own hidden backing store that starts as null. Assigning
		/// it does not touch the private remaining field.
		/// </summary>
		public System.Nullable<System.TimeSpan> Remaining
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set;
		}

		/// <summary>
		/// The driver writes the opened device's handle through deviceHandle. deviceNumber is the
		/// zero-based index of the device among those attached. The pointer parameter needs an
		/// unsafe context, for example the address of a local.
		/// </summary>
		[DllImport("FTD2XX.dll", EntryPoint = "FT_Open")]
		private unsafe static extern MAK_MP_Reader.FtStatus FT_Open(
			int deviceNumber,
			int* deviceHandle);

		/// <summary>
		/// In D2XX, the meaning of both pointer arguments depends on flags. With the number-only
		/// flag, the first one receives the count of attached devices and the second is ignored.
		/// </summary>
		[DllImport("FTD2XX.dll", EntryPoint = "FT_ListDevices")]
		private unsafe static extern MAK_MP_Reader.FtStatus FT_ListDevices(
			uint* firstArgument,
			int* secondArgument,
			uint flags);

		/// <summary>
		/// Sends a reset to the device behind the handle. The handle stays open and usable
		/// afterwards.
		/// </summary>
		[DllImport("FTD2XX.dll", EntryPoint = "FT_ResetDevice")]
		private static extern MAK_MP_Reader.FtStatus FT_ResetDevice(int deviceHandle);

		/// <summary>
		/// xon and xoff only take effect when flowControl selects XON/XOFF mode. Under the other
		/// modes the driver ignores them.
		/// </summary>
		[DllImport("FTD2XX.dll", EntryPoint = "FT_SetFlowControl")]
		private static extern MAK_MP_Reader.FtStatus FT_SetFlowControl(
			int deviceHandle,
			ushort flowControl,
			byte xon,
			byte xoff);

		/// <summary>
		/// mask is a bit set in which D2XX uses 1 for the receive buffer and 2 for the transmit
		/// buffer. A mask of 3 clears both, which discards stale bytes before a new exchange.
		/// </summary>
		[DllImport("FTD2XX.dll", EntryPoint = "FT_Purge")]
		private static extern MAK_MP_Reader.FtStatus FT_Purge(int deviceHandle, uint mask);

		/// <summary>
		/// The driver may accept fewer bytes than requested. bytesWritten reports the count
		/// actually sent, so a caller checks it against bytesToWrite and not only the status.
		/// </summary>
		[DllImport("FTD2XX.dll", EntryPoint = "FT_Write")]
		private unsafe static extern MAK_MP_Reader.FtStatus FT_Write(
			int deviceHandle,
			byte* buffer,
			uint bytesToWrite,
			uint* bytesWritten);

		/// <summary>
		/// Releases the handle. Any later call with the same handle value gets FT_INVALID_HANDLE or
		/// acts on a stale device.
		/// </summary>
		[DllImport("FTD2XX.dll", EntryPoint = "FT_Close")]
		private static extern MAK_MP_Reader.FtStatus FT_Close(int deviceHandle);

		/// <summary>
		/// Reports how many received bytes are already waiting. A read that asks for exactly that
		/// many returns without waiting for the timeout.
		/// </summary>
		[DllImport("FTD2XX.dll", EntryPoint = "FT_GetQueueStatus")]
		private unsafe static extern MAK_MP_Reader.FtStatus FT_GetQueueStatus(
			int deviceHandle,
			uint* bytesInQueue);

		/// <summary>
		/// D2XX returns FT_OK even when its read timeout expires before bytesToRead bytes arrive.
		/// bytesReturned then holds the smaller count, so a short read is only visible by comparing
		/// the two counts. For example, asking for 512 bytes when 200 arrive gives FT_OK with 200.
		/// </summary>
		[DllImport("FTD2XX.dll", EntryPoint = "FT_Read")]
		private unsafe static extern MAK_MP_Reader.FtStatus FT_Read(
			int deviceHandle,
			byte* buffer,
			uint bytesToRead,
			uint* bytesReturned);

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public MAK_MP_Reader()
		{
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private bool IsCanceled()
		{
			return true;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void SetCanceled(bool value)
		{
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void CancelRead()
		{
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Close()
		{
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Init()
		{
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnReadingProgress(bool a)
		{
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ReadFirstBlock()
		{
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ClearMemory()
		{
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ReadAllData(string fileName)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Prepare()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DisposeObject(object a)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsReady()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool ShouldPurge()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static decimal ToDecimal(uint a)
		{
			return 0m;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static decimal AddDecimal(decimal a, decimal b)
		{
			return 0m;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RaiseError(int a)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsError(int a)
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object BoxInt(int a)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DateTime GetUtcNow()
		{
			return default(DateTime);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool FileExists(object a)
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static TimeSpan SubtractDates(DateTime a, DateTime b)
		{
			return TimeSpan.Zero;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static decimal DoubleToDecimal(double a)
		{
			return 0m;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ReportProgress(decimal curent, decimal count)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool CanContinue()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Wait()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetValue(object a)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Combine(object a, object b, object c)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void PrepareStream(object a)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteData(object a, object b, int c, int d)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static decimal LongToDecimal(long a)
		{
			return 0m;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static decimal MultiplyDecimal(decimal a, decimal b)
		{
			return 0m;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int CompareToZero(decimal a)
		{
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsGreater(decimal a, decimal b)
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static long ToLong(decimal a)
		{
			return 0L;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static TimeSpan SubtractTimes(TimeSpan a, TimeSpan b)
		{
			return TimeSpan.Zero;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void HandleException(object a)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool RaiseEvent(object a)
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CloseStream(object a)
		{
		}
	}
}
