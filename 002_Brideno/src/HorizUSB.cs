/*
 * Drives a USB interface unit: an abstract base runs bulk and vendor-request transfers one at a
 * time under a lock on the instance, and uploads a driver bitstream file through vendor requests.
 * Three subclasses supply the transport. HorizEzUsb calls a native DLL. HorizCyUSB uses a CyUSB
 * device found by vendor and product ID and reopens it when a transfer fails. Horiz3 derives from
 * HorizCyUSB to remap pipes and pad reads for another product ID. OpenDevice comes before any
 * transfer, and Close releases the device.
 */
using System;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;

using CyUSB;
using Brideno.Controls;
using System.IO;
using System.Threading.Tasks;

namespace Brideno
{
	/// <summary>
	/// Callers go through the public BulkIn, BulkOut and VendorRequest wrappers, which take
	/// lock(this) so only one transfer at a time reaches the protected transport methods of the
	/// subclass.
	/// </summary>
	public abstract class HorizUSB
	{
		const byte VRX_CONFIG = 0xC2;
		const byte VRX_IS_OK = 0xC3;

		//для Horiz, Horiz2
		public const int VID = 0x0547; 
		/// <summary>
		/// VID and PID select the device in OpenPort and in the CyUSB list lookups; Horiz3 keeps
		/// VID but replaces PID with its own PID_V3.
		/// </summary>
		public const int PID = 0x0021; 
				
		public abstract void OpenDevice();
		protected abstract void bulk_out(int pipe, byte[] buf);
		protected abstract byte[] bulk_in(int pipe, int len);
		protected abstract void vendor_request(byte request, ushort value, ushort index, int len, byte[] buf, TransferDirection dir, string actionName);
		public abstract void Close();

		public virtual int DefaultOffset
		{
			get
			{
				return 65;
			}
		}

		/// <summary>
		/// The length of the returned array depends on the subclass: HorizEzUsb returns len + 4096
		/// bytes, and Horiz3 rounds len up and prefixes padding.
		/// </summary>
		public byte[] BulkIn(int pipe, int len)
		{

			byte[] ret = null;
			lock (this) //для горизонтального модуля! в том числе - элтранcки
			{
				ret = bulk_in(pipe, len);
			}
			return ret;
		}
		public void BulkOut(int pipe, byte[] buf)
		{
			lock (this) //для горизонтального модуля! в том числе - элтранcки
			{
				bulk_out(pipe, buf);
			}
		}

		public void VendorRequest(byte request, ushort value, ushort index, int len, byte[] buf, TransferDirection dir, string actionName)
		{
			lock (this) //для горизонтального модуля! в том числе - элтранcки
			{
				vendor_request(request, value, index, len, buf, dir, actionName);
			}
		}
		/// <summary>
		/// The path comes from the virtual Driver property, so Horiz3 loads its own file, with the
		/// same check string and index 0xC8.
		/// </summary>
		public async Task LoadHorizDrv()
		{
			string file = Path.Combine(RegPaths.DrvPath, Driver);
			string checkString = "2s50tq144";
			ushort index = 0xC8;
			await LoadDriver(file, checkString, index);
		}

		public virtual string Driver { get { return "horiz.bit"; } }


