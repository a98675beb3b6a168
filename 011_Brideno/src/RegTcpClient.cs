using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Net.Sockets;
using System.Threading;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;
using ICSharpCode.SharpZipLib.Zip;
using Brideno.Dialogs;

namespace Brideno
{
	public sealed class RegTcpClient
	{
		private EventHandler<TCPDataReceivedEventArgs> tcpDataReceived;

		private EventHandler<RegTcpClientComplitedEventArgs> regTcpClientComplited;

		private int datasPerSeconds;

		private TcpClient tcpClient;

		private NetworkStream stream;

		private string deviceName;

		private bool connected;

		private BackgroundWorker worker;

		private Queue dataQueue;

		private int port;

		private string dataSource;

		private BinaryFormatter formatter;

		private Timer timer;

		private bool watcher;

		private string name;

		public object Tag;

		private bool isPrivateFormat;

		private string[] clientList;

		public event EventHandler<TCPDataReceivedEventArgs> TCPDataReceived
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			add
			{
				EventHandler<TCPDataReceivedEventArgs> eventHandler = this.tcpDataReceived;
				EventHandler<TCPDataReceivedEventArgs> eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler<TCPDataReceivedEventArgs> value2 = (EventHandler<TCPDataReceivedEventArgs>)Delegate.Combine(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange<EventHandler<TCPDataReceivedEventArgs>>(ref this.tcpDataReceived, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			remove
			{
				EventHandler<TCPDataReceivedEventArgs> eventHandler = this.tcpDataReceived;
				EventHandler<TCPDataReceivedEventArgs> eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler<TCPDataReceivedEventArgs> value2 = (EventHandler<TCPDataReceivedEventArgs>)Delegate.Remove(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange<EventHandler<TCPDataReceivedEventArgs>>(ref this.tcpDataReceived, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
		}

		public event EventHandler<RegTcpClientComplitedEventArgs> RegTcpClientComplited
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			add
			{
				EventHandler<RegTcpClientComplitedEventArgs> eventHandler = this.regTcpClientComplited;
				EventHandler<RegTcpClientComplitedEventArgs> eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler<RegTcpClientComplitedEventArgs> value2 = (EventHandler<RegTcpClientComplitedEventArgs>)Delegate.Combine(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange<EventHandler<RegTcpClientComplitedEventArgs>>(ref this.regTcpClientComplited, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			remove
			{
				EventHandler<RegTcpClientComplitedEventArgs> eventHandler = this.regTcpClientComplited;
				EventHandler<RegTcpClientComplitedEventArgs> eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler<RegTcpClientComplitedEventArgs> value2 = (EventHandler<RegTcpClientComplitedEventArgs>)Delegate.Remove(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange<EventHandler<RegTcpClientComplitedEventArgs>>(ref this.regTcpClientComplited, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
		}

		public TcpClient TCPClient
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return null; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { }
		}

		public string DeviceName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return null; }
		}

		public string DataSource
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return null; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { }
		}

		public bool Connected
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return true; }
		}

		public string Name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return null; }
		}

		public bool Watcher
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return true; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CloseCallback(object state)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnRegTcpClientComplited(RegTcpClient client)
		{
		}

		public string[] ClientList
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return null; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RegTcpClient(int port, string IPAdress, ClientEnterInfo info, ActiveProgressIndicator progr) { }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RegTcpClient(ClientEnterInfo info, TcpClient client) { }

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitWorker()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void TimerCallback(object state)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void StartWork()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Close()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void EnqueueData(object data)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SendData(object data)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private object ReadData()
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Worker_DoWork(object sender, DoWorkEventArgs e)
		{
		}

		public enum SerrializedDataType : byte
		{

			BinnaryFormatter = 10,

			RegData = 20,

			TCPCurvesData = 30,

			PlanshCfgComplect = 40
		}
	}
}


namespace Brideno
{
#if REPEATS // MMark, DepthStruct, V3Exception: repeats; built from 002_Brideno/src/MMark.cs, Brideno.2.cs, vulkan3.cs
	[Serializable]
	public class MMark
	{
		private int _Code;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public MMark() { }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public MMark(int code) { }

		public int Code
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return 0; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { }
		}

		public bool IsManual
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return true; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { }
		}

		public bool MMPresent
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return true; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { }
		}

		public bool Window
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return true; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { }
		}

		public bool MMProc
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return true; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { }
		}

		public bool Error
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return true; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { }
		}

		public Color Color
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return default(Color); }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string ToString()
		{
			return null;
		}

		public int LasCode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return 0; }
		}
	}

	[Serializable]
	public struct DepthStruct : IDepthStruct
	{
		public float CmInSk
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return 0; }
		}

		public int MMWin
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return 0; }
		}

		public int CmBetweenMm
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return 0; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { }
		}

		public int Mode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return 0; }
		}

		public int Reverse
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return 0; }
		}

		public int CM
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return 0; }
		}

		public int DDiff
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return 0; }
		}

		public int Depth0
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return 0; }
		}

		public int MM
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return 0; }
		}

		public float cm_in_sk;

		public int mm_win;

		public int cm_between_mm;

		public int mode;

		public int reverse;

		public int cm;

		public int ddiff;

		public int depth0;

		public int mm;
	}

	public class V3Exception : Exception
	{
	}

#endif
}
