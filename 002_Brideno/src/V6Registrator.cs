/*
 * Drives a V6 registrator over the network. Connect pings the device, logs in over telnet, uploads
 * a bit file and an ELF program by FTP and starts the program. It then opens a TCP channel on
 * which text commands with key=value parameters, and the replies to them, travel as V6TcpMessage
 * objects. Exchange is a polling loop: it asks for frames with get_data, drops repeated frame
 * numbers, pairs each data_a message with the last data_b buffer into RegData, and reports every
 * message through BGWoker. RegExchangeBGWProgressChanged then handles those reports, using
 * percentage 0 for received messages and 1 for sent ones. Errors in the loop post a RestartToken
 * so that RestartConnection can redo the load sequence, and PerformComand turns user commands into
 * device command strings.
 */
using Brideno.Registrators;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;


using Brideno.Standard.Properties;

namespace Brideno
{
	public class V6Registrator : VulcanRegistrator
	{			
		/// <summary>
		/// Строки защиты прошивок Вулкана-6, заданные при запуске программы (Reg3AppHelper.DoStartActions).
		/// </summary>
		public new static string[] Protection { get; private set; }

		/// <summary>
		/// Stores the three strings in the order given, replacing any earlier set; being declared
		/// new, it leaves the base class's protection untouched.
		/// </summary>
		public new static void SetProtection(string p1, string p2, string p3)
		{
			Protection = new[] { p1, p2, p3 };
		}

		#region Программы резервного старта

		/// <summary>
		/// Collects the labelled stage marks that Connect and ConfigureBoard pass to Start and
		/// Stop.
		/// </summary>
		StopWatchReporter reporter = new StopWatchReporter();                      

		/// <summary>
		/// Remote directory on the device that receives both the uploaded bit file (as drv.bin) and
		/// the ELF program.
		/// </summary>
		string ElfDevPath = "/bin/";

		/// <summary>
		/// Последний полученный номер кадра - для недопущения дублирования кадров
		/// </summary>
		protected int LastFrameNumReceived = -1;

		/// <summary>
		/// Single command and data channel to the device; every write and every message read locks
		/// on this object, so sends from the UI side and reads in Exchange do not interleave on the
		/// stream.
		/// </summary>
		protected System.Net.Sockets.TcpClient TcpClient;

		/// <summary>
		/// Telnet session used only while loading or restarting programs; it is opened by
		/// ConnectTerminal and disposed by CloseTerminal.
		/// </summary>
		MinimalisticTelnet.TelnetConnection TelnetConnetion;

		/// <summary>
		/// When true, ping, telnet, terminal commands and FTP uploads all return at once without
		/// touching the network.
		/// </summary>
		bool WineTest = false;

		/// <summary>
		/// Counts restarts since the last message was read successfully; Exchange resets it to 0
		/// after each message, RestartConnection increments it, and cancelling sets it to 100 so
		/// that the next error is rethrown.
		/// </summary>
		private int RestartCount;

		/// <summary>
		/// Set while a restart is pending or running, so that repeated exchange errors post only
		/// one RestartToken.
		/// </summary>
		private bool Restarting;

		/// <summary>
		/// Set by Close so that errors in the exchange loop caused by shutting down end the loop
		/// instead of starting a reconnect.
		/// </summary>
		private bool Closing;

		/// <summary>
		/// Last 64-bit relay word sent; it is resent when the device answers set_rele64_busy, and
		/// it is the reference for the Aktor warning.
		/// </summary>
		private long LastSetRele;

		/// <summary>
		/// Current depth imitation mode, changed by the ImmMode command and reported by
		/// GetDepthMode.
		/// </summary>
		private ImmMode ImmMode = ImmMode.Off;

		/// <summary>
		/// Key/value pairs from the last get_vulkan_info_ok reply; ProcVulcanInfo replaces the
		/// whole dictionary with the message's parameters.
		/// </summary>
		private Dictionary<string, string> RegInfo = new Dictionary<string, string>();		

		/// <summary>
		/// Toggles bit 27 (relay 28 counting from 1) of the last relay word read back from the
		/// device, sends it, and records the new state in the saved config.
		/// </summary>
		public override async Task SwitchPowerSupplyMode()
		{
			//двуполюсный режим переключается путем включения реле 28 на плате DCDC
			var rele64 = LastGetRele64;
			// 2^27 = 0x08000000, so XOR flips only that relay and keeps every other bit as last
			// reported.
			long mask = (long)Math.Pow(2, 27);// 134217728;
			rele64 = rele64 ^ mask;
			 
			await PerformComandAsync(new RegCommand(RegCommandType.Rele64, rele64));

			// A config that already holds a 64-bit relay word is updated in that form; otherwise
			// the legacy 32-bit relay value is switched with SwitchRele, so the config keeps its
			// format.
			if (CurrentConfig.V6Rele.HasValue)
			{
				CurrentConfig.V6Rele = rele64;
			}
			else
			{
				CurrentConfig.Rele = SwitchRele(CurrentConfig.Rele);
			}

			CurrentConfig.Save();
		}

		/// <summary>
		/// When the config has a 64-bit relay word, external power is judged by bit 27 of it;
		/// otherwise the base class decides.
		/// </summary>
		public override bool IsExternalPower() 
		{
			if(CurrentConfig.V6Rele != null)
			{ 
				return IsExternalPowerV6((long)CurrentConfig.V6Rele);		
			}

			return base.IsExternalPower();
		}

		/// <summary>
		/// True when bit 27 is set; for example 0x08000000 gives true and 0x07FFFFFF gives false.
		/// </summary>
		public bool IsExternalPowerV6(long rele64)
		{
			//28 реле - двуполюсный режим
			if((rele64 & (long)Math.Pow(2, 27)) != 0)
				return true;
			else
				return false;
		}

	    /// <summary>
	    /// Uses the same bit-27 test as IsExternalPower when a 64-bit relay word is configured.
	    /// </summary>
	    public override bool IsExternalPowerMode()
	    {
			if(CurrentConfig.V6Rele != null) 
				return IsExternalPowerV6((long)CurrentConfig.V6Rele);
			
			else
				return base.IsExternalPowerMode();
	    }

        /// <summary>
        /// Supply relay switching is allowed only in DC power mode.
        /// </summary>
        public override bool CanSwitchSupplyRele()
        {
            return CurrentConfig.PowerMode == ToolPowerMode.DC;
        }

        /// <summary>
        /// TCP port of the program running on the device; ConnectTcp uses it together with
        /// IPAdress.
        /// </summary>
        public virtual int TcpPort
		{
			get {return 3425;}
		}

		/// <summary>
		/// Formats the supply board code in hex with the limits derived from it; for example code
		/// 0x75 (type V7) gives "0x75 [200 В, 700 мА]".
		/// </summary>
		public override string GetPowerBoardVersion()
		{
			return $"0x{PowerSuplyTypeCode:X2} [{MaxVoltage} В, {MaxI} мА]";
		}

		public override string GetTypeName()
		{
			return "V6";
		}

		/// <summary>
		/// Voltage limit chosen by power supply type, which ProcVulcanInfo derives from the board
		/// version; unknown types fall back to 150.
		/// </summary>
		public override int MaxVoltage
		{
			get
			{
				switch(PowerSuplyType)
				{
						case VulkanPowerSuplyType.V3: 
							return 150;

						case VulkanPowerSuplyType.V6: 
							return 300;

						case VulkanPowerSuplyType.V7: 
							return 200;

						case VulkanPowerSuplyType.V8: 
							// V8 boards are told apart by the second calibration value. Until
							// get_vulkan_info_ok arrives, Cal_Val[1] is 0 and the type defaults to
							// V8, so this reports 300.
							if(Cal_Val[1] > 2048)
								return 200;
							else	                    
								return 300;

						default: return 150;
				}
			}
		}

		/// <summary>
		/// Current limit in mA, chosen the same way as MaxVoltage and with the same V8 split on
		/// Cal_Val[1] &gt; 2048.
		/// </summary>
		public override int MaxI
		{
			get
			{
				switch(PowerSuplyType)
				{
						case VulkanPowerSuplyType.V3: 
							return 500;

						case VulkanPowerSuplyType.V6: 
							return 1000;

						case VulkanPowerSuplyType.V7: 
							return 700;

						case VulkanPowerSuplyType.V8: 
							if(Cal_Val[1] > 2048)
								return 700;
							else	                    
								return 1000;

						default: return 500;
				}
			}
		}

		/// <summary>
		/// Returns the DNA entry from the device info as the serial number, or an empty string
		/// until info has been received.
		/// </summary>
		public override string GetSN()
		{
			if(RegInfo != null && RegInfo.ContainsKey("DNA"))
				return RegInfo["DNA"];
			else
				return "";
		}

		#endregion Программы управления выводом денных для драйверов в Вулкан 5

		#region Осциллограф

		//Поддержка осциллографа
		public override float MaxAcValue
		{
			// Fixed full-scale value the oscilloscope view uses for AC data.
			get { return 26212;}			
		}

		public override bool StopOnOSC { get { return false; } }