		/// <summary>
		/// Uploads the file in 2048-byte vendor requests: a header check, a first block sent with
		/// value 1, further blocks with value 0 until a short read, then an 8-byte status read
		/// whose first byte must be 0. These calls go to the protected methods directly, not
		/// through the lock-taking wrappers. The progress window is closed in finally only if
		/// ShowAsync reported it shown.
		/// </summary>
		public async Task LoadDriver(string fileName, string checkString, ushort index)
		{
			bool prShown = await Progress.ShowAsync("Loading " + Path.GetFileName(fileName),false ,false );
			try
			{
			string errMsg = "Driver file is illegal";
			int blockSize = 2048; 
			byte[] buf = new byte[blockSize];


			byte[] drv = File.ReadAllBytes(fileName);
			MemoryStream ms = new MemoryStream(drv);
			BinaryReader br = new BinaryReader(ms);

			buf = br.ReadBytes(blockSize);

			//наерх строки поднимается
			int p = 0;
			// Scans at most 128 bytes for a run of four 0xFF bytes; zero bytes passed on the way
			// are set to 1, so the decoded text has no NUL characters before p.
			while ((buf[p] != 0xff || buf[p + 1] != 0xff || buf[p + 2] != 0xff || buf[p + 3] != 0xff) && p < 128)
			{
				if (buf[p] == 0)
					buf[p] = 1;
				p++;
			}
			// Reaching 128 means no run was found in range, and the file is rejected.
			if (p == 128) //ничего не нашли
				{ throw new Exception( errMsg ); }
			//дотягиваем
			ms.Seek(p, SeekOrigin.Begin);
			//
			buf[p] = 0;
			// The whole block is decoded with code page 1251, and checkString may appear anywhere
			// in it.
			string str = Encoding.GetEncoding(1251).GetString(buf);
			if (str.IndexOf(checkString) == -1)
			{
				throw new Exception (errMsg);
			}

			// The stream was rewound to p, so this first uploaded block begins at the 0xFF run
			// rather than at the header text.
			buf = br.ReadBytes(blockSize);
			vendor_request(0xC2, 1, index, buf.Length, buf, TransferDirection.DIR_TO_DEVICE, "First block");

			int count = 0;
			int readed;
			// The loop ends on the first read shorter than 2048 bytes. Example: 5000 bytes after
			// the first block go as 2048, 2048 and 904, while exactly 4096 go as 2048, 2048 and
			// then a zero-length request.
			do
			{
				await Progress.SetValueAsync (ms.Position, ms.Length);
				Console.WriteLine (string.Format ("{0} %", (100 * (decimal)ms.Position / ms.Length)));
				readed = br.Read(buf, 0, blockSize);
				vendor_request(0xC2, 0, index, readed, buf, TransferDirection.DIR_TO_DEVICE, "Block N " + count++);
			} while (readed == blockSize);

			// The status read reuses buf and reads 8 bytes back into it; a nonzero first byte
			// throws.
			vendor_request (0xC3, 0, index, 8, buf, TransferDirection.DIR_FROM_DEVICE, "Test load " + Path.GetFileName(fileName));

			if (buf[0] != 0)
			{
				throw new Exception ("Driver not loaded " + Path.GetFileName(fileName));
				}
			}
			finally
			{
				if (prShown )
					await Progress.CloseAsync();
			}
		}

		/// <summary>
		/// Sends a request with no data stage, host to device.
		/// </summary>
		public void vendor_request(byte request, ushort value, ushort index)
		{

			vendor_request(request, value, index, 0, new byte[0], TransferDirection.DIR_TO_DEVICE);
		}


		public virtual void vendor_request(byte request, ushort value, ushort index, int len, byte[] buf, TransferDirection dir)
		{
			vendor_request(request, value, index, len, buf, dir, "");

		}
		/// <summary>
		/// The values match the direction bit of the USB setup packet's request type, where 0x80
		/// means device to host.
		/// </summary>
		public enum TransferDirection : byte
		{
			DIR_TO_DEVICE = 0x00,
			DIR_FROM_DEVICE = 0x80
		};

	}

	/// <summary>
	/// Each method throws when the stdcall DLL returns false, and pipe numbers are passed to the
	/// DLL one lower than callers give them.
	/// </summary>
	public class HorizEzUsb : HorizUSB
	{

		const string DllName = "HorizEzUsb.dll";
		[DllImport(DllName, EntryPoint = "OpenPort", CallingConvention = CallingConvention.StdCall)]
		static extern bool OpenPort(int vip, int pid);

		[DllImport(DllName, EntryPoint = "ClosePorts", CallingConvention = CallingConvention.StdCall)]
		static extern bool ClosePorts();


