/*
 * Plugin that holds a TCP client for sending parameter records. Each time-based curve calculation
 * passes its record to SendParameters without the final flag. A completed calculation disposes the
 * client and sets it to null. Static helpers write a single byte to a network stream, or write
 * values as text to a stream writer.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace Brideno.Plugins
{
	public partial class TcpParamSend : BasePlugin
	{
		private TcpClient tcpClient;

		private string m_computerName;

		private DateTime m_processorInfoReadTime = DateTime.Now.AddHours(-1.0);

		private static Encoding bridenoEncoding = Encoding.GetEncoding(1251);

		private bool cisoMode;

		private DateTime lastCheckTime = DateTime.Now.AddSeconds(-30.0);

		private TcpClient Client
		{
			get
			{
				return tcpClient;
			}
			set
			{
				tcpClient = value;
			}
		}

		public string HostName
		{
			get;
			set;
		} = Environment.MachineName;


		public override void RegistratorConnected()
		{
		}

		public override void RegistratorDisconnected()
		{
		}

		public override void StartRegistring()
		{
			// This is re-evaluated on each StartRegistring. It is true only when command-line key
			// 235 is present and the named activation is not active.
			cisoMode = ReferenceData.CmdLineKeys.ContainsKey(235) && !SplashScreen.ActivationController.IsActivated("PZD_BRIDENO");
		}

		public override void CurvesCalculated(OneStepRecord data)
		{
			// The null-conditional call makes this harmless when no client exists yet. Setting the
			// property to null keeps a disposed client from being reused.
			Client?.Dispose();
			Client = null;
		}

		public override void CurvesCalcByTime(OneStepRecord data)
		{
			SendParameters(data, false);
		}

		private static void WriteByte(byte value, object stream, object unused)
		{
			((NetworkStream)stream).Write(new byte[1]
			{
				value
			}, 0, 1);
		}

		private static void WriteJoined(object writer, object value)
		{
			StreamWriter obj = (StreamWriter)writer;
			object[] array = new object[1]
			{
				value
			};
			string[] separators = new string[1]
			{
				"\t"
			};
			string text = string.Join(separators[0], array);
			obj.Write(text);
		}

		/// <summary>
		/// Formats with the current culture, so 3.14159 becomes a tab followed by "3.14", and the
		/// decimal separator may differ by locale.
		/// </summary>
		private static void WriteDouble(object writer, double value, object unused)
		{
			((StreamWriter)writer).Write("\t" + value.ToString("f2"));
		}

		private void CloseConnection()
		{
			Client?.Dispose();
			Client = null;
		}
	}
}
