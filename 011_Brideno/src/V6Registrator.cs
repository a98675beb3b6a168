/*
 * Adapts the Vulcan registrator base class to the V6 device by overriding its members, several of
 * them with fixed answers. It reports zero for the current, voltage and minimal oscillogram
 * limits, zero for depth mode and reverse, and true for stop-on-oscillogram and for oscillogram
 * mode changes. An oscillogram request is not handled here but is routed through PerformComand as
 * the ReturnInState command. The symbols defined at the top affect only this file, because C#
 * preprocessor definitions are scoped to the file they appear in.
 */
#define FINAL_VERSION
#define KALIBROVKI_VER
using System;
using System.Net.Sockets;
using System.ComponentModel;
using MinimalisticTelnet;
using Renci.SshNet;
using Renci.SshNet.Common;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno
{
	/// <summary>Класс для работы с прибором Вулкан</summary>
	public class V6Registrator : VulcanRegistrator
	{
		private TcpClient connectSocket;
		private TelnetConnection connectTel;
		private OSCForm oscForm;
        
        //Строка подключения через дaйвер сокет
		private static string DriverString = "";
        
		/// <summary>
		/// Fixed at zero for this device, whatever the connection state.
		/// </summary>
		public override int MaxI
		{
			get { return 0; }
		}

		public override int MaxVoltage
		{
			get { return 0; }
		}

		/// <summary>
		/// Always true for this device.
		/// </summary>
		public override bool StopOnOSC
		{
			get { return true; }
		}

		public override int OSCMInMks
		{
			get { return 0; }
		}

		/// <summary>
		/// The param argument is ignored, and PerformComand receives ReturnInState with a null
		/// argument, so that dispatcher decides what an oscillogram request does.
		/// </summary>
		public override void OSC(object param)
		{
			PerformComand(RegCommand.ReturnInState, null);
		}

		/// <summary>
		/// Yields null rather than an empty collection, so callers must check the result before
		/// using it.
		/// </summary>
		public override LasInfoCollection GetRecordInfo()
		{
			return null;
		}

		#region команды для взаимодейсвия с драйвером

		private string driverPath;
		private SshCommand sshCommand;
		private int port;
		private bool VisiblePrinter;
		
		private void SetVulkanMode(VulkanMode mode)
		{
		}
		
		private void sshClient_ErrorOccurred(object sender, ExceptionEventArgs e)
		{
		}

		private void UpLoadDriver()
		{
		}

		public void InitV6(string driver)
		{
		}

		public static void M1(object o1, object o2, object o3)
		{
		}

		/// <summary>Открыть канал связи с прибором</summary>
		/// <param name="config">Кофигурация прибора</param>
		public override void Connect(PriborConfig config, object param)
		{
		}

		private void Log_calendar()
		{
		}

		private void GetSSH()
		{
		}

		private void ConnectCommon()
		{
		}

		private void ExecuteCalendar(IAsyncResult result)
		{
		}

		private void Notify(string text)
		{
		}

		private void updateDevice()
		{
		}

		private void StopExchange()
		{
		}

		#region переопределённые методы

		protected override void RegExchangeBGWProgressChanged(object sender, ProgressChangedEventArgs e)
		{
		}

		public override void Exchange(object param)
		{
		}

		private void setLasList()
		{
		}
		#endregion
		
		/// <summary>Закрыть канал связи с прибором</summary>
		public override void Close(object param)
		{
		}

		private void ShowError(string caption, string text)
		{
		}

		private void OscForm_Stop(string msg, Color color)
		{
		}

		private void appendText(string view, String assemblyLine)
		{
		}

		private void appendText(string view, string assemblyLine, string color)
		{
		}

		private void ReceiveOut(string data)
		{
		}

		private void RefreshScreen()
		{
		}

		private void runCommand(V6TcpMessage request)
		{
		}

		private void logPrintToFile(string data)
		{
		}
		#endregion

		#region реализация методов базового класса

		private static void medianFilterWorker(object objData, object objParam)
		{
		}

		public override void ReloadDriver()
		{
		}

		public override void ReloadDriver(string b_drv)
		{
		}

		/// <summary>
		/// Both depth mode and reverse are reported as zero for this device.
		/// </summary>
		public override int GetDepthMode()
		{
			return 0;
		}

		public override int GetReverse()
		{
			return 0;
		}

		public override void SetParam(UInt16 param)
		{
		}

		public override void Send_CommandB(byte req, short val, short ind, byte[] buf)
		{
		}

		public override void SetPorog(int n, float val)
		{
		}

		private void changeSpeed(int speed)
		{
		}

		public override void SetDepth(int depth, bool now, bool saveMMState)
		{
		}

		/// <summary>
		/// Reports success for any channel and duration, without reading either argument.
		/// </summary>
		public override bool SetOscMode(int ch, int mks)
		{
			return true;
		}

		public void SetDepthParams()
		{
		}

		public bool DepthReverse
		{
			// The getter yields true whatever value was last assigned.
			get
			{
				return true;
			}
			set
			{
			}
		}
        
		/// <summary>Расчитывает константный фактор в мм.</summary>
		private int GetConstFactor(int upDepth, int downDepth)
		{
			// Yields zero for any pair of upDepth and downDepth.
			return 0;
		}
		#endregion

		public override void PerformComand(RegCommand command, object param)
		{
		}
	}
}