		[DllImport(DllName, EntryPoint = "BulkIn", CallingConvention = CallingConvention.StdCall)]
		unsafe static extern bool DllBulkIn(IntPtr data, int pipe, uint len, int* count);
		[DllImport(DllName, EntryPoint = "BulkOut", CallingConvention = CallingConvention.StdCall)]
		unsafe static extern bool DllBulkOut(IntPtr data, int pipe, uint len, int* count);
		[DllImport(DllName, EntryPoint = "VendorRequest", CallingConvention = CallingConvention.StdCall)]
		static extern bool DllVendorRequest(byte request,			// the command sent to the device.
											 ushort value,			// corresponding to the register description.
											 ushort index,			// corresponding to the register description.
											 int Length,			// the size of the IRP_MJ_CONTROL_TRANSFER request.
											 IntPtr data,			// the memory location where the data are read or written.
											 byte dir);				// the transfer direction: 0 = host to device; 1 = device to host.
		
		public override void OpenDevice()
		{
			if (!OpenPort(VID, PID))
			{
				throw new Exception("Интерфейсный блок не найден");
			}
		}

		/// <summary>
		/// The array stays pinned by fixed for the call; the count the DLL writes into lmu is not
		/// checked.
		/// </summary>
		protected unsafe override void bulk_out(int pipe, byte[] buf)
		{
			int Length = buf.Length;
			int lmu = 0;
			fixed (byte* bufPtr = buf)
			{
				if (!DllBulkOut((IntPtr)bufPtr, pipe - 1, (uint)Length, &lmu))
				{
					throw new Exception("Ошибка записи в порт USB");
				}
			}
		}

		/// <summary>
		/// The buffer is 4096 bytes larger than requested and is returned whole, with the requested
		/// data in its first len bytes.
		/// </summary>
		protected unsafe override byte[] bulk_in(int pipe, int len)
		{
			byte[] temp = new byte[len+0x1000];
			int lmu = 0;
			fixed (byte* bufPtr = temp)
			{
				if (!DllBulkIn((IntPtr)bufPtr, pipe - 1, (uint)len,&lmu))
				{
					throw new Exception("Ошибка чтения из порта USB");
				}
			}
			byte[] ret1 = new byte[len]; 
			for (int i = 0; i < len; i++)
				ret1[i] = temp[i];

			return temp;
		}

		protected unsafe override void vendor_request(byte request, ushort value, ushort index, int len, byte[] buf, TransferDirection dir, string actionName)
		{
			fixed (byte* dataptr = buf)
			{
				IntPtr bufptr = (IntPtr)dataptr;
				// The DLL expects 0 for host to device and 1 for device to host, so the enum value
				// 0x80 becomes 1.
				byte ldir = (byte)(dir == 0 ? 0 : 1 );
				if (!DllVendorRequest(request, value,index,len,bufptr,ldir))
				{
					throw new Exception("Ошибка записи vendor_request");
				}
			}
		}

		public override void Close()
		{
			ClosePorts();

		}

	}

	/// <summary>
	/// Writes to pipes 2 and 4 go out as vendor requests, and reads are remapped and padded.
	/// </summary>
	public class Horiz3 : HorizCyUSB //Использует старые EP для POST_REQUEST
	{
		const int PID_V3 = 0x0023; // Product ID

		const int VR_EP2_OLD = 0xB2; //POST REQUEST
		const int VR_EP4_OLD = 0xB4; //SV
		
		public override int DefaultOffset
		{
			get
			{
				return 129;
			}
		}
		public override string Driver { get { return "horiz3.bit"; } }

		/// <summary>
		/// Maps pipe 2 to request 0xB2 and pipe 4 to 0xB4; any other pipe gives 0, though bulk_out
		/// calls this only for 2 and 4.
		/// </summary>
		private byte GetNewEP(int pipe)
		{
			switch (pipe)
			{
				case 2:  //POST_REQUEST
					return VR_EP2_OLD;
				case 4: //SV
					return VR_EP4_OLD;
				default:
					return 0;
			}
		}
		