		public override int OSCMInMks { get { return 2; } }

		/// <summary>
		/// Only hands the request to the UI helper; the task is already complete when returned.
		/// </summary>
		public override async Task OSC(object param)
		{			
			RegistratorUIHelper.OSC(param);		
			await Task.FromResult(0);
		}

		/// <summary>
		/// Tells the device to stop sending oscilloscope data when the view closes.
		/// </summary>
		public override async Task OnOSCClose(object sender, EventArgs e)
		{
			SendCommandToV6("osc_turn_off");

			await Task.FromResult(0);
		}
        #endregion


        /// <summary>
        /// Builds the LAS header entries for a recording from the current gains, thresholds, relay
        /// state and device info.
        /// </summary>
        public override LasInfoCollection GetRecordInfo()
		{
			LasInfoCollection lc = new LasInfoCollection();
			lc.Add(new LasInfo("R_TYPE", "", "VULCAN6", "Тип регистратора"));

			// Gain entries are numbered from 1, so index 0 becomes GAIN_1.
			for(int i = 0; i < CurrentGain.Length; i++)
				lc.Add(new LasInfo("GAIN_" + (i + 1).ToString(), "", CurrentGain[i].ToString(), "Усиление №" + (i + 1).ToString()));

			for(int i = 0; i < CurrentPorog.Length; i++)
				lc.Add(new LasInfo("PRG_" + GetPorogName(i + 1), "", CurrentPorog[i].ToString(), "Порог " + GetPorogName(i + 1)) );

			lc.Add(new LasInfo("LAST_CMD", "", LastDeviceCommand, "Последняя команда"));
			// The relay state is written as uppercase hex without padding; for example 255 becomes
			// "FF".
			lc.Add(new LasInfo("RELE", "", Convert.ToString(CurrentRele, 16).ToUpper(), "Состояние реле"));
			//Тип и модификации Вулкана
			//Тип и VER реле

			if(RegInfo != null)
			{
				if(RegInfo.ContainsKey("rele"))
					lc.Add(new LasInfo("RELE_TYPE", "", RegInfo["rele"], "Тип реле"));

				if(RegInfo.ContainsKey("ModuleC_ver"))
					lc.Add(new LasInfo("MODULE_C_VER", "", RegInfo["ModuleC_ver"], ""));

				if(RegInfo.ContainsKey("DNA"))
					lc.Add(new LasInfo("SN", "", RegInfo["DNA"], ""));

				if(RegInfo.ContainsKey("SHA"))
					lc.Add(new LasInfo("SHA", "", RegInfo["SHA"], ""));
			}
			return lc;
		}
				

		#region Блок установки режимов ППС и поддержка измерения поля внутри Вулкана

		/// <summary>
		/// Sends the enum's integer value; for example a mode whose value is 2 sends "set_mode;
		/// mode=2".
		/// </summary>
		protected void SetMode(VulkanMode mode)
		{							            
			int i = (int)mode;
			SendCommandToV6("set_mode; mode=" + i.ToString());
		}

		#endregion 

		#region Работа с TCP

        /// <summary>
        /// Blocks until the device answers a ping: up to 100 tries, each with a 50 ms timeout
        /// followed by a 50 ms pause, which is about 10 seconds at most.
        /// </summary>
        protected void WaitPing()
        {
            if (WineTest)
                return;

            try
            {
                Progress.SetInfoText("Ожидание ping");
                string ad = IPAdress;

                var px = new Ping();
                for (int n = 0; n < 100; n++)
                {
                    Console.WriteLine("ping " + n);

                    var result = px.Send(ad, 50);
                    if (result.Status == IPStatus.Success)
                        return;

                    Thread.Sleep(50);
                    RegistratorUIHelper.DoEvents();

                    // Cancellation is checked after each failed try and ends the wait with an
                    // exception.
                    if (Progress.Canceling)
                        throw new Exception("Действие отменено");
                }

                throw new Exception("Нет ответа на ping");
            }
            catch (Exception ex)
            {
                // Every failure, including a cancel and running out of tries, is rethrown with a
                // common prefix and the inner message appended.
                var msg = ex.Message;
                if (ex.InnerException != null)
                    msg += "\r\n" + ex.InnerException.Message;

                throw new Exception("Не удалось выполнить Ping\r\n" + msg);
            }
        }

        public static void M1(object o1, object o2, object o3)
        { }

		/// <summary>
		/// Loads the device before the TCP connection is made: optional ping, telnet login,
		/// stopping running ELF programs, a 300 ms pause, the bit file, ELF upload and start, then
		/// telnet close. The progress bar goes through steps 1 to 5 of all.
		/// </summary>
		protected virtual async Task ConfigureBoard(int all)
		{
			//Ждем отклика
			if (Reg3Config.Instance.V6DoPing)
			{
				reporter.Stop("Ожидание ping");
				WaitPing();
			}

			//Подключаем telnet
			reporter.Stop("Подключение к терминалу");
            await Progress.SetValueAsync(1, all);
            await Progress.SetInfoTextAsync("Подключение к терминалу");
            ConnectTerminal();

            //Очищаем 
            await Progress.SetValueAsync(2, all);
            reporter.Stop("KillAllElf");
            await Progress.SetInfoTextAsync("Загрузка BIT");
            KillAllElf();
			reporter.Stop("Sleep(300)");
            await Task.Delay(300);

            //Загружаем биты
            reporter.Stop("LoadRunBitDrv");
            LoadRunBitDrv();

            //Загружаем
            Progress.SetValue(3, all);
            Progress.SetInfoText("Загрузка ELF");
            reporter.Stop("Загрузка ELF");
            LoadElf();
            await Progress.SetValueAsync(4, all);

            //Запускаем программу приема
            reporter.Stop("Запуск ELF");
            await Progress.SetInfoTextAsync("Запуск ELF");
            RunElf();
            await Progress.SetValueAsync(5, all);
			// The session can be closed here because RunElf starts the program with nohup in the
			// background, so it keeps running after the telnet session ends.
			CloseTerminal();
        }

        /// <summary>
        /// Digit shown in the progress title and the connection error text.
        /// </summary>
        protected virtual string VulcanNameNum => "6";

        #endregion

        #region Подключение
        /// <summary>
        /// Connects to the device described by config. It sets up gains, thresholds and relays,
        /// loads the board, opens TCP, sends the start parameters and starts the exchange loop.
        /// Failures are reported as an error message and are not rethrown.
        /// </summary>
        public override async Task Connect(PriborConfig config, object param)
        {
            await Task.FromResult(0);

			// начинаем первую инициализацию
			reporter.Start("First init");

            // Frame numbering starts over, so get_data asks for everything after frame 0 on the
            // new program instance.
            LastFrameNumReceived = 0;

            bool pr = await Progress.ShowAsync("Подключение к Вулкану-" + VulcanNameNum, false, false);
			
            try
			{
                InitConnect(config);

				CurrentConfig = config;
				PriborName = System.IO.Path.GetFileNameWithoutExtension(config.Name);
				// The local arrays take the config's lengths; the UserDeviceSettings arrays copied
				// over them below must not be longer, or CopyTo throws.
				CurrentPorog = new float[config.Porogs.Length];
				CurrentGain = new float[config.Gains.Length];
				config.Porogs.CopyTo(CurrentPorog, 0);
				config.Gains.CopyTo(CurrentGain, 0);

                // Saved per-driver values replace the config's values, except that config
                // thresholds of exactly 5 or 0.25 and config gains of 0 win and are written back
                // into both arrays. For example, a config threshold of 5 with a saved 3 gives 5.
                if (UserDeviceSettings != null)
				{
					UserDeviceSettings.RestoreGainPorogsDrvState(config.V3DriverB);
					UserDeviceSettings.Porogs.CopyTo(CurrentPorog, 0);
					UserDeviceSettings.Gains.CopyTo(CurrentGain, 0);

					for(int i = 0; i < config.Porogs.Length; i++)
					{
						var cp = config.Porogs[i];
						if(cp == 5 || cp == 0.25f)
							UserDeviceSettings.Porogs[i] = CurrentPorog[i] = cp;
					}

					for (int i = 0; i < config.Gains.Length; i++)
					{
						var cp = config.Gains[i];
						if (cp == 0)
							UserDeviceSettings.Gains[i] = CurrentGain[i] = cp;
					}
				}

				CurrentParamB = config.V3StartParam;
                CurrentRele = config.Rele;

                //Connect to vulkan
                int all = 10;

                OnTextMessage( ComLoc.ConnectingToVulcan + ": " + config.Name);

                // ConfigureBoard must finish first, because the TCP server is the ELF program it
                // starts.
                await ConfigureBoard(all);

				reporter.Stop("Подключение по TCP");

                await Progress.SetInfoTextAsync("Подключение по TCP");
				ConnectTcp();				
				await Progress.SetValueAsync(6, all);

                await Progress.SetInfoTextAsync("Установка параметров");
				await Progress.SetValueAsync(8, all);

				// Marked connected before relays and parameters are sent, so the commands sent
				// next are not refused for lack of a connection.
				_Connected = true;

				//устанавливаем реле и подаем команды в вулкан
				reporter.Stop("Установка параметров");
				// The cable permutation is applied to the relay word taken from the config before
				// it is sent, so the device receives the rewired layout.
				long rele = GetRele64FromConfig();
				// The cable permutation is applied only when user device settings are present.
				if (UserDeviceSettings != null && !UserDeviceSettings.V6CableMode.IsDefault)
				{
					//Перекоммутируем реле
					rele = V6Utils.GetRelePermutation(rele, UserDeviceSettings.V6CableMode.ToInt());
				}

				await PerformComandAsync(new RegCommand(RegCommandType.Rele64, rele));								

				// Must run before StartExchange: WaitAcBoardExistsAns reads replies straight from
				// the stream, which the exchange loop would otherwise consume.
				await InitV6params(config);

				// The replies to these requests are handled later by Exchange, which passes them
				// to ProcVulcanInfo and ProcElfVersion.
				SendCommandToV6("get_vulkan_info");
				SendCommandToV6("get_elf_version");
				SendCommandToV6("start");

				reporter.Stop("StartExchange");
				StartExchange();
				reporter.Stop();
				
				OnTextMessage(ComLoc.VulcanConnected);				

                CommonA485Exchange.V6Connected();

				if(pr)
					await Progress.CloseAsync();
                
			}
			catch (Exception ex)
			{
				OnTextMessage("Не удалось подключиться к Вулкану-" + VulcanNameNum + "\r\n" + ex.Message , NotifyIconType.Error);
            }
			finally
			{
				if(pr)
					await Progress.CloseAsync();
			}
        }

