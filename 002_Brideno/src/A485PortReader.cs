/*
 * Reads fixed-size or length-prefixed frames from a serial device on a background worker, sending
 * a request before every read and raising DataReceived with each reply. Connect validates the port
 * name, stops any running worker, opens the port and starts Exchange, which loops over WriteBytes
 * and ReadBytes until cancelled. Requests get a crc8 byte appended, and replies are checked
 * against their last byte when CheckCRC8 is set; timeouts and mismatches both add to ErrorCount.
 * InputBytes and CmdInputBytes are shared with the worker under lock(this).
 */
using System;
using System.IO.Ports;
using System.ComponentModel;
using System.Threading;
using System.Runtime.InteropServices;
using Brideno.Registrators;
using System.IO;

namespace Brideno
{
	// Устройства из XC4* серии могут управлять CP210 с помощью специальных команд GPIO.Write для порта 4
	// Используется для извлчения данных из ЯСОНа
	public class A485PortReader
	{
		public bool InvertBytes { get; set; }

		private const byte CP210x_GPIO_2 = 0x4;
		/// <summary>
		/// Registry location read by GetPortNumber; its PortName value is taken as the serial port
		/// name on Windows.
		/// </summary>
		private const string RegistryRoot = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum\USB\Vid_10c4&Pid_ea60\0001\Device Parameters";
		private const string RegistryKey = @"PortName";

		[DllImport("CP210xRuntime.dll", EntryPoint = "CP210xRT_WriteLatch")]
		static extern int CP210xRT_WriteLatch(IntPtr h, byte bMask, byte bLatch);

        /// <summary>
        /// Starts from 0xFF; for each byte, XORs it with the running value, then rebuilds the value
        /// by XORing one fixed constant per set bit. An empty buffer returns 0xFF. WriteBytes
        /// appends this value, and ReadBytes compares it with a reply's last byte.
        /// </summary>
        public static byte crc8(byte[] buf)
        {
            byte Crc8Tmp = byte.MaxValue;
            for (int counter = 0; counter < buf.Length; counter++)
            {
                int b = (buf[counter] ^ Crc8Tmp) & 0xff;
                Crc8Tmp = 0;
                if ((b & 0x01) != 0)
                    Crc8Tmp ^= 0x5e;
                if ((b & 0x02) != 0)
                    Crc8Tmp ^= 0xbc;
                if ((b & 0x04) != 0)
                    Crc8Tmp ^= 0x61;
                if ((b & 0x08) != 0)
                    Crc8Tmp ^= 0xc2;
                if ((b & 0x10) != 0)
                    Crc8Tmp ^= 0x9d;
                if ((b & 0x20) != 0)
                    Crc8Tmp ^= 0x23;
                if ((b & 0x40) != 0)
                    Crc8Tmp ^= 0x46;
                if ((b & 0x80) != 0)
                    Crc8Tmp ^= 0x8c;
            }
            return Crc8Tmp;
        }

		public byte[] InputBytes
		{
			get
			{
				return _InputBytes;
			}
			set
			{
				_InputBytes = value;
			}
		}
		/// <summary>
		/// Default request sent in every exchange cycle when no one-shot command is pending.
		/// </summary>
		private byte[] _InputBytes = new byte[] { 0x06, 0xaa, 0x55};
	
		/// <summary>
		/// One-shot request: Exchange sends it instead of InputBytes once, then sets it to null.
		/// </summary>
		public byte[] CmdInputBytes { get; set; }
        
        private uint _TimeOut = 150;

		/// <summary>
		/// Время ожидания ответа прибора
		/// </summary>
		public uint TimeOut
		{
			get { return _TimeOut; }
			set { _TimeOut = value; }
		}

		private int _ReceiveByteCount = 3801;
		
		public int ReceiveByteCount
		{
			get { return _ReceiveByteCount; }
			set 
			{ 
				_ReceiveByteCount = value;
			}
		}

		private int _SleepInterval = 50;
		
		public int SleepInterval
		{
			get { return _SleepInterval; }
			set { _SleepInterval = value; }
		}

		/// <summary>
		/// Не высылать CRC8 в конце пакета для команд, работа которых не реализована на уровне прошивки (Напр. Manchester)
		/// </summary>
		public bool DoNotSendCRC8 { get; set; }

		/// <summary>
		/// Incremented on each read timeout and each CRC mismatch; copied into every reported frame
		/// and into State.
		/// </summary>
		int _ErrorCount;

		public int ErrorCount
		{
			get { return _ErrorCount; }
			set { _ErrorCount = value; }
		}

		// Для Расходомера У5/У8/У5-2
		private bool _ReversBits = true;
		public bool ReversBits
		{
			get { return _ReversBits; }
			set { _ReversBits = value; }
		}

