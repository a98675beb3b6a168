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
using Brideno.Dialogs.Registrators;
using Brideno.TCPExchange;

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
				EventHandler<TCPDataReceivedEventArgs> handler = this.tcpDataReceived;
				EventHandler<TCPDataReceivedEventArgs> previous;
				do
				{
					previous = handler;
					EventHandler<TCPDataReceivedEventArgs> combined = (EventHandler<TCPDataReceivedEventArgs>)Delegate.Combine(previous, value);
					handler = Interlocked.CompareExchange<EventHandler<TCPDataReceivedEventArgs>>(ref this.tcpDataReceived, combined, previous);
				}
				while (handler != previous);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			remove
			{
				EventHandler<TCPDataReceivedEventArgs> handler = this.tcpDataReceived;
				EventHandler<TCPDataReceivedEventArgs> previous;
				do
				{
					previous = handler;
					EventHandler<TCPDataReceivedEventArgs> removed = (EventHandler<TCPDataReceivedEventArgs>)Delegate.Remove(previous, value);
					handler = Interlocked.CompareExchange<EventHandler<TCPDataReceivedEventArgs>>(ref this.tcpDataReceived, removed, previous);
				}
				while (handler != previous);
			}
		}

		public event EventHandler<RegTcpClientComplitedEventArgs> RegTcpClientComplited
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			add
			{
				EventHandler<RegTcpClientComplitedEventArgs> handler = this.regTcpClientComplited;
				EventHandler<RegTcpClientComplitedEventArgs> previous;
				do
				{
					previous = handler;
					EventHandler<RegTcpClientComplitedEventArgs> combined = (EventHandler<RegTcpClientComplitedEventArgs>)Delegate.Combine(previous, value);
					handler = Interlocked.CompareExchange<EventHandler<RegTcpClientComplitedEventArgs>>(ref this.regTcpClientComplited, combined, previous);
				}
				while (handler != previous);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			remove
			{
				EventHandler<RegTcpClientComplitedEventArgs> handler = this.regTcpClientComplited;
				EventHandler<RegTcpClientComplitedEventArgs> previous;
				do
				{
					previous = handler;
					EventHandler<RegTcpClientComplitedEventArgs> removed = (EventHandler<RegTcpClientComplitedEventArgs>)Delegate.Remove(previous, value);
					handler = Interlocked.CompareExchange<EventHandler<RegTcpClientComplitedEventArgs>>(ref this.regTcpClientComplited, removed, previous);
				}
				while (handler != previous);
			}
		}

		public TcpClient TCPClient
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return tcpClient; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { tcpClient = value; }
		}

		public string DeviceName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return deviceName; }
		}

		public string DataSource
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return dataSource; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { dataSource = value; }
		}

		/// <summary>
		/// True from the connect until the link drops or is closed.
		/// </summary>
		public bool Connected
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return connected; }
		}

		public string Name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return name; }
		}

		public bool Watcher
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return watcher; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { watcher = value; }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CloseCallback(object state)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnRegTcpClientComplited(RegTcpClient client)
		{
			regTcpClientComplited?.Invoke(this, new RegTcpClientComplitedEventArgs(client));
		}

		/// <summary>
		/// The names of the server's clients, as the server last sent them (a string array).
		/// </summary>
		public string[] ClientList
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return clientList; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { clientList = value; }
		}

		/// <summary>
		/// Connects to the server at IPAdress on port and sends the enter info (who connects and
		/// whether it only watches). Throws when the server cannot be reached.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public RegTcpClient(int port, string IPAdress, ClientEnterInfo info, ActiveProgressIndicator progr)
			: this(info, new TcpClient(IPAdress, port))
		{
			this.port = port;
			info.Write(stream);
		}

		/// <summary>
		/// A client on a connection already open (the server's side of it).
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public RegTcpClient(ClientEnterInfo info, TcpClient client)
		{
			tcpClient = client;
			stream = client.GetStream();
			name = info.Name;
			watcher = info.Watcher;
			formatter = new BinaryFormatter();
			dataQueue = new Queue();
			connected = true;
			InitWorker();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitWorker()
		{
			worker = new BackgroundWorker();
			worker.WorkerReportsProgress = true;
			worker.WorkerSupportsCancellation = true;
			worker.DoWork += Worker_DoWork;
			worker.ProgressChanged += Worker_ProgressChanged;
			worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void TimerCallback(object state)
		{
		}

		/// <summary>
		/// Starts the exchange; what comes back and the end of the link are raised on the thread that
		/// calls this (the main form's).
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void StartWork()
		{
			worker.RunWorkerAsync();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Close()
		{
			connected = false;
			worker.CancelAsync();
			tcpClient.Close();
		}

		/// <summary>
		/// Queues the object; the exchange sends it in turn.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void EnqueueData(object data)
		{
			lock (dataQueue)
				dataQueue.Enqueue(data);
		}

		/// <summary>
		/// One frame: the tag byte, then the object in its own format (a record, curve values, a
		/// planshet with its configuration) or, for anything else, the
		/// BinaryFormatter's.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SendData(object data)
		{
			if (data is RegData)
			{
				stream.WriteByte((byte)SerrializedDataType.RegData);
				(data as RegData).Serrialize(stream);
			}
			else if (data is TCPCurvesData)
			{
				stream.WriteByte((byte)SerrializedDataType.TCPCurvesData);
				(data as TCPCurvesData).Serrialize(stream);
			}
			else if (data is PlanshCfgComplect)
			{
				stream.WriteByte((byte)SerrializedDataType.PlanshCfgComplect);
				(data as PlanshCfgComplect).Serrialize(stream);
			}
			else
			{
				stream.WriteByte((byte)SerrializedDataType.BinnaryFormatter);
				formatter.Serialize(stream, data);
			}
			stream.Flush();
		}

		/// <summary>
		/// Reads one frame as SendData writes it; a frame of no known tag ends the link.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private object ReadData()
		{
			int tag = stream.ReadByte();
			switch (tag)
			{
				case (int)SerrializedDataType.BinnaryFormatter:
					object data = formatter.Deserialize(stream);
					if (data is string[])
						clientList = (string[])data;
					return data;
				case (int)SerrializedDataType.RegData:
					return RegData.Deserialize(stream);
				case (int)SerrializedDataType.TCPCurvesData:
					return TCPCurvesData.Deserrialize(stream);
				case (int)SerrializedDataType.PlanshCfgComplect:
					return PlanshCfgComplect.Deserialize(stream);
				case BridenoMetrologyServer.SettingsRequestFrame:
					return TcpClientSettingsRequest.ReadFrom(stream);
			}
			throw new RegTcpClientException();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			tcpDataReceived?.Invoke(this, new TCPDataReceivedEventArgs(e.UserState));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			OnRegTcpClientComplited(this);
		}

		/// <summary>
		/// Sends what is queued and reads what the server sends, until the server closes the link,
		/// a send or read fails, or Close is called.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Worker_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				while (connected && !worker.CancellationPending)
				{
					while (true)
					{
						object data;
						lock (dataQueue)
						{
							if (dataQueue.Count == 0)
								break;
							data = dataQueue.Dequeue();
						}
						SendData(data);
					}
					// Readable with nothing to read: the server closed the link.
					if (tcpClient.Client.Poll(10000, SelectMode.SelectRead))
					{
						if (tcpClient.Available == 0)
							break;
						worker.ReportProgress(0, ReadData());
					}
				}
			}
			catch (Exception)
			{
				// The link broke or the server sent what is not a frame: the link ends.
			}
			connected = false;
			tcpClient.Close();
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
#if REPEATS // MMark, DepthStruct, V3Exception: repeats; built from 002_Brideno/src/MMark.cs, Brideno.RegistratorSettings.cs, vulkan3.cs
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