		/// <summary>
		/// Sends the working parameters in a fixed sequence. For AC 50 Hz it first enables AC
		/// polling and waits for the board check; then it sends mode, depth encoder, depth
		/// parameters, gains, thresholds and cycle, followed by the optional extra driver, the
		/// optional command and the BUSP settings.
		/// </summary>
		private async Task InitV6params(PriborConfig config)
		{
			if (config.PowerMode == ToolPowerMode.AC_50HZ)
			{
				SendCommandToV6("ac_module; poll=yes");
				SendCommandToV6("ac_board_exists");
				SendCommandToV6("ac_board_exists");

				await Progress.SetInfoTextAsync("Ожидание ответа от платы переменного тока");

				await WaitAcBoardExistsAns();
			}
			SetMode(config.V3Mode);

			SendCommandToV6("set_depth_encoder; encoder=" + ((int) Reg3Config.Instance.V6DepthSensorType));
			Thread.Sleep(10);

			SetDepthParams();

			// Channels are numbered from 1 on the device, hence the i - 1 index into the local
			// arrays.
			for (int i = 1; i <= CurrentGain.Length; i++)
				SendRegComand(new RegCommand(RegCommandType.Gain, i, (decimal)CurrentGain[i - 1]), this);

			for (int i = 1; i <= CurrentPorog.Length; i++)
				SendRegComand(new RegCommand(RegCommandType.Porog, i, (decimal)CurrentPorog[i - 1]), this);

			SendCommandToV6("set_cycle; cycle=" + config.DataReceiveInterval.ToString());

			if (config.LoadAddDriverAfterMain)
				PerformComand(new RegCommand("LoadPrm " + config.V3AddDriver), null);

			if (config.VulcanCommandAfterDriverLoad != null && config.VulcanCommandAfterDriverLoad.Trim().Length > 0)
				PerformComand(new RegCommand(config.VulcanCommandAfterDriverLoad), null);

			//Init BUSP
			if (config.V6BUSPEnabled)
			{
				SendCommandToV6("busp_init");
				SendCommandToV6($"busp_akv_set_mode; mode={config.BUSPMode}");
				SendCommandToV6($"busp_akv_set_si1_delay; delay={config.V6BUSP_SI1}");
				SendCommandToV6($"busp_akv_set_si2_delay; delay={config.V6BUSP_SI2}");
			}
		}

		/// <summary>
		/// A stored 64-bit relay word takes priority; otherwise the legacy 32-bit relay value is
		/// converted with V6Utils.ConvertRele.
		/// </summary>
		private long GetRele64FromConfig()
		{
			if (CurrentConfig.V6Rele != null)
				return (long) CurrentConfig.V6Rele;
			else
				return V6Utils.ConvertRele(CurrentConfig.Rele);
		}

		/// <summary>
		/// Used by ping and by the TCP connection; the telnet login and the FTP upload read
		/// Reg3Config.Instance.V6TcpAdress directly, so overriding this changes only the first two.
		/// </summary>
		protected virtual string IPAdress => Reg3Config.Instance.V6TcpAdress;

		#endregion



		#region Работа с TELNET

		/// <summary>
		/// Подключение по TCP
		/// </summary>
		protected void ConnectTcp()
		{
			// Any previous client is closed first, so only one TCP channel is held.
			if (TcpClient != null)
				TcpClient.Close();

			TcpClient = new TcpClient(IPAdress, TcpPort);
			// Reads on the stream time out after 5 seconds; Exchange skips a message read that
			// throws TimeoutException and carries on.
			TcpClient.GetStream().ReadTimeout = 5000;
		}
		
		/// <summary>
		/// Loads the bit file named after the driver in the current config.
		/// </summary>
		void LoadRunBitDrv()
		{
			LoadRunBitDrv(CurrentConfig.V3DriverB);
		}

		/// <summary>
		/// Uploads the bit file to the device as drv.bin and copies it into /dev/xdevcfg through
		/// the terminal. The local file name is the driver's name with .bit6, for example
		/// "drvA.prm" becomes "drvA.bit6", unless the config names a bit file explicitly.
		/// </summary>
		void LoadRunBitDrv(string drvFile)
		{
			reporter.Stop("LoadBit");

			string DrvBitD = Path.GetFileNameWithoutExtension(drvFile) + ".bit6";
			if(CurrentConfig.V6BitFile != null && CurrentConfig.V6BitFile.Trim().Length != 0)
			{
				DrvBitD = CurrentConfig.V6BitFile;
			}

			var i_f = Path.Combine(RegPaths.Drv6Path, DrvBitD);
			// The file must exist in the V6 driver folder; otherwise loading stops before anything
			// is sent.
			if(!File.Exists(i_f))
			{
				throw new Exception("Не найден файл bit " + DrvBitD);
			}

			string DrvBitDest = ElfDevPath + "drv.bin";
			// Each failed upload is retried; the error from the third attempt is rethrown, and a
			// success leaves the loop at once.
			for (int i = 0; i < 3; i++) //3 попытки на загрузку для эвропроекта (при длине пакета 5 мкс, проходить с 1-3 попытки)
			{
				try
				{
					LoadFileViaFtp(i_f, ElfDevPath + "drv.bin");
				}
				catch (Exception ee)
				{
					if (i == 2)
						throw ee;
					continue;
				}
				break;
			}

			string command = "cat " + DrvBitDest + " > " + "/dev/xdevcfg";
			reporter.Stop("RunBit");
			RunTerminalComand(command);
			// Stores the full local path; ReloadDriver(string) compares against it, and the gain
			// and threshold state is saved under it.
			CurrentDriverB = i_f;
		}

		/// <summary>
		/// Removes the old copy of the configured ELF program under /bin/ on the device, then
		/// uploads the local file of the same name from the V6 driver folder.
		/// </summary>
		void LoadElf()
		{
			string elf_new_dev = ElfDevPath + Reg3Config.Instance.V6ElfFile;

			//Удаляем старый файл
			RunTerminalComand("rm " + ShellQuote(elf_new_dev));

			// A blank ELF name in the general settings stops the load with an error.
			if (Reg3Config.Instance.V6ElfFile == null || Reg3Config.Instance.V6ElfFile.Trim().Length == 0)
			{
				throw new Exception("Не указан файл ELF в общих параметрах программы");
			}

			var elfFile =  Path.Combine(RegPaths.Drv6Path, Reg3Config.Instance.V6ElfFile);

			LoadFileViaFtp(elfFile, elf_new_dev);			
		}

		/// <summary>
		/// Wraps the argument in single quotes for the device shell, turning each embedded quote
		/// into '\'' (close, escaped quote, reopen); for example a'b becomes 'a'\''b', and null
		/// becomes ''.
		/// </summary>
		static string ShellQuote(string arg)
		{
			return "'" + (arg ?? "").Replace("'", "'\\''") + "'";
		}

		/// <summary>
		/// Writes the command only while telnet is connected, then returns whatever the session
		/// reads next and also echoes it to the console.
		/// </summary>
		string RunTerminalComand(string cmd)
		{
			if (WineTest)
				return "";

			if(TelnetConnetion != null && TelnetConnetion.IsConnected)
			{
				TelnetConnetion.WriteLine(cmd);
			}

            string s = TelnetConnetion.Read();
            Console.WriteLine(s);
			return s;
		}