		// Для Расходомера У5/У8 f <= 4.08 (может быть не актуально)
		private bool _DoWriteLatch = true;
		public bool DoWriteLatch
		{
			get { return _DoWriteLatch; }
			set { _DoWriteLatch = value; }
		}

		/// <summary>
		/// Первое слово пакета данных (UInt16) содержит количество передаваемых байт.
		/// </summary>
		public bool FirstWordIsCount { get; set; }


        private BackgroundWorker worker = new BackgroundWorker();
		SerialPort Port;
		/// <summary>
		/// Native handle taken in OpenPort for CP210xRT_WriteLatch; set only when DoWriteLatch is
		/// on at open time.
		/// </summary>
		IntPtr hPort;
		
		BinaryReader br;
		BinaryWriter bw;

		public event EventHandler<A485DataEventArgs> DataReceived;

		/// <summary>
		/// When true, Connect skips opening the port, and Exchange reports random frames instead of
		/// talking to a device.
		/// </summary>
		bool TEST = false;

		public string State = "";

        public bool Active { get { return worker != null && worker.IsBusy; } }

		PerfCounter FrameTimeCounter = new PerfCounter();

		/// <summary>
		/// Takes the lock Exchange holds while it picks and clears the request, so a command set
		/// here is not wiped by the clear of a cycle that has already sent the old one.
		/// </summary>
		public void SetCmdInputBytes(byte[] bytes)
		{
			lock (this)
			{
				CmdInputBytes = bytes;
			}
		}

		public void SetInputBytes(byte[] bytes)
		{
			lock (this)
			{
				InputBytes = bytes;
			}
		}

		/// <summary>
		/// On Linux returns a fixed device path; otherwise reads the registry value and, if it is
		/// missing and showWindow is set, asks through the UI. The result can be null.
		/// </summary>
		public static string GetPortNumber(bool showWindow)
		{
			if (RegPaths.IsLinuxRuntime) return "/dev/ttyUSB0";
			string portName = Microsoft.Win32.Registry.GetValue(RegistryRoot, RegistryKey, null) as string;
			if (portName == null & showWindow)
			{
				portName = GlobalUI.UI.GetComPort();
			}
			return portName;
		}

        public A485PortReader()
        {
			worker.WorkerReportsProgress = true;
			worker.WorkerSupportsCancellation = true;
			worker.RunWorkerCompleted += OnWorkerComplited;
			worker.ProgressChanged += OnProgress;
			worker.DoWork += Exchange;
        }

		/// <summary>
		/// Under the shared mutex, closes the common exchange twice with a 500 ms pause, closes
		/// this reader's earlier port, and opens 8N1 with 2 s read and write timeouts. With
		/// DoWriteLatch, the native handle is read by reflection from the stream's private _handle
		/// field, and the latch is set low.
		/// </summary>
		public void OpenPort(string portName, int brate)
		{
			lock (Brideno.Registrators.CommonA485Exchange.Mutex)
			{
				Brideno.Registrators.CommonA485Exchange.Close();
				Thread.Sleep(500);
				Brideno.Registrators.CommonA485Exchange.Close();

				if (Port != null) Port.Close();

				Port = new SerialPort(portName, brate, Parity.None, 8, StopBits.One);

				Port.ReadTimeout = 2000;
				Port.WriteTimeout = 2000;

				Port.Open();
			}
			Port.DiscardInBuffer();
			Port.DiscardOutBuffer();

			br = new BinaryReader(Port.BaseStream);
			bw = new BinaryWriter(Port.BaseStream);

			if (DoWriteLatch)
			{
				SafeHandle sh = (SafeHandle)(Port.BaseStream.GetType().GetField("_handle", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Port.BaseStream));
				hPort = sh.DangerousGetHandle();
				CP210xRT_WriteLatch(hPort, CP210x_GPIO_2, 0);
			}
		}

		/// <summary>
		/// Example: "com3" is upper-cased to "COM3", and trimming C, O and M from both ends leaves
		/// "3", which parses. A name that leaves no number throws.
		/// </summary>
		public void Connect(string portName, int brate)
		{
			string portNumber = portName.ToUpper().Trim(new char[]{'C','O','M'});
			int n = 0;
			if (int.TryParse(portNumber, out n))
			{
				// The worker must have stopped first, because RunWorkerAsync throws
				// InvalidOperationException while it is still busy.
				StopWorker();
				if (!TEST)
					OpenPort(portName, brate);

				worker.RunWorkerAsync();
			}
			else
				throw new Exception("Неверная строка с номером порта (" + portName + ")");
		}

		public event EventHandler<EventArgs> WorkerStoped;

