/*
 * Drives a power source over a shared RS-485 link. A background loop polls the device for readings
 * on each cycle and, in the same locked turn, sends any write frame that SetUI or SetManualMode
 * queued. TryTurnOff skips the queue and writes directly while holding the same mutex, so its
 * bytes never interleave with the loop's. Read and write frames are built byte by byte and end
 * with a CRC, low byte first. Connect must run first: it opens the shared exchange, starts the
 * worker and registers this instance as the current controller.
 */
using System;
using System.Linq;
using System.IO;
using System.IO.Ports;
using ArtUsb;
using System.Threading;
using System.ComponentModel;
using Brideno.BasicDevices;
using System.Timers;
using System.Runtime.Remoting;
using System.Runtime.CompilerServices;
namespace Brideno.Registrators
{
	#region Управлятор с интерфейсом 485
	/// <summary>
	/// Управление источником по интерфейсу 485
	/// </summary>
	public class AktorGekatControler485 : AktorGekatControlerBase 
	{
		#region Чтение и запись
		
		
		/// <summary>
		/// Чтение пакета прибора
		/// </summary>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual AktorGekatDataFrame ReadFrame()
		{
			// Отправляем запрос данных
			CommonA485Exchange.Write(GetReadCmdBytes());
			// Чтение ответа
			Thread.Sleep(100);
			// Waits 100 ms for the reply, then parses exactly 11 bytes. Callers must already hold
			// CommonA485Exchange.Mutex, as TryTurnOff does.
			return new AktorGekatDataFrame(CommonA485Exchange.ReadBytes(11));
		}
		
		
		/// <summary>
		/// Послать команду
		/// </summary>
		/// <param name="cmd"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual byte[] SendCmd(byte[] cmd)
		{
			Thread.Sleep(100);
			//отсылаем запрос
			CommonA485Exchange.Write(cmd);
			//Очищаем задание на отправку
			FrameToSend = null;
			Thread.Sleep(100);
			//ожидаем ответ
			var resp = CommonA485Exchange.ReadBytes(8);
			Thread.Sleep(100);
			return resp;
		}
		
		#endregion
		/// <summary>
		/// Имя текущего режима прибора
		/// </summary>
		protected virtual string GetDeviceName => Brideno.EnumTypeConverter.GetEnumName(CurMode);
		#region Управление аспиратоном
		/// <summary>
		/// Выключить
		/// </summary>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool TryTurnOff(bool wait)
		{
			var progressShown = false;
			var turnedOff = false;
			// Voltage threshold: the first reading counts as off at 30 or lower, but the polling
			// loop only accepts values below 30.
			var P_KRIT = 30;
			if (!Connected) return false;
			
			lock (CommonA485Exchange.Mutex)
			{
				try
				{
					var df = ReadFrame();
					if (df.CurrrentU <= P_KRIT) return true;
					progressShown = Progress.Show("..." + GetDeviceName + "...", false);
					//устанавливаем нулевые значения
					SendCmd(GetWriteCmdBytes(0, 0, true));
					// The stored setpoints are zeroed, so the finally block resends zeros unless
					// SetUI changes them in the meantime.
					LastSetU = 0;
					LastSetI = 0;
					turnedOff = true;
					// Even without waiting, the finally block still sleeps 2 s and resends the
					// stored setpoints before this returns.
					if (!wait) return true;
					Thread.Sleep(2000);
					// Up to 120 polls, each taking at least 300 ms of sleeps, so at least 36 s in
					// total. Running out returns false.
					var maxSteps = 120;
					for (var n = 0; n < maxSteps; n++)
					{
						df = ReadFrame();
						Progress.SetValue(n, maxSteps);
						Progress.SetInfoText(" V=" + df.CurrrentU + ", I=" + df.CurrrentI + "");
						if (df.DataReceived)
						{
							if (df.CurrrentU < P_KRIT) return true;
							// A valid frame that no longer reports stabilizing also ends the wait
							// as a success.
							if (!df.Stabilizing) return true;
						}
						if (!Connected) return false;
						Thread.Sleep(200);
					}
				}
				catch (TimeoutException)
				{

				}
				finally
				{
					// Runs on every exit after the zero command, including timeouts and early
					// returns.
					if (turnedOff)
					{
						Thread.Sleep(2000);
						SendLastSettings();
					}
					if (progressShown) Progress.Close();
				}
			}
			return false;
		}

