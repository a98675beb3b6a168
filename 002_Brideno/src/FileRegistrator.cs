/*
 * Replays recorded RegData frames from a file as if they came from a device. Connect opens the
 * file and measures the first record to estimate record size and count. It then scans every record
 * to map each per-mille slot of the file to a stream offset in PercentIndexes and to a depth and
 * time in DepthIndexes, and derives ReadInterval from the recorded time span. Exchange then
 * deserializes records one by one and sends each with a ReadInterval pause, honouring pause, seek
 * requests through PercentToSet, and cancellation. ExchangeComplited closes the file and resets
 * the state.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Brideno.Registrators;
using System.Globalization;
using Brideno.Standard.Properties;

namespace Brideno
{
	/// <summary>
	/// Регистратор чтения из файла.
	/// </summary>
	public class FileRegistrator : Brideno.Registrator
	{
		FileStream fs;

	    /// <summary>
	    /// Seek target in per-mille units, set by SetPercent and consumed by Exchange at the start
	    /// of its next cycle.
	    /// </summary>
	    public int? PercentToSet = null;

		/// <summary>
		/// Read position in per-mille: 1000 * position / length, so 0 to 1000.
		/// </summary>
		int _ReadPercent=0;

		bool _Paused=false;

		static CultureInfo MainCultureInfo;

		protected override bool SupportMMCorrection
		{
			get { return false; }
		}

		public override string GetTypeName()
		{
			return "Файл " + Path.GetFileName(this.LastFile);
		}

		public override bool MMCorrectionEnabled
		{
			get { return false;}
		}

		public override bool DepthSetAtStart
		{
			get { return false; }
		}

		public override void PriborTest(object param)
		{
		    RegistratorUIHelper.PriborTest(param);
		}

		public override string RegistratorName
		{
			get
			{
				return "Чтение из файла";
			}
		}

        public void SetPercent(int p)
        {
            PercentToSet = p;
        }

        public int ReadPercent
		{
			get
			{
				return _ReadPercent;
			}
		}

        private int _ReadInterval = 500;

		public int ReadInterval
		{
			get { return _ReadInterval; }
			set { _ReadInterval = value; }
		}

        /// <summary>
        /// Keys are per-mille slots; each value is the offset of the first record starting in that
        /// slot, so a seek lands on a record boundary.
        /// </summary>
        public Dictionary<int, long> PercentIndexes = new Dictionary<int, long>();

        public Dictionary<int, DepthTime> DepthIndexes = new Dictionary<int, DepthTime>();

		public bool Paused
		{
            get { return _Paused; }
            set
            {
                // The pause or resume message is sent only when the value changes while connected.
                if (this._Paused != value && Connected)
                {
                    if (value)
                        SendMessage(ComLoc.Paused);
                    else
                        SendMessage(ComLoc.Resumed);
                }

                this._Paused = value;
            }
		}

		protected override bool DoNotSplitFrames
		{
			get { return (true); }
		}

	    /// <summary>
	    /// Returns the key nearest to index by absolute difference; on a tie, the first key met
	    /// wins, and an empty map gives -1. Example: keys 0, 4 and 9 with index 6 give 4.
	    /// </summary>
	    public int FindCloseDepthIndex(int index)
	    {
	        int result =  -1;
			int minR = int.MaxValue;
	        foreach (int i in PercentIndexes.Keys)
	        {
				int r = Math.Abs(i - index);
				if (r < minR)
				{
					minR = r;
					result = i;
				}
	        }

	        return result;
	    }

		public override void Exchange(object param)
		{
		    try
		    {
		        if (MainCultureInfo != null)
		        {
		            System.Threading.Thread.CurrentThread.CurrentCulture = MainCultureInfo;
		            System.Threading.Thread.CurrentThread.CurrentUICulture = MainCultureInfo;
		        }

		        SendMessage(ComLoc.FileReadStarted);

		        while (fs.Position < fs.Length)
		        {
		            // A pending seek jumps to the exact key or the nearest one, then is cleared so
		            // it happens only once.
		            if (PercentToSet != null)
		            {
		                int index = -1;
		                if (PercentIndexes.ContainsKey(PercentToSet.Value))
		                {
		                    index = PercentToSet.Value;
		                }
		                else
		                {
		                    index = FindCloseDepthIndex(PercentToSet.Value);
		                }

		                if (index >= 0)
		                    fs.Position = PercentIndexes[index];

		                PercentToSet = null;
		            }

		            _ReadPercent = (int) ((fs.Position*1000f)/fs.Length);

		            if (CancellationPending)
		            {
		                SetCancelationStatus();
		                break;
		            }

		            // While paused, the loop keeps cycling without reading, so seeks and
		            // cancellation still take effect.
		            if (!Paused)
		            {
		                RegData rd = RegData.Deserialize(fs);

		                rd.HasNewData = true;

		                if (rd.Counter != CurrentCouner)
		                {
		                    ChangeCounter(rd.Counter);
		                }

		                SendData(rd);

		                if (CancellationPending)
		                {
		                    SetCancelationStatus();
		                    break;
		                }

		                System.Threading.Thread.Sleep(ReadInterval);
		            }
		        }

		        // EndOfFileReached is reported only when the whole file was consumed, not after a
		        // cancel.
		        if (fs.Position == fs.Length)
		            SendMessage(ComLoc.EndOfFileReached);

		        fs.Close();
		    }
		    catch (Exception ex)
		    {
		        throw ex;
		    }
		}

	    private int _DataSize;
		public int DataSize
		{
			get { return _DataSize; }
			set { _DataSize = value; }
		}

		private int _DataCount;
		public int DataCount
		{
			get { return _DataCount; }
			set { _DataCount = value; }
		}

		private string _LastFile;

		public string LastFile
		{
			get { return _LastFile; }
			set { _LastFile = value; }
		}

	    /// <summary>
	    /// Reopens LastFile from the start with a default config; does nothing before a first
	    /// successful Connect.
	    /// </summary>
	    public async Task Start()
	    {
	        if (LastFile != null)
	        {
	            await this.Close(null);

	            await this.Connect(new PriborConfig(), LastFile);
	        }
	    }

		public override async Task Connect(PriborConfig config, object param)
		{
		    await base.Connect(config, param);
		    CurrentConfig = config;

            this.ReadInterval = config.DeviceCicle;
            string file = param as string;

			try
			{
				OnTextMessage(ComLoc.OpeningFile + " : " + file);

				fs = new FileStream(file, FileMode.Open, FileAccess.Read);

				// Deserializing the first record measures its size; DataCount assumes every record
				// has that same size. An empty file is rejected.
				if (fs.Length > 0)
				{
                    RegData rd = RegData.Deserialize(fs);

					DataSize = (int)fs.Position;
					DataCount = (int)fs.Length / DataSize;
					fs.Position = 0;
				}
				else
					throw new Exception(ComLoc.FileIsEmpty);

				this.DepthIndexes = new Dictionary<int, DepthTime>();

                bool wasOpened = Progress.Show("Сканирование файла", false, false);
                try
                {
                    int lastDepth = 0;
					PercentIndexes.Clear();
				    System.DateTime firstTime = System.DateTime.Now;
					System.DateTime lastTime = System.DateTime.Now;
				    int signalsCount = 0;

                    while (fs.Position < fs.Length)
                    {
						bool firstSignal = fs.Position == 0;
                        // Example: a record starting at offset 5000 in a 20000-byte file falls in
                        // slot 250; only the first record in each slot is indexed.
                        int value = (int) ((1000.0*fs.Position)/fs.Length);
                        if (!PercentIndexes.ContainsKey(value))
                            PercentIndexes.Add(value, fs.Position);

                        RegData rd = RegData.Deserialize(fs);

				        lastTime = rd.Time;
                        if (firstSignal)
					        firstTime = rd.Time;

				        signalsCount++;

				        if (!DepthIndexes.ContainsKey(value))
				        {
				            DepthTime time = new DepthTime();
				            time.Depth = rd.DepthCM;
				            time.Time = rd.Time;

				            // Depths over 1,000,000 or under -10,000 are stored as 0.
				            if (time.Depth > 1000000 || time.Depth < -10000)
				                time.Depth = 0;

				            DepthIndexes.Add(value, time);
				            lastDepth++;
				        }

                        if (Progress.Canceling)
                            break;

                        Progress.SetValue(fs.Position, fs.Length);
                    }

				    if (signalsCount > 0)
				    {
				        // Average milliseconds per record: 600 records spanning 300 s give 500 ms.
				        // Values outside 10 to 10000 keep the DeviceCicle taken from the config.
				        int interval = (int) (((lastTime - firstTime).TotalSeconds*1000)/signalsCount);
				        if (interval > 10 && interval < 10000)
                            this.ReadInterval = interval;
				    }
                }
                finally
                {
                    // Rewound in finally, so playback starts at the first record even when the
                    // scan is cancelled or fails.
                    fs.Position = 0;
                    if (wasOpened)
                        Progress.Close();
                }
			}
			catch (Exception ex)
			{
                // On any failure the file is closed, and the method returns without starting the
                // exchange or setting LastFile.
                OnTextMessage(ComLoc.CanNotOpenFile + "\r\n" + ex.Message);
                if (fs != null) 
                    fs.Close();
				return;
			}

            // The culture saved here is applied to the exchange thread at the start of Exchange.
            MainCultureInfo = Thread.CurrentThread.CurrentCulture;

			StartExchange();
			this._Connected = true;
		    LastFile = file;
		}

		public override async Task Close(object param)
		{
		    await base.Close(param);
		    RegistratorUIHelper.CloseAllWindows();
		}

		/// <summary>
		/// Closes the file, clears the connected flag and the pause, and reports that reading
		/// stopped.
		/// </summary>
		public override void ExchangeComplited(object param)
		{
		    base.ExchangeComplited(param);
		    if (fs != null)
                fs.Close();

            this._Connected = false;
		    this.Paused = false;
            OnTextMessage(ComLoc.FileReadingStoped);
		}

		public override bool DeviceControlSuported
		{
			get { return false; }
		}

		public override bool OSCSuported
		{
			get
			{
				return false;
			}
		} 

		public override bool DeviceTestSuported
		{
			get
			{
				return true;
			}
		}

		public override bool VoltageControlSuported
		{
			get
			{
				return false;
			}
		}
	}
}