		void OnWorkerComplited(object sender, RunWorkerCompletedEventArgs e)
		{
			string errMessage = "Обмен остановлен";

			if (e.Error != null)
			{
				errMessage += "\r\n" + e.Error.Message;
			}
			if (WorkerStoped != null)
				WorkerStoped(this, EventArgs.Empty);
		}

		/// <summary>
		/// A frame is passed on as it is. A string, which is a timeout message, becomes an empty
		/// A485DataEventArgs, so listeners still see each failed cycle.
		/// </summary>
		void OnProgress(object sender, ProgressChangedEventArgs e)
		{
			if (DataReceived != null && (e.UserState is A485DataEventArgs))
			{
				DataReceived(this, e.UserState as A485DataEventArgs);
			}
			
			if (DataReceived != null && e.UserState is string)
				DataReceived(this, new A485DataEventArgs());
		}

		/// <summary>
		/// A TimeoutException only counts an error and continues the loop. Any other exception ends
		/// the worker and reaches OnWorkerComplited as e.Error.
		/// </summary>
		void Exchange(object sender, DoWorkEventArgs e)
		{
			int counter = 0;
			Random rnd = new Random();
			PerfCounter cnt = new PerfCounter();
			cnt.Start();
			
			{
				Thread.CurrentThread.Priority = ThreadPriority.Highest;

				while (true)
				{
					try
					{
						if (worker.CancellationPending)
						{
							break;
						} 

						if (worker.CancellationPending)
							break;

						if (TEST)
						{
							byte[] testBytes = new byte[ReceiveByteCount];
							for (int i = 0; i < testBytes.Length; i++)
								testBytes[i] = (byte)(i + rnd.Next(10));

							worker.ReportProgress(counter++, testBytes);

							continue;
						}

						lock (this)
						{
							byte[] iBytes = InputBytes;
							// A pending one-shot command takes precedence over the default
							// request; an empty request sends nothing, and the cycle only reads.
							if (CmdInputBytes != null) iBytes = CmdInputBytes;
							if (iBytes.Length > 0)
							{
								WriteBytes(iBytes);
							}

							CmdInputBytes = null;
						}

						byte[] receivedBytes = ReadBytes(ReceiveByteCount);

                        System.Threading.Thread.Sleep(SleepInterval);

						// Seconds since the previous report; for example, 0.23 becomes a 230 ms
						// frame time.
						float ft = cnt.Finish();
						cnt.Start();

						int ftMs = (int)(ft * 1000);

						counter++;
						A485DataEventArgs dataArgs = new A485DataEventArgs(receivedBytes, counter, ftMs);
						dataArgs.Errors = ErrorCount;
						dataArgs.InvertBytes = InvertBytes;

						worker.ReportProgress(counter, dataArgs);
						State = "OK" + "\r\n" + "Ошибок приёма: " + ErrorCount;
					}
					catch (TimeoutException ex)
					{
						_ErrorCount++;
						worker.ReportProgress(0, ex.Message);
						State = ex.Message + "\r\n" + "Ошибок приёма: " + _ErrorCount;
					}
					catch (Exception ex)
					{
						throw ex;
					}
				}
			}
		}

		/// <summary>
		/// Requests cancellation every 100 ms and throws if the worker is still busy after about 32
		/// polls, roughly 3.2 s. UI events are pumped because IsBusy only turns false once the
		/// completion callback posted to the UI thread has run.
		/// </summary>
		void StopWorker()
		{
			int counter = 0;

			while (worker.IsBusy)
			{
				worker.CancelAsync();
				Thread.Sleep(100);

				GlobalUI.UI.DoEvents();
                if (counter++ > 30)
                    throw new Exception("Не удаётся завершить процесс обмена");
			}
		}

        public void Close()
        {
            StopWorker();
            if (Port != null) 
                Port.Close();
        }

		private bool _LastCRC8_OK;

		public bool LastCRC8_OK
		{
			get { return _LastCRC8_OK; }
			set { _LastCRC8_OK = value; }
		}

		public void ClearBuffers()
		{
			if (Port != null && Port.IsOpen)
			{
				Port.DiscardOutBuffer();
				Port.DiscardInBuffer();
			}
		}

		/// <summary>
		/// Sleeps 10 ms and checks for waiting bytes, adding the measured time until it passes
		/// timeOut milliseconds; with 50, that is about five polls, and at least one 10 ms wait
		/// always happens.
		/// </summary>
		bool WaitData(int timeOut)
		{
			float t = 0;
			do
			{
				FrameTimeCounter.Start();
				Thread.Sleep(10);
				if (Port.BytesToRead > 0) return true;
				t += FrameTimeCounter.Finish();
			} while (t <= (timeOut / 1000f));

			return false;
		}