		public static bool DevicePresent()
		{
			USBDeviceList l = new USBDeviceList(CyConst.DEVICES_CYUSB);
			CyUSBDevice device = l[VID, PID_V3] as CyUSBDevice;
			return device != null;
		}
		/// <summary>
		/// Leaves _Device null when no matching device is listed; transfers then fail and go
		/// through TryReconnect.
		/// </summary>
		public override void OpenDevice()
		{
			USBDeviceList l = new USBDeviceList(CyConst.DEVICES_CYUSB);
			_Device = l[VID, PID_V3] as CyUSBDevice;
		}

		/// <summary>
		/// Every write, by either route, is followed by a 10 ms pause taken while the caller's lock
		/// is still held.
		/// </summary>
		protected override void bulk_out(int pipe, byte[] buf) //Перехватили BulkOut. 2й и 4й кан отправляем старомодными controlendpt
		{
			if (pipe == 2 || pipe == 4)
			{
				vendor_request(GetNewEP(pipe),0, 0, buf.Length, buf, TransferDirection.DIR_TO_DEVICE);
			}
			else
				base.bulk_out(pipe, buf);
			System.Threading.Thread.Sleep(10);

		}
		protected override byte[] bulk_in(int pipe, int len)
		{
			// Rounds the length up to a multiple of 512. For example, 1000 becomes 1024 and 512
			// stays 512. A length of 0 becomes 512, because integer division truncates toward
			// zero.
			len = ((len - 1) / 512 + 1) * 512;
			
			int delta = 64;
			// Pipe 3 reads endpoint index 4, and pipe 1 reads index 3 with 128 bytes of padding;
			// the test for 3 comes first, so a remapped 1 is not moved again. Other pipes get 64
			// bytes of padding.
			if (pipe == 3)
				pipe = 4;
			if (pipe == 1) //биты
			{ pipe = 3; delta = 128; }

			byte[] rec = base.bulk_in(pipe, len);
			// The result is delta zero bytes followed by the received data, so a 1024-byte read on
			// pipe 1 returns 1152 bytes.
			byte[] ret = new byte[rec.Length + delta];
			for (int i = 0; i < rec.Length; i++)
			{
				ret[i + delta] = rec[i];
			}
			return ret;
		}
	}
	/// <summary>
	/// Each successful transfer resets ReconnectCount. Any exception, including one from a null
	/// _Device, goes to TryReconnect. Until the count passes 20, TryReconnect reopens the device
	/// and returns, so bulk_out and vendor_request then return without error.
	/// </summary>
	public class HorizCyUSB : HorizUSB
	{
		protected CyUSBDevice _Device;
				
		public static bool DevicePresent()
		{
			USBDeviceList l = new USBDeviceList(CyConst.DEVICES_CYUSB);
			CyUSBDevice device = l[VID, PID] as CyUSBDevice;
			
			return device != null;
		}

		public override void Close()
		{
			if (_Device != null)
				_Device.Dispose();
			_Device = null;
		}
		
		private CyUSBEndPoint GetBulkEndPoint(int pipe)
		{
			return _Device.EndPoints[pipe];
		}
		public override void OpenDevice()
		{
			USBDeviceList l = new USBDeviceList(CyConst.DEVICES_CYUSB);
			_Device = l[VID, PID] as CyUSBDevice;
		}
		/// <summary>
		/// Appends a timestamped entry to HORIZ_USB.log under RegPaths.BackUpPath, in code page
		/// 1251.
		/// </summary>
		private void AddUSBLOG(string str)
		{
			File.AppendAllText(Path.Combine(RegPaths.BackUpPath, "HORIZ_USB.log"), "[" + StringExtentions.GetDateString(false) + "]\r\n" + str + "\r\n", Encoding.GetEncoding(1251));
		}
		int ReconnectCount;
		