		/// <summary>
		/// Makes the uploaded program executable and starts it in the background with nohup; any
		/// failure is rethrown with a prefix saying the ELF could not be started.
		/// </summary>
		void RunElf()
		{
			try
			{
				string program_elf_dev = ElfDevPath + Reg3Config.Instance.V6ElfFile;
				string command = "chmod 777 " + ShellQuote(program_elf_dev);
				RunTerminalComand(command);

				command = "nohup " + ShellQuote(program_elf_dev) + " &";
				RunTerminalComand(command);
				AddOutput(program_elf_dev, Color.Blue);
			}
			catch (Exception ee)
			{
				throw new Exception("Не удалось запустить ELF:\r\n" + ee.Message);
			}	
		}

		/// <summary>
		/// Replaces any previous session with a fresh login on the standard telnet port 23 at the
		/// configured address.
		/// </summary>
		void ConnectTerminal()
		{
            if (WineTest)
                return;

			if (TelnetConnetion != null)
				TelnetConnetion.Dispose();

			TelnetConnetion = new MinimalisticTelnet.TelnetConnection(Reg3Config.Instance.V6TcpAdress, 23);
			TelnetConnetion.Login("root", "root", 200);
		}

		void CloseTerminal()
		{
			if (TelnetConnetion != null)
				TelnetConnetion.Dispose();
		}

		/// <summary>
		/// Sends killall for the name of every .elf file in the local V6 driver folder, so any
		/// program uploaded from there is stopped, not only the configured one.
		/// </summary>
		void KillAllElf()
		{
			string[] s = Directory.GetFiles(RegPaths.Drv6Path, "*.elf").Select(f => Path.GetFileName(f)).ToArray();

			foreach (string ff in s)
			{
				string command = "killall " + ShellQuote(ff);
				RunTerminalComand(command);
			}
		}

		private void AddOutput(string str, Color col)
		{
		}

		/// <summary>
		/// Загружает файл в vulkan
		/// </summary>
		/// <param name="prg"></param>
		void LoadPrg(string prg)
		{
			// Reads the file from the general driver folder, not the V6 one, and sends it in one
			// load_prg message whose size parameter is the byte count.
			string path = Path.Combine(RegPaths.DrvPath, prg);

			if (File.Exists(path))
			{
				var data = File.ReadAllBytes(path);

				var msg = new V6TcpMessage("load_prg; size = " + data.Length.ToString());
				msg.ByteData = data;
				SendMessageToV6(msg);
				return;
			}

			// A missing file only produces a text message; no exception is raised.
			OnTextMessage("Не найден файл " + prg);
		}
		#endregion

		#region Работа с TCP

        /// <summary>
        /// Sends cmd and waits up to 5 seconds, in 100 ms steps, for a received message named cmd +
        /// "_ok". A timeout is shown as an error message and not rethrown.
        /// </summary>
        private async Task SendV6CmdWaitAns(string cmd)
        {
            var ans = cmd + "_ok";
            bool pr = Progress.Show("Отключение режима осциллографа", true, false);
            try
            {
                bool ansReceived = false;
                BGWoker.ProgressChanged += (sender, e) =>
                {
                    // Percentage 0 marks messages received from the device; sent messages are
                    // reported with 1.
                    if (e.ProgressPercentage == 0)
                    {
                        var msg = (e.UserState as V6TcpMessage);
                        if (msg?.CmdName == ans)
                            ansReceived = true;
                    }
                };

                SendCommandToV6(cmd);

                var d = DateTime.Now;
                while(!ansReceived)
                {
                    RegistratorUIHelper.DoEvents();
                    await Task.Delay(100);
                    if ((DateTime.Now - d).TotalSeconds > 5)
                        throw new Exception("Нет ответа на команду отключения осциллографа");
                }                
            }
            catch (Exception ee)
            {
                OnTextMessage(ee.Message, NotifyIconType.Error);
            }
            finally
            {
                if(pr)
                 Progress.Close();
            }
        }


        /// <summary>
        /// Reply slot for SendRS485CmdWaitAns; RegExchangeBGWProgressChanged stores any
        /// rs485_write_read_ok or _err message here.
        /// </summary>
        V6TcpMessage RS485Ans=null;
		/// <summary>
		/// Sends raw bytes as rs485_write_read and polls every 10 ms until an _ok reply arrives,
		/// returning its bytes. An _err reply or a timeout returns null.
		/// </summary>
		public byte[] SendRS485CmdWaitAns(byte[] cmd, TimeSpan timeout)
		{
			RS485Ans = null;
			SendMessageToV6(new V6TcpMessage("rs485_write_read") { ByteData=cmd });

			var st = DateTime.Now;
			while(DateTime.Now - st < timeout)
			{
				RegistratorUIHelper.DoEvents();
				Thread.Sleep(10);

				if (RS485Ans != null && RS485Ans.CmdName.EndsWith("_ok"))
					return RS485Ans.ByteData;
			}

            return null;
		}            

        /// <summary>
        /// Writes the message under the client lock and, unless reportEvent is false, reports it
        /// with percentage 1 for the event log. With no connection the message is dropped without
        /// notice.
        /// </summary>
        public void SendMessageToV6(V6TcpMessage msg, bool reportEvent = true)
		{
			if (TcpClient != null && TcpClient.Connected)
			{
				lock (TcpClient)
				{
					msg.Send(TcpClient.GetStream());
					if(reportEvent)
						BGWoker.ReportProgress(1, msg);
				}
			}
		}

        /// <summary>
        /// Same as SendMessageToV6 for a plain text command, except that it logs and returns false
        /// when there is no TCP connection.
        /// </summary>
        public bool SendCommandToV6(string cmd)
        {
            if (TcpClient != null && TcpClient.Connected)
            {
                lock (TcpClient)
                {
                    V6TcpMessage msg = new V6TcpMessage(cmd);
					msg.Send(TcpClient.GetStream());

                    BGWoker.ReportProgress(1, msg);
                    return true;
                }
            }

            AddLogText("Невозможно отправить команду " + cmd + ". Нет подключения по TCP");
            return false;
        }

        /// <summary>
        /// Refreshes the optional Talrezo, AC and Kairos readings from a data_a message. Each group
        /// is cleared first and set only when all its parameters are present, so a partial group
        /// reads as null.
        /// </summary>
        private void ExtractTalrezoUI(V6TcpMessage msg)
        {
            if (msg.CmdName != "data_a")
                return;

            double u=0, i=0, k_u=0, k_i=0, a_u=0, a_i=0;
            int k_f=0;
            CurrentTalrezoI = CurrentTalrezoU = null;
            if(msg.TryGetDoubleParam("jason_u", ref u))
                if(msg.TryGetDoubleParam("jason_i", ref i))
                {
                    CurrentTalrezoU = u;
                    CurrentTalrezoI = i;
                }

            CurrentAcI = CurrentAcU = null;
            if(msg.TryGetDoubleParam("acu", ref a_u))
                if(msg.TryGetDoubleParam("aci", ref a_i))
                {
                    CurrentAcU = a_u;
                    CurrentAcI = a_i;
                }


            CurrentKairosI = CurrentKairosU = CurrentKairosF = null;
            if (msg.TryGetDoubleParam("kairos_u", ref k_u))
                if(msg.TryGetDoubleParam("kairos_i", ref k_i))
                    if (msg.TryGetIntParam("kairos_f", ref k_f))
                {
                    CurrentKairosU = k_u;
                    CurrentKairosI = k_i;
                    CurrentKairosF = k_f;
                }
            
        }

        /// <summary>
        /// Turns true once SetTalrezoChannels has written channel values; nothing shown here sets
        /// it back to false.
        /// </summary>
        public bool Has50HzPower { get; private set; }

		/// <summary>
		/// Writes talrezo_u and talrezo_i into ch when a Talrezo pair or a Kairos pair is
		/// available.
		/// </summary>
		public void SetTalrezoChannels(Dictionary<string, double> ch)
        {
            if (CurrentTalrezoU != null && CurrentTalrezoI != null)
            {
                ch["talrezo_u"] = (double)CurrentTalrezoU;
                ch["talrezo_i"] = (double)CurrentTalrezoI;
                Has50HzPower = true;
            }

            // When both sources are present, the Kairos values overwrite the Talrezo channels.
            if (CurrentKairosU != null && CurrentKairosI != null)
            {
                ch["talrezo_u"] = (double)CurrentKairosU;
                ch["talrezo_i"] = (double)CurrentKairosI;
                Has50HzPower = true;
            }
        }

		public double? CurrentTalrezoU { get; private set; }

		public double? CurrentTalrezoI { get; private set; }

		public double? CurrentAcU { get; private set; }

		public double? CurrentAcI { get; private set; }

		public double? CurrentKairosU { get; private set; }

		public double? CurrentKairosI { get; private set; }

		public int? CurrentKairosF { get; private set; }

		public string AcBoardVersionStr { get; private set; }

		/// <summary>
		/// True once an ac_board_exists_yes reply with a version has been received.
		/// </summary>
		public bool AcBoardExists => AcBoardVersionStr != null;

		#endregion

		#region Работа с потоком обмена