		/// <summary>
		/// Отправить последние заданные значения
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SendLastSettings()
		{
			try
			{
				// Any exception is swallowed, so a failure here cannot escape TryTurnOff's finally
				// block.
				SendCmd(GetWriteCmdBytes(LastSetU, LastSetI, true));
			}
			catch
			{
			}
		}
		
		#endregion
		/// <summary>
		/// Налаживание обмена
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected override void Exchange(object sender, DoWorkEventArgs e)
		{
			AktorGekatDataFrame mArgs;
			//Основной цикл обмена
			while (CommonA485Exchange.Connected)
			{
				//Проверяем необходимость завершения обмена
				if (e.Cancel) return;
				Thread.Sleep(400);
				//Общение необходимо прерывать при отключении
				if (!Connected) return;
				// A fresh empty frame is made first, so a timeout still reports a frame with
				// DataReceived set to false.
				mArgs = new AktorGekatDataFrame();
				lock (CommonA485Exchange.Mutex)
				{
					try
					{
						//Считываем реальные значения
						var cmdc = GetReadCmdBytes();
						Thread.Sleep(50);
						CommonA485Exchange.Write(cmdc);
						Thread.Sleep(100);
						mArgs = new AktorGekatDataFrame(CommonA485Exchange.ReadBytes(11));
						// A bad CRC discards pending input so that the next 11-byte read starts on
						// a fresh reply. The frame is still stored and reported.
						if (!mArgs.CRC_OK) CommonA485Exchange.ClearBuffers();
						AktorGekatControlerBase.LastFrame = mArgs;
						Thread.Sleep(50);
						// At most one queued write is sent per cycle, right after the poll. Its
						// 8-byte reply is read and discarded.
						if (FrameToSend != null)
						{
							Thread.Sleep(100);
							//Отсылаем порцию данных на устройство
							CommonA485Exchange.Write(FrameToSend);
							FrameToSend = null;
							Thread.Sleep(100);
							//ждем ответ
							CommonA485Exchange.ReadBytes(8);
						}
					}
					catch (TimeoutException)

					{
						mArgs.DataReceived = false;
					}
				}
				// Progress is reported on every cycle, failed ones included, with the frame as
				// user state.
				Worker.ReportProgress(0, mArgs);

				// Consecutive failures are counted, and the eleventh in a row ends the exchange.
				if (mArgs.DataReceived) TimeOutCount = 0;
				else TimeOutCount++;
				//Если обмен прекратился более чем на 10 циклов
				if ((TimeOutCount > 10))
				{
					return;

				}
			}
		}
		
		#region Ручное управление
		/// <summary>
		/// Включить ручной режим
		/// </summary>
		/// <param name="manual"></param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void SetManualMode(bool manual)
		{
			if (!Connected) return;
			var rec = GetWriteCmdBytes(LastSetU, LastSetI, manual);
			// The frame is only queued. The polling loop sends it on its next cycle, and a later
			// call replaces any frame not yet sent.
			FrameToSend = rec;
		}
		