		/// <summary>
		/// Keeps reading only while bytes are missing and more arrive within 50 ms. A port read
		/// timeout ends the loop quietly, so the returned buffer can be partly zero.
		/// </summary>
		private byte[] ReadWithTimeout(int count, Stream s)
		{
			Console.WriteLine("start");
			byte[] rBytes = new byte[count];
			try
			{
				int n = 0;
				do
				{
					int reads = s.Read(rBytes, n, count - n);
					Console.WriteLine("readed: " + reads.ToString());
					n += reads;       
				} while ((n != count) && WaitData(50));
			}
			catch (TimeoutException)
			{
				Console.WriteLine("timeout");
			}
	
			return rBytes;
		}

        /// <summary>
        /// The little-endian length word counts itself. Example: a length of 10 reads 8 more bytes
        /// and returns 10 bytes with the word in front. A length of 2 or less returns two zero
        /// bytes.
        /// </summary>
        public byte[] ReadWithCount()
        {
            try
            {
                UInt16 length = br.ReadUInt16();
                
				byte[] rBytes = new byte[2];
                Console.WriteLine(length);

				if (length > 2)
				{
				    rBytes = br.ReadBytes(length - 2);
					MemoryStream ms = new MemoryStream();
					BinaryWriter xBw = new BinaryWriter(ms);
					xBw.Write(length);
					xBw.Write(rBytes);
					return ms.ToArray();
				}
               
                return rBytes;
            }
            catch
            {
                throw;
            }
        }

		public byte[] ReadBytes(int count)
		{
			try
			{
				byte[] rBytes = new byte[count];
	
				if (FirstWordIsCount)
				{
					rBytes = ReadWithCount();
				}
				else
					rBytes = ReadWithTimeout(count, br.BaseStream);

				// On a mismatch the frame is still returned, but LastCRC8_OK turns false and
				// ErrorCount grows.
				if (CheckCRC8)
				{
					byte[] cmpBytes = new byte[rBytes.Length - 1];
					for (int i = 0; i < cmpBytes.Length; i++)
						cmpBytes[i] = rBytes[i];

					LastCRC8_OK = (A485PortReader.crc8(cmpBytes) == rBytes[rBytes.Length - 1]);
					if (!LastCRC8_OK) _ErrorCount++;
				}
				return rBytes;
			}
			catch
			{
				throw;
			}
		}

		bool _CheckCRC8 = true;

		public bool CheckCRC8
		{
			get { return _CheckCRC8; }
			set { _CheckCRC8 = value; }
		}

		/// <summary>
		/// Example: a 3-byte request becomes 4 bytes with crc8 appended. DoNotSendCRC8 writes only
		/// the original bytes, yet the returned array still holds the CRC byte.
		/// </summary>
		public byte[] WriteBytes(byte[] buf)
		{
			byte[] outBytes = new byte[buf.Length + 1];
			for (int i = 0; i < buf.Length;i++)
				outBytes[i] = buf[i];

			outBytes[buf.Length] = A485PortReader.crc8(buf);

			// The latch is raised before the write call and lowered after it, each change followed
			// by a 15 ms pause.
			if (DoWriteLatch)
			{
				CP210xRT_WriteLatch(hPort, CP210x_GPIO_2, CP210x_GPIO_2);
				Thread.Sleep(15);
			}

			if (Port != null && bw != null)
				bw.Write(DoNotSendCRC8 ? buf : outBytes);

			if (DoWriteLatch)
			{
				CP210xRT_WriteLatch(hPort, CP210x_GPIO_2, 0);
				Thread.Sleep(15);
			}

			return outBytes;
		}
	}

	/// <summary>
	/// The constructor rejects a null parameter array; the baud rate is not taken by it and stays
	/// 115200 unless set.
	/// </summary>
	public class GektorConnectParams
	{
		private ushort[] _Params;

		private string _ComPortName = "COM1";

		private int _BaudRate = 115200;

		private string _AcpChannelsNumbers = "1; 2; 3";

		public GektorConnectParams(string comPortName, ushort[] prms, string acp)
		{
			if (prms == null)
				throw new ArgumentNullException("Параметр 'prms' не может быть неопределён");

			_Params = prms;
			this._ComPortName = comPortName;
			this._AcpChannelsNumbers = acp;
		}

		public string ComPortName
		{
			get { return _ComPortName; }
			set { _ComPortName = value; }
		}

		public int BaudRate
		{
			get { return _BaudRate; }
			set { _BaudRate = value; }
		}

		public ushort[] Params
		{
			get { return _Params; }
			set { _Params = value; }
		}

		public string GektorAcpChannelsNumbers
		{
			get { return _AcpChannelsNumbers; }
			set { _AcpChannelsNumbers = value; }
		}
	}
}