		/// <summary>
		/// Handles messages reported by the exchange loop and by the send methods: oscilloscope
		/// data goes to the UI, a RestartToken starts RestartConnection, and V6 messages are routed
		/// by percentage.
		/// </summary>
		protected override void RegExchangeBGWProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			base.RegExchangeBGWProgressChanged(sender, e);
            if (e.UserState is V6OscData)
            {
				RegistratorUIHelper.SetOSCData(((V6OscData)e.UserState).Data);
			}

			if (e.UserState is RestartToken)
			{
				var t = e.UserState as RestartToken;
				RestartConnection(t.Exception.ToString(), t.TryTcp);
			}

			if (e.UserState is V6TcpMessage)
			{
				var resp = e.UserState as V6TcpMessage;

				// RS485 replies are captured whatever the percentage, so SendRS485CmdWaitAns sees
				// them.
				if (resp.CmdName == "rs485_write_read_ok" || resp.CmdName == "rs485_write_read_err")
					RS485Ans = resp;

				// Received messages update the readings, raise V6MessageReceived, and are logged
				// unless they are data messages.
				if (e.ProgressPercentage == 0)
				{
                    ExtractTalrezoUI(resp);
                    V6MessageReceived?.Invoke(this, new V6MessageEventArgs(resp));					

                    if(!resp.DataMessage)
						AddEvent("Сообщение от V6:\r\n" + resp.CmdName);
				}

				// Sent non-data messages are logged with their byte payload in hex when it has 1
				// to 63 bytes; for example bytes 1 and 171 add "0x01 0xAB ".
				if (e.ProgressPercentage == 1)
                {
					if(!resp.DataMessage)
					{
                        var m = resp.Text;
                        if(resp.ByteData!=null && resp.ByteData.Length>0 && resp.ByteData.Length<64)
                        {
                            m += "\r\nByteData: ";
                            for (int i = 0; i < resp.ByteData.Length; i++)
                                m += "0x" + resp.ByteData[i].ToString("X2") + " ";
                        }

                        AddEvent("Команда в V6:\r\n" + m);
                    }                   
                }
            }
		}

		/// <summary>
		/// Raised from inside Exchange for each new message, before the data is processed there;
		/// V6MessageReceived is raised later from the progress handler.
		/// </summary>
		public event EventHandler<V6MessageEventArgs> V6MessageReceivedExchangeThread;
        public event EventHandler<V6MessageEventArgs> V6MessageReceived;

        /// <summary>
        /// Relay word last read back from data_a or data_b messages; SwitchPowerSupplyMode toggles
        /// from this value.
        /// </summary>
        public long LastGetRele64 { get; set; }

		public override string CurrentGetReleStr
		{
			get
			{
				// Shows the 32-bit relay state as 8 hex digits and the 64-bit one as 16, on
				// separate lines.
				return LastGetRele.ToString("X8") + "\r\n" + LastGetRele64.ToString("X16");
			}
		}
		protected override void CalcSpeed(RegData d)
		{
		}

		/// <summary>
		/// Supply board version as parsed from ModuleC_ver; GetPowerBoardVersion prints it.
		/// </summary>
		protected int PowerSuplyTypeCode { get; set; }

		/// <summary>
		/// Four calibration values cal1..cal4 from the device info; MaxVoltage and MaxI use the
		/// second one for V8 boards.
		/// </summary>
		protected short[] Cal_Val = new short[4];

		protected VulkanPowerSuplyType PowerSuplyType = VulkanPowerSuplyType.V8; //По умолчанию считаем, что у нас будет V8 				

		public string ElfVersion { get; set; }

		/// <summary>
		/// Keeps the version parameter of get_elf_version_ok; without it the previous value stays.
		/// </summary>
		void ProcElfVersion(V6TcpMessage msg)
		{
			if (msg.Params.ContainsKey("version"))
				ElfVersion = msg.Params["version"];
		}

		/// <summary>
		/// Keeps all parameters of the device info reply and derives the supply type and
		/// calibration from them.
		/// </summary>
		void ProcVulcanInfo(V6TcpMessage msg)
		{			
			RegInfo = msg.Params;
			if (RegInfo.ContainsKey("ModuleC_ver"))
			{				
				int power_suply_type_code;
				//устанорвка типа вулкана по версии платы питания
				if (int.TryParse(RegInfo["ModuleC_ver"], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out power_suply_type_code))
				{
					if (power_suply_type_code >= 0x60)
						PowerSuplyType = VulkanPowerSuplyType.V6;
					if (power_suply_type_code >= 0x70)
						PowerSuplyType = VulkanPowerSuplyType.V7;
					if (power_suply_type_code >= 0x80)
						PowerSuplyType = VulkanPowerSuplyType.V8;

					PowerSuplyTypeCode = power_suply_type_code;
				}

				//Устанавливаем значения с платы  питания - по ней определяется разрешение																
				for (int i = 0; i < 4; i++)
				{
					short v;
					// Missing or non-numeric cal entries keep their previous values.
					if (RegInfo.ContainsKey($"cal{i + 1}") && short.TryParse(RegInfo[$"cal{i + 1}"], out v))
					{
						Cal_Val[i] = v;
					}
				}
			}
		}

		/// <summary>
		/// Reads replies straight from the socket for up to 22 rounds of 100 ms each, stopping at
		/// an ac_board_exists_yes carrying a version or at ac_board_exists_no. Any other message
		/// read here is discarded.
		/// </summary>
		private async Task WaitAcBoardExistsAns()
		{
			int cnt = 0;
			do
			{
				while (TcpClient.Connected && TcpClient.GetStream().DataAvailable)
				{
					lock (TcpClient)
					{
						var msg = new V6TcpMessage(TcpClient.GetStream());
						if (msg.CmdName == "ac_board_exists_yes" && msg.Params.ContainsKey("version"))
						{
							AcBoardVersionStr = msg.Params["version"];
							// Without either answer the method simply returns, and AcBoardExists
							// stays false.
							return;
						}
						else if (msg.CmdName == "ac_board_exists_no")
							return;
					}
				}
				await Task.Delay(100);
			}
			while (cnt++ <= 20);
		}