		#region Установка напряжения и тока
		/// <summary>
		/// Задать напряжение и ток
		/// </summary>
		/// <param name="u"></param>
		/// <param name="i"></param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void SetUI(int u, int i)
		{
			// Setpoints are stored even while disconnected, so later SetManualMode and
			// SendLastSettings calls use them.
			LastSetI = i;
			LastSetU = u;
			if (!Connected) return;
			var rec = GetWriteCmdBytes(u, i, false);
			FrameToSend = rec;
		}
		/// <summary>
		/// Cчитать кадр для чтения
		/// </summary>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private byte[] GetReadCmdBytes()
		{
			using (var ms = new MemoryStream())
			{
				var bw = new BinaryWriter(ms);
				
				// Read request: mode byte, 3, then 0x00 0x11 and 0x00 0x03, followed by the CRC.
				bw.Write((byte)CurMode);
				bw.Write((byte)3);
				bw.Write((byte)0);
				
				
				bw.Write((byte)0x11);
				bw.Write((byte)0);
				bw.Write((byte)3);
				
				ushort crc16 = CRC(ms.ToArray());
				bw.Write((byte)(crc16 & 0x00ff));
				bw.Write((byte)((crc16 >> 8) & 0x00ff));
				
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Cчитать кадр для записи
		/// </summary>
		/// <param name="u"></param>
		/// <param name="i"></param>
		/// <param name="manual"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static byte[] GetWriteCmdBytes(int u, int i, bool manual, AktorGekatMode mode, int aktorFreq)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				
				BinaryWriter bw = new BinaryWriter(ms);

				// Write frame of 15 bytes: mode, 16, 0x0001, 0x0003, 6, six data bytes, then the
				// CRC low and high bytes.
				bw.Write((byte)mode);
				bw.Write((byte)16);
				bw.Write((byte)0);
				bw.Write((byte)1);
				bw.Write((byte)0);
				bw.Write((byte)3);
				bw.Write((byte)6);

				byte freq = 0;
				// The frequency byte is set only in Readbuffertimebase mode and only for 200, 300
				// or 400, which give 18, 19 and 20. Anything else writes 0.
				if (mode == AktorGekatMode.Readbuffertimebase)
				{
					if (aktorFreq == 200)
					{
						freq = 18;
					}
					else if (aktorFreq == 300)
					{
						freq = 19;
					}
					else if (aktorFreq == 400)
					{
						freq = 20;
					}
				}
				bw.Write(freq);

				// Manual mode writes 0 and automatic mode writes 1.
				bw.Write((byte)((manual) ? 0 : 1));
				// Values are sent big-endian and cut to 16 bits: u = 300 gives 0x01 0x2C, and u =
				// 70000 gives 0x11 0x70.
				bw.Write((byte)((u >> 8) & 0xFF));
				bw.Write((byte)(u & 0xFF));

				bw.Write((byte)((i >> 8) & 0xFF));
				bw.Write((byte)(i & 0xFF));

				// The CRC covers every byte written so far and is appended low byte first.
				ushort crc16 = CRC(ms.ToArray());

				bw.Write((byte)(crc16 & 0x00ff));
				bw.Write((byte)((crc16 >> 8) & 0x00ff));

				return ms.ToArray();
			}
		}
		
		
		#endregion
		#endregion
		/// <summary>
		/// Получить кадр записи
		/// </summary>
		/// <param name="u"></param>
		/// <param name="i"></param>
		/// <param name="manual"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual byte[] GetWriteCmdBytes(int u, int i, bool manual)
		{			
			// Supplies the current mode and AktorFreq to the static builder.
			return GetWriteCmdBytes(u, i, manual, CurMode, AktorFreq);
		}
		#region Открытие\Закрытие порта
		#region Подключение
		/// <summary>
		/// Подключиться к прибору
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Connect()
		{
			Close();
			if (!CommonA485Exchange.Connected) CommonA485Exchange.Connect();
			if (!CommonA485Exchange.Connected) return;
			// The worker starts before _Connected is set. Its loop sleeps 400 ms before its first
			// Connected check.
			StartWorker(); 	//ЗАПУСК ВОРКЕРА
			_Connected = true;
			AktorGekatControlerBase.CurrentController = this;
		}
		#endregion		
		#endregion
		
		#region Таймауты
		/// <summary>
		/// Number of consecutive polls without data. Any successful frame resets it to 0.
		/// </summary>
		protected int TimeOutCount;
		#endregion
		#region Пакет
		/// <summary>
		/// A single pending write slot shared by the setters, the polling loop and SendCmd. Null
		/// means nothing is queued.
		/// </summary>
		protected byte[] FrameToSend;
		#endregion
	}
	#endregion
}