		/// <summary>
		/// While the count is 20 or less, it increments the count and waits 100 ms, then logs and
		/// reopens the device under the lock, swallowing any error from the reopen. Once the count
		/// exceeds 20, the original exception is rethrown. Starting from 0, 21 failures in a row
		/// are absorbed and the 22nd is thrown.
		/// </summary>
		private void TryReconnect(Exception ex)
		{

			if (ReconnectCount > 20)
			{
				AddUSBLOG(ex.Message + ": Reconnect failed");
				throw ex;
			}
			try
			{
				lock (this)
				{
					ReconnectCount++;

					Thread.Sleep(100);
					System.Console.WriteLine("HORIZ TryReconnectCount: " + ReconnectCount);
					AddUSBLOG(ex.Message + ": TryReconnectCount : " + ReconnectCount);
					
					OpenDevice();
				}
			}
			catch
			{ }
		}

		
		protected override void bulk_out(int pipe, byte[] buf)
		{
			// The buffer stays pinned during the transfer and is freed in finally on every path.
			GCHandle dataHandle = GCHandle.Alloc(buf, GCHandleType.Pinned);
			try
			{

				CyUSBEndPoint endPoint = GetBulkEndPoint(pipe);

				int count = buf.Length;
				// The code takes count after the call as the number of bytes moved; anything other
				// than buf.Length is treated as a failure.
				bool res = endPoint.XferData(ref buf, ref count);

				if (!res || count != buf.Length)
				{
					throw new UsbExchangeException("Ошибка передачи данных в устройство");
				}

				// Only a full transfer resets the retry counter.
				ReconnectCount = 0;
			}
			catch (Exception ex)
			{
				TryReconnect(ex);
			}
			finally
			{
				dataHandle.Free();
			}
		}

		protected override byte[] bulk_in(int pipe, int len)
		{
			byte[] readBuffer = new byte[len];
			GCHandle dataHandle = GCHandle.Alloc(readBuffer, GCHandleType.Pinned);

			try
			{
				// len comes back as the number of bytes received and must equal the buffer size.
				bool status = GetBulkEndPoint(pipe).XferData(ref readBuffer, ref len, true);

				if (!status)
				{
					throw new UsbExchangeException("Ошибка чтения данных из устройства");
				}
				if (len != readBuffer.Length)
				{
					throw new UsbExchangeException("Ошибка чтения данных из устройства (неверное количество данных): " + len + " " + readBuffer.Length);
				}

				ReconnectCount = 0;
				return readBuffer;
			}
			catch (Exception ex)
			{
				TryReconnect(ex);
				// After a swallowed failure, the read is tried again.
				return bulk_in(pipe, readBuffer.Length);
			}
			finally
			{
				dataHandle.Free();
			}
		}

		/// <summary>
		/// Target 0 makes the device the recipient, and ReqType 0x40 marks a vendor request; Read
		/// or Write below then sets the direction.
		/// </summary>
		protected override void vendor_request(byte request, ushort value, ushort index, int len, byte[] buf, TransferDirection dir, string actionName)
		{
			string errMsg = "Ошибка передачи vendor_request\r\n" + actionName;
			GCHandle dataHandle = GCHandle.Alloc(buf, GCHandleType.Pinned);

			try
			{
				CyControlEndPoint endPoint = _Device.ControlEndPt;

				endPoint.Target = 0x00;
				endPoint.ReqCode = request;
				endPoint.Value = value;
				endPoint.Index = index;

				endPoint.ReqType = 0x40;

				bool status = false;
				int len1 = len;
				// Any direction other than the two enum values is thrown and handled like a failed
				// transfer.
				if (dir == TransferDirection.DIR_FROM_DEVICE)
				{
					status = endPoint.Read(ref buf, ref len1);
				}
				else if (dir == 0)
				{
					status = endPoint.Write(ref buf, ref len1);
				}
				else
				{
					throw new UsbExchangeException(errMsg);
				}

				// A call that returns true but moves a byte count other than len still counts as a
				// failure.
				if (!status || len1 != len)
				{
					throw new UsbExchangeException(errMsg);
				}

				ReconnectCount = 0;
			}
			catch (Exception ex)
			{
				TryReconnect(ex);
			}
			finally
			{
				dataHandle.Free();
			}

		}
	}
}