		/// <summary>
		/// Exchange loop: every 100 ms, unless suspended, it requests frames after
		/// LastFrameNumReceived, reads every message available, and processes each one. Errors lead
		/// to a restart request or to a rethrow.
		/// </summary>
		public override void Exchange(object param)
		{
			// These values live outside the loop, so a message that lacks a parameter keeps the
			// value from the previous message.
			ushort[] BufferB = new ushort[1024];
			int rele = 0;
			long rele64 = 0;
			int depth = 0;
			int counter = 0;
			int speed = 0; //Состоит из двух 16-битных слов, но может быть и больше - нужно учитывать только два, которые ща скоростью П.А.
			double u = 0, i = 0;
			bool HasNewData = false; //Небольшое изобретения - пришедшая порция данных может сожержать только A или только B. Для удобства обработки, данные по A получают статус hasNew = false, если предыдущя порция была A, новая - A.

			while (true)
			{
				Thread.Sleep(100);

				if(SuspendExchange)
					continue;

				if (CancellationPending)
				{
                    SetCancelationStatus();
                    return;
                }

				try
				{					
					if (!TcpClient.Connected)
						throw new Exception("No TCP connection");

                    // Sends the last frame number, so the device needs to send only frames after
                    // it.
                    var commandString = "get_data; last_frame_num=" + LastFrameNumReceived;

                    SendCommandToV6(commandString);
					//Вычитываем сообщения
					while (TcpClient.Connected && TcpClient.GetStream().DataAvailable)
					{
						var netStream = TcpClient.GetStream();

                        V6TcpMessage msg = null;
						try
						{
							lock (TcpClient)
							{
								msg = new V6TcpMessage(netStream);								
							}
						}
						catch (TimeoutException)
						{							
							continue;
						}
						
                        if (msg.CorruptHeaderReceived)
                        {
                            OnTextMessage("Сбой при передаче кадра данных V6");
                        }

                        if (msg.CmdName == "get_vulkan_info_ok")
							ProcVulcanInfo(msg);

						if (msg.CmdName == "get_elf_version_ok")
							ProcElfVersion(msg);

						// A busy answer to a relay change is handled by resending the last relay
						// word.
						if(msg.CmdName=="set_rele64_busy")
						{
							//Команда переключения реле была небезуспешна, подаем запрос на установку реле на устройство
							SendCommandToV6($"set_rele64; rele={LastSetRele}");
						}

						//Пришли настоящие данные из поды

						int pack_num = 0;
						// A frame number at or below the last one is skipped entirely, before it
						// is reported and before RestartCount is reset.
						if (msg.TryGetIntParam("data_packet_count", ref pack_num))
						{
							if (pack_num <= LastFrameNumReceived)
								continue;

							LastFrameNumReceived = pack_num;
						}

						// Every new message is reported with percentage 0, which makes
						// RegExchangeBGWProgressChanged handle it as received.
						BGWoker.ReportProgress(0, msg);

						V6MessageReceivedExchangeThread?.Invoke(this, new V6MessageEventArgs(msg));

						if (msg.CmdName == "data_osc")
                        {							
							BGWoker.ReportProgress(0, new V6OscData(msg.Data));
						}

						if (msg.CmdName == "data_b" ||
							msg.CmdName == "data_a" )
						{
							#region Выгружаем параметры из ответа
							msg.TryGetDoubleParam("u", ref u);
							msg.TryGetDoubleParam("i", ref i);

							msg.TryGetIntParam("rele", ref rele);
							msg.TryGetInt64Param("rele64", ref rele64);

							msg.TryGetIntParam("counter", ref counter);
							msg.TryGetIntParam("depth", ref depth);

                            int nab = 0;
                            MMark mm = new MMark();
                            if (msg.Params.ContainsKey("speed"))
								int.TryParse(msg.Params["speed"], out speed);

                            if(msg.Params.ContainsKey("nabeg"))
								int.TryParse(msg.Params["nabeg"], out nab);

							if (msg.Params.ContainsKey("win") && msg.Params["win"] == "1")
								mm.Window = true;

							if (msg.Params.ContainsKey("win_err") && msg.Params["win_err"] == "1")
								mm.Error = true;

							if (msg.Params.ContainsKey("mm") && msg.Params["mm"] == "1")
								mm.MMPresent = true;


							LastGetRele = rele;
							LastGetRele64 = rele64;
							#endregion

							// A data_b message only stores its samples; they are combined with the
							// next data_a. HasNewData tells whether a new B part arrived since the
							// previous A.
							if (msg.CmdName == "data_b" && msg.Data.Length > 0)
							{
								HasNewData = true;
								BufferB = msg.Data;
							}

							if (msg.CmdName == "data_a" && msg.Data.Length > 0)
							{
								// Combines the A samples with the most recent B buffer, which may
								// come from an earlier cycle when no new data_b arrived.
								RegData d = new RegData(msg.Data, BufferB, (short)u, (short)i, rele)
																{
																	HasNewData = HasNewData,
																	U = (short)u,
																	I = (short)i,
																	Counter = counter,
																	DepthCM = depth,
																	TrueDepth = depth
																};

								HasNewData = false;
								d.Time = DateTime.Now;
								d.Nabeg = nab;
								d.Mark = mm;
								
								d.Speed = speed;

								if (d.Counter != CurrentCouner)
									ChangeCounter(d.Counter);
								SendData(d);
							}
						}

						// Any message read and not skipped as a duplicate clears the restart
						// count.
						RestartCount = 0;
					}
				}
				catch (Exception er)
				{
					AddLogText("Исключение в потоке обмена " + er.Message);					
					// During cancellation or Close, errors end the loop instead of causing a
					// restart.
					if (CancellationPending || Closing)
					{
						OnTextMessage("Отключение потока обновлений по запросу CancellationPending либо Closing\r\n" + er.Message);
						break;
					}


					// Once four restarts have run with no message read in between, or when
					// reconnecting is turned off, the error is rethrown out of the loop.
					if (!Reg3Config.Instance.V6DoReconnect || RestartCount > 3)
					{
						throw er;
					}

					if (!Restarting)
					{
						Restarting = true;
						AddLogText("Создание события для перезапуска, RestartCount = " + RestartCount.ToString());
						// Only the first restart in a series tries a plain TCP reconnect; later
						// ones reload the whole board.
						BGWoker.ReportProgress(0, new RestartToken(er) { TryTcp = RestartCount == 0});
						RegistratorUIHelper.DoEvents();
					}

					AddLogText("Пауза в потоке обмена");

					// Pauses about 3 seconds in 30 ms steps while checking for cancellation,
					// giving the restart time to run.
					for (int k = 0; k < 100; k++)
					{
						if (CancellationPending)
							return;

						Thread.Sleep(30);
					}


				}
			}
		}

		/// <summary>
		/// Wraps ConnectTcp and returns false instead of throwing.
		/// </summary>
		bool TryConnectTcp()
		{
			try
			{
				ConnectTcp();
				return true;
			}
			catch { }

			return false;
		}

		/// <summary>
		/// Handles a RestartToken with exchange reads suspended. When asked, it first tries a TCP
		/// reconnect; if that fails, or was not asked for, it redoes the telnet and program load
		/// sequence, reconnects TCP, and sends start and mode.
		/// </summary>
		protected virtual void RestartConnection(string errText= "", bool tryTcp = false)
		{
			Restarting = true;
			SuspendExchange = true;
			bool pr = Progress.Show("Перезапуск системы обмена", false, false);
			try
			{
				OnTextMessage("Перезапуск системы обмена\r\n" + errText, NotifyIconType.Warning);


				// A cancel at any checkpoint sets RestartCount to 100, so the next exchange error
				// is rethrown instead of restarting again.
				if (Progress.Canceling)
				{
					RestartCount = 100;
					return;
				}

				OnTextMessage("Попытка переподключения по TCP");
				if(tryTcp)
				{ 
					if (TryConnectTcp())
					{
						OnTextMessage("Переподключение по TCP успешно");
						Restarting = false;
						// Returning here still runs the finally block, so suspension is lifted and
						// RestartCount goes up as well.
						return;
					}
				}

				if (Progress.Canceling)
				{
					RestartCount = 100;
					return;
				}

				OnTextMessage("Подключение к терминалу");
				Progress.SetInfoText("Подключение к терминалу");
				ConnectTerminal();

				OnTextMessage("Остановка ELF");
				Progress.SetInfoText("Остановка ELF");
				KillAllElf();
				Thread.Sleep(100);

				OnTextMessage("Загрузка BIT");
				LoadRunBitDrv();

				OnTextMessage("Загрузка ELF");
				Progress.SetInfoText("Загрузка ELF");
				LoadElf();
				Thread.Sleep(100);

				OnTextMessage("Запуск ELF");
				Progress.SetInfoText("Запуск ELF");
				RunElf();
				Thread.Sleep(100);

				Progress.SetInfoText("Подключение по TCP");

				OnTextMessage("Подключение по TCP");

				if (Progress.Canceling)
				{
					RestartCount = 100;
					return;
				}
				ConnectTcp();

				if (Progress.Canceling)
				{
					RestartCount = 100;
					return;
				}
				SendCommandToV6("start");

				SetMode(CurrentConfig.V3Mode);

				// The new program instance counts frames from the start again.
				LastFrameNumReceived = 0;
			}
			catch (Exception ee)
			{
				OnTextMessage(ee.Message, NotifyIconType.Error);
			}
			finally
			{
				// Clears the flags on every path, so the exchange loop resumes and can request a
				// restart again.
				Restarting = false;
				SuspendExchange = false;

				CloseTerminal();

				if (Progress.Canceling)
				{
					RestartCount = 100;
				}

				if(pr)
					Progress.Close();

				RestartCount++;
			}
		}

		/// <summary>
		/// Shuts the device down: stop and clear, zero Kairos output when a frequency is known,
		/// zero voltage, current and relays, and zero an external PSU. It then waits 500 ms, closes
		/// the base, and drops the TCP client. Errors in the first two phases are ignored.
		/// </summary>
		public override async Task Close(object param)
		{
			try
			{
				// Set first, so exchange errors caused by the shutdown end the loop instead of
				// triggering a reconnect.
				Closing = true;

				SendCommandToV6("stop");
				SendCommandToV6("clear");
				if (CurrentKairosF.HasValue) {
                    SendCommandToV6($"set_uif; u={0}; i={0};f={CurrentKairosF.Value};");
                }

                await PerformComandAsync(new RegCommand(RegCommandType.UI, 0, 0));
				await PerformComandAsync(new RegCommand(RegCommandType.Rele, 0));
                if (PSUController != null && PSUController.Connected)
                    await PSUController.SetUI(0, 0);

                await Task.Delay(500);
            }
			catch{}

			try
			{
				await base.Close(param);
			}
			catch { }

			if (TcpClient != null)
				TcpClient.Close();

			_Connected = false;

		}

		private void LoadFileViaFtp(string src, string dst)
		{
			if (WineTest)
				return;

            // Builds the FTP URL from the configured address and the remote path, and uploads with
            // the proxy turned off.
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create("ftp://" + Reg3Config.Instance.V6TcpAdress + "/" + dst);
			request.Proxy = null;
			request.Method = WebRequestMethods.Ftp.UploadFile;
            request.Credentials = new NetworkCredential("root", "root");

			using (FileStream fsSource = File.OpenRead(src))
			{
				// Sends the length in advance, then streams the file in chunks of 1 MiB.
				request.ContentLength = fsSource.Length;
				Stream requestStream = request.GetRequestStream();
                int bufferSize = 1048576;
                byte[] buffer = new byte[bufferSize];
				Console.WriteLine("Загрузка файла " + Path.GetFileName(src) + " в " + dst);
                while (fsSource.Position < fsSource.Length)
				{
					int readLen = fsSource.Read(buffer, 0, bufferSize);

					if (readLen > 0)
                        requestStream.Write(buffer, 0, readLen);
				}
				requestStream.Close();
				// Getting the response completes the upload; an FTP error surfaces here as an
				// exception.
				FtpWebResponse response = (FtpWebResponse)request.GetResponse();
				Console.WriteLine("Загрузка завершена, статус: {0}", response.StatusDescription);
				response.Close();

			}
		}

		private static void OutputHandler(Object sendingProcess, DataReceivedEventArgs outLine)
		{
			Console.WriteLine(outLine.Data);
		}
		#endregion

		#region Интерфейс управления регистратором		

		public override bool UIEnabled
		{
			get
			{
				return true;
			}
		}

        #endregion

        #region Перезагрузка драйвера
        /// <summary>
        /// Reloads the bit file for CurrentDriverB with exchange suspended: stop and clear, kill
        /// and restart the ELF already on the device, reconnect TCP, and resend all parameters. The
        /// previous SuspendExchange value is restored afterwards.
        /// </summary>
        public override async Task ReloadDriver()
        {
            var save = SuspendExchange;
            bool pr = Progress.Show("Перезагрузка драйвера", false, false);
            try
            {
                ConnectTerminal();
                SuspendExchange = true;
                SendCommandToV6("stop");
                SendCommandToV6("clear");
                Thread.Sleep(1000);

                
                Progress.SetValue(1, 4);
                KillAllElf();
                Thread.Sleep(200);

                Progress.SetValue(2, 4);
                // CurrentDriverB is a full .bit6 path, and LoadRunBitDrv takes its name without
                // extension plus .bit6 again; for example "...\drvA.bit6" loads "drvA.bit6",
                // unless the config names another bit file.
                LoadRunBitDrv(CurrentDriverB);
                RunElf();

                ConnectTcp();
                Progress.SetValue(3, 4);
                Thread.Sleep(1000);

                //RestoreGainPorogsDrvState - ВАЖНО!!
                //После того как меняется прошивка ПЛИС
                //значение усиления и порогов обнуляются
                //Тут мы ихсохраняем
                Progress.SetValue(4, 3);
                if(UserDeviceSettings != null)
                {
                    UserDeviceSettings.RestoreGainPorogsDrvState(CurrentDriverB);
                    UserDeviceSettings.Gains.CopyTo(CurrentGain, 0);
                    UserDeviceSettings.Porogs.CopyTo(CurrentPorog, 0);
                }

				await InitV6params(CurrentConfig);

                SendCommandToV6("start");
                LastFrameNumReceived = 0;

                CloseTerminal();
            }
            finally
            {
                if(pr)
                    Progress.Close();
                SuspendExchange = save;
            }
        }

        /// <summary>
        /// Reloads only when the .bit6 path derived from b_drv differs from the current one,
        /// ignoring case.
        /// </summary>
        public override async Task ReloadDriver(string b_drv)
        {
            var d_new = Path.GetFileNameWithoutExtension(b_drv) + ".bit6";
            d_new = Path.Combine(RegPaths.Drv6Path, d_new);

            if(d_new.ToLower() != CurrentDriverB.ToLower())
            {
                CurrentDriverB = d_new;
                await ReloadDriver();
            }
        }
		#endregion

		#region Работа с регистратором 
		/// <summary>
		/// Reports the depth imitation mode as its integer value.
		/// </summary>
		public override int GetDepthMode()
		{
			return (int)ImmMode;
		}

		public override int GetReverse()
		{
			return (DepthReverse == true) ? 1 : 0;
		}

		public override void SetParam(ushort param)
		{
			SendCommandToV6("set_param; prm=" + param.ToString());
		}

		/// <summary>
		/// Attaches buf as a byte payload only when it is non-empty.
		/// </summary>
		public override void Send_CommandB(byte req, short val, short ind, byte[] buf)
		{
			var msg = new V6TcpMessage("send_command_b; req=" + req.ToString() + "; val=" + val.ToString() + "; index=" + ind.ToString());
			if(buf.Length>0)
				msg.ByteData = buf;
			SendMessageToV6(msg);
		}

		public override void SetPorog(int n, float val)
		{
		}

		protected override void CaptureMark()
		{
			SendCommandToV6("mm_capture;");
		}

		/// <summary>
		/// Flags are sent as 1 or 0.
		/// </summary>
		public override void SetDepth(int depth, bool now, bool saveMMState)
		{
			SendCommandToV6("set_depth; depth=" + depth.ToString() + "; now=" + ((now == true) ? "1" : "0") + "; mm_state=" + ((saveMMState == true) ? "1" : "0"));
		}

		/// <summary>
		/// Always reports success; whether the device accepted the mode is not checked.
		/// </summary>
		public override bool SetOscMode(int ch, int mks)
		{
			SendCommandToV6("set_osc_mode; ch=" + ch.ToString() + "; mks=" + mks.ToString());
			return true;
		}

		public void SetDepthParams()
		{
			string startRevtXt = DepthReverse ? "1" : "0";
			// With SkIn1M in steps per metre this gives centimetres per step; for example 400
			// steps/m gives 0.25. The decimal is written in the invariant culture's format.
			decimal cm_in_sk = 100 / SkIn1M;

			// The marker window of 50 and mode 0 are fixed; reverse is sent as 1 or 0.
			SendCommandToV6("set_depth_params; cm_in_sk = " + cm_in_sk.ToString(CultureInfo.InvariantCulture) + "; mm_win = 50; cm_between_mm = " + CmBetweenMM.ToString() + "; reverse = " + startRevtXt + "; mode = 0");
		}

		/// <summary>
		/// Compares two 32-bit relay states, keeping only the changed bits under 0x1A and mapping
		/// them to a 3-bit code: bit 4 to 1, bit 3 to 2, bit 1 to 4. Bit 30 is set, so the check on
		/// it then holds and the low three bits are returned. For example rele 0x10 with last 0
		/// gives 1.
		/// </summary>
		int GetReleAction(int rele, int last_rele)
		{
			last_rele ^= rele;
			last_rele &= 0x1A;

			int cmd=0;

			if (last_rele > 0)
			{
				if ((last_rele & 0x10) > 0)
					cmd |= 1;

				if ((last_rele & 8) > 0)
					cmd |= 2;

				if ((last_rele & 2) > 0)
					cmd |= 4;

				int i_do = 0x40000000 | cmd;
				if(((i_do >> 30) & 1) == 1)
				{
					i_do &= 7;
				}

				return i_do;
			}
			return 0;
		}

		/// <summary>
		/// Tests bit 17 of a 64-bit relay word.
		/// </summary>
		bool GetAktorReleBit(long rele)
		{
			return (rele >> 17 & 1) == 1;
		}

		/// <summary>
		/// With manual Aktor mode on, any change of bit 17 against the last relay word sent adds a
		/// warning to the command parameter's messages, or shows it when no parameter is given.
		/// </summary>
		void ShowAktorWarning(long newRele, PerformComandParameter prm)
		{
			//Лишь бит17 - реверс для Актора
			if (Reg3Config.Instance.V6AktorManual && GetAktorReleBit(newRele) != GetAktorReleBit(LastSetRele))
			{
				var msg = ComLoc.TurnOffAktor;
				if (prm != null)
					prm.Messages.Add(msg);

				else
					ShowMessage(msg);
			}
		}

		#endregion

		/// <summary>
		/// The device's depth parameters depend on steps per metre, so they are resent after every
		/// change.
		/// </summary>
		public override void SetSkIn1M(decimal sk, bool saveDepth)
		{
			base.SetSkIn1M(sk, saveDepth);
			SetDepthParams();
		}

		#region Команды пользователя

		/// <summary>
		/// Набор команд в меню 
		/// </summary>
		/// <returns></returns>
		public override PriborCommandCollecton GetCommandsCollection()
		{
            // Offers only the config commands marked visible always or for V6.
            var cc = CurrentConfig.VulcanCommands
                .Where(c => c.Visibility == PriborCommandVisibility.Always || c.Visibility == PriborCommandVisibility.V6Only).ToArray();

			PriborCommandCollecton mm = new PriborCommandCollecton();
			mm.AddRange(cc);

			return mm;
		}
		#endregion

        #region Основная функция ввода и вывода
        /// <summary>
        /// Runs one user command. The parameter is read as decimal[] for numeric commands or as
        /// string or bytes for raw ones; unknown types go to the base class. Any exception is
        /// reported as an error message instead of propagating.
        /// </summary>
        public override void PerformComand(RegCommand command, object param)
        {
			try
            {
				var dker = command.Param as decimal[];
                switch (command.CommandType)
                {
					case RegCommandType.V6Cmd:
						{
							var v6_str = command.Param as string;
							if (v6_str != null)
							{
								SendCommandToV6(v6_str);
								OnTextMessage("Команда v6: " + v6_str);
							}
							break;
						}

					case RegCommandType.V6CmdRs485:
						{
							var v6_msg = command.Param as byte[];
							if (v6_msg != null)
							{
								var msg = new V6TcpMessage("rs485_send");
								msg.ByteData = v6_msg;
								SendMessageToV6(msg);
								OnTextMessage("Команда v6: " + msg);
							}
							break;
						}

					case RegCommandType.LoadPrm:
						{
							var drv = command.Param as string;
							OnTextMessage("Загрузка файла: " + drv);
							LoadPrg(drv);
							break;
						}

					// Applies the chosen cable permutation to the relay word from the config,
					// stores the mode in the user settings, and sends the result through the
					// Rele64 case.
					case RegCommandType.V6CableMode:
						{
							if (dker.Length > 0)
							{
								var mode = (int)dker[0];
								var cur = GetRele64FromConfig();
								
								long res = V6Utils.GetRelePermutation(cur, mode);

								UserDeviceSettings.V6CableMode.FromInt(mode);
								OnTextMessage($"{"Rele permutation".Loc("Перекоммутация жил кабеля")}: {UserDeviceSettings.V6CableMode}");

								PerformComand(new RegCommand(RegCommandType.Rele64, res), param);
							}						
							break;
						}

					case RegCommandType.Rele64:
						{											
							// LastSetRele is updated after the send, so the Aktor check compares
							// the new word with the previous one.
							long rele64 = (long)dker[0];

							ShowAktorWarning(rele64, param as PerformComandParameter);

							SendCommandToV6($"set_rele64; rele={rele64}");
							LastSetRele = rele64;

							OnTextMessage("Rele set".Loc("Реле установлено") + ": " + rele64.ToString("X16"));
							break;
						}

					case RegCommandType.Rele64_no_check:
						{
							long rele64 = (long)dker[0];
							SendCommandToV6($"set_rele64_no_check; rele={rele64}");

							LastSetRele = rele64;

							OnTextMessage("Rele set".Loc("Реле без проверки установлено") + ": " + rele64.ToString("X16"));
							break;
						}

					// Converts a legacy 32-bit relay value with V6Utils.ConvertRele and sends it
					// as a 64-bit word.
					case RegCommandType.Rele:
						{
							int r = (int)dker[0];
							long rele64 = V6Utils.ConvertRele(r);
							//Проверка сообщения для актора
							ShowAktorWarning(rele64, param as PerformComandParameter);

							LastSetRele = rele64;

							//Если питраться от батареи и регистратор подключен по Астру - отключить электропитание
							if (Reg3Config.Instance.V3ACPowerOnBluetooth && BluetoothACPower.Connected && BluetoothACPower.CurU > 0)
								BluetoothACPower.TryTurnPowerOFF(true);

							SendCommandToV6($"set_rele64; rele={rele64}");
							OnTextMessage("Rele set".Loc("Реле установлено") + ": " + r.ToString("X8") + " -> " + rele64.ToString("X16"));
							break;
						}

					case RegCommandType.ReleUI:
						{
							// Runs only with exactly three values: relay, voltage and current.
							if (dker.Length == 3)
							{
								int r = (int)dker[0];
								long rele64 = V6Utils.ConvertRele(r);
								//Проверка сообщения для актора
								ShowAktorWarning(rele64, param as PerformComandParameter);

								LastSetRele = rele64;

								var u = (short)dker[1];
								var i = (short)dker[2];

								SendCommandToV6($"set_rele64; rele={rele64}; u0= {u}; i0 = {i}");
								LastUSet = u;
								LastISet = i;
								OnTextMessage("Rele set".Loc("Реле установлено") + ": " + r.ToString("X8") + "" + " -> " + rele64.ToString("X16") + " u0= " + u + " В; i0 = " + i + " мА");
							}
							break;
						}

					case RegCommandType.UI:
						{
							var u = (float)dker[0];
							var i = (float)dker[1];
							// Invariant formatting keeps a dot as the decimal separator; for
							// example 12.5 V is sent as u=12.5.
							SendCommandToV6(FormattableString.Invariant($"set_ui; u={u}; i = {i}"));
							if(CurrentConfig.PowerMode == ToolPowerMode.DC)
							{
								SendCommandToV6($" set_display_mode; mode = DC");
							}

							// Records whether the output was off before this command; the
							// follow-up command runs only on a change from 0 to a positive
							// voltage.
							var ch = LastUSet == 0;

                            LastUSet = (decimal)u;
                            LastISet = (decimal)i;

							// Only a positive voltage is remembered in the user settings, so
							// switching off keeps the last working values.
							if(UserDeviceSettings != null && u > 0)
							{
								UserDeviceSettings.VulkanI = (int)i;
								UserDeviceSettings.VulkanU = (int)u;
							}

							OnTextMessage("U I Set".Loc("Напряжение и ток установлены") + $" ({u} В,  {i} мА)");

							//Если на выход подача напряжения(U > 0) и команда после установки U I задана
							//выполняем команду
							if (u > 0 && CurrentConfig.VulcanCommandAfterSetUI.Trim().Length > 0 && ch)
							{								
								RegistratorUIHelper.DoEvents();
								Thread.Sleep(500);
								PerformComand(new RegCommand(CurrentConfig.VulcanCommandAfterSetUI), null);								
							}


							break;
						}

                    // Sets voltage and current only, without display mode, saved values or
                    // follow-up command.
                    case RegCommandType.UIN:
                        {
                            var u = (float)dker[0];
                            var i = (float)dker[1];
                            SendCommandToV6(FormattableString.Invariant($"set_ui; u={u}; i = {i}"));

                            OnTextMessage("U I Set".Loc("Напряжение и ток установлены") + $" ({u} В,  {i} мА)");

       
                            break;
                        }
                    case RegCommandType.UI_ACP:
						{
							var u = (ushort)dker[0];
							var i = (ushort)dker[1];
							break;
						}

					case RegCommandType.Porog:
						{
							var n = (int)dker[0];
							var v = dker[1];
							OnTextMessage(string.Format(ComLoc.PorogNSet + " ({1} В)", GetPorogName(n), v));

							// Thresholds are numbered from 1; a number outside the array throws
							// and is reported by the outer catch.
							CurrentPorog[n - 1] = (float)v;
							SendCommandToV6("set_porog; num=" + n + "; val = " + v.ToString(CultureInfo.InvariantCulture));

							if (UserDeviceSettings != null)
							{
								CurrentPorog.CopyTo(UserDeviceSettings.Porogs, 0);
								UserDeviceSettings.SaveGainPorogsDrvState(CurrentDriverB);
							}

							break;
						}

					case RegCommandType.Gain:
						{
							int n = (int)dker[0];
							var v = dker[1];
							OnTextMessage(string.Format(ComLoc.GainNSet + " ({1})", n, v));

							// Only gains 1 to 3 are stored locally, but the command is sent for
							// any number.
							if (n >= 1 && n <= 3)
							{
								CurrentGain[n - 1] = (float)v;
							}

							SendCommandToV6("set_gain; num=" + n.ToString() + "; val = " + v.ToString(CultureInfo.InvariantCulture));

							if (UserDeviceSettings != null)
							{
								CurrentGain.CopyTo(UserDeviceSettings.Gains, 0);
								UserDeviceSettings.SaveGainPorogsDrvState(CurrentDriverB);
							}

							break;
						}

					case RegCommandType.AcGain:
						{
							// The channel comes from the config's AC gain number, not from the
							// command.
							var n = CurrentConfig.V3AcGainNumber;
							var g = (float)dker[0];
							CurrentGain[n - 1] = g;
							SendCommandToV6("set_gain; num=" + n + "; val = " + g.ToString(CultureInfo.InvariantCulture));

							if (UserDeviceSettings != null)
							{
								CurrentGain.CopyTo(UserDeviceSettings.Gains, 0);
							}
							OnTextMessage(string.Format(ComLoc.GainNSet + " ({1})", n, g));
							break;
						}

					case RegCommandType.CurrentGainPorogInfo:
						{
							int s = (int)dker[0];
							// A value of 1 turns depth reversal on; any other value turns it off,
							// and the depth parameters are resent.
							DepthReverse = (s == 1);

							SetDepthParams();
							OnTextMessage(ComLoc.ReversSet + " (" + s.ToString() + ")");
							break;
						}

					case RegCommandType.ImmMode:
						{
							ImmMode = (ImmMode)(int)dker[0];

							// The configured speed is made positive, and negated for DepthMinus;
							// Off sends depth_imm_off instead.
							var ImDepthSpeed = Math.Abs(Reg3Config.Instance.ImDepthSpeed);
							if (ImmMode == ImmMode.DepthMinus)
								ImDepthSpeed = -ImDepthSpeed;

							string cmd = "depth_imm_on; speed = " + ImDepthSpeed.ToString(CultureInfo.InvariantCulture);

							if (ImmMode == ImmMode.Off)
								cmd = "depth_imm_off";

							SendCommandToV6(cmd);
							break;
						}

                    default:
                        base.PerformComand(command, param);
                        break;
                }
            }
			catch (Exception ex)
			{
				OnTextMessage($"Не удалось выполнить команду {command}: {ex.Message}", NotifyIconType.Error);
			}
        }

        #endregion

		/// <summary>
		/// Posted by Exchange to request RestartConnection, carrying the error and whether to try a
		/// plain TCP reconnect first.
		/// </summary>
		public class RestartToken
		{
			public RestartToken(Exception ex)
			{
				Exception = ex;
			}

			public Exception Exception { get; private set; }

			public bool TryTcp { get; set; }
		}
	}
}
