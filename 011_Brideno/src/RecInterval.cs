/*
 * Exposes one recorded logging interval to COM callers through IRecInterval. Well and interval
 * settings come from the shared PlanshetIntervalsInfo.Info, while record data, steps and frames
 * come from the RecordInterval that Load creates, so members reading myInterval need Load or the
 * RecordInterval setter first. The first frame-load event after a load records completion facts on
 * the planshet, and Close drops the interval and clears the loaded flag. GetValueShifted turns a
 * curve value at a depth into a depth-shifted or time-derived number, depending on the curve name.
 */
using System;
using System.Text;
using Brideno;
using Brideno.Registration;
using System.Windows.Forms;
using System.IO;

namespace Brideno
{
	public interface IRecInterval
	{
		bool ShowWellInfoWindow();
		string GetCurrentIntervalsPath();

		bool ByTime { get;}
		double StartTime { get;}
		double EndTime { get;}
		int StartDepth { get;}
		int EndDepth { get;}
		int StartIndex { get;}
		int EndIndex { get;}
		int Step { get;}
		int MaxRecordPoint { get;}
		int Direction { get;}
		double AvgSpeed { get;}
		string RegistratorInfo { get;}
        double DeviceLength { get; }
		string FileName { get; }

		bool DataLoaded { get; }
		
		string GetNumber(string name);
		double GetValueShifted(string curveName, int depthCm);
		IDataFrame GetData(int depthCm);

		string Refers { get; set; }
		string GetReferInfo(string name);

		void Close();

		IPlansh Planshet { get; }

		void Load(string fileName);
		void Save(string fileName);
		void ExportToLAS(string fileName);
        void ExportAcousticToGDT(string path);
		RecordInterval RecordInterval { get; set; }
	}

	[System.Runtime.InteropServices.ComVisible(true)]
	public class RecInterval:IRecInterval
	{
		/// <summary>
		/// Set by the first frame-load event and cleared only by Close or the DataLoaded setter; it
		/// gates FrameLoaded so completion facts are written once per load.
		/// </summary>
		private bool myDataLoaded = false;
		RecordInterval myInterval;

        public void ExportToLAS(string fileName)
        {
            LASConvertorHelper.WriteLAS(fileName, ExportParams.CreateFromInterval(PlanshetIntervalsInfo.Info.CurrIntInfo));
        }

        public void ExportAcousticToGDT(string path)
        {
            Brideno.AcousticExport.Export(path);
        }

        public double DeviceLength
        {
            get
            {
                return PlanshetIntervalsInfo.Info.DeviceLength;
            }
        }

		public string GetCurrentIntervalsPath()
		{
		    return PlanshetIntervalsInfo.Info.GeofizikaPath;
		}

		private IntervalInfo Interval
		{
			get
			{
				return PlanshetIntervalsInfo.Info.IntervalInfo;
			}
		}

		public bool DataLoaded 
		{
			get
			{
				// Reports false whenever no interval is held, even if the flag is still set, e.g.
				// after RecordInterval is set to null.
				return myInterval != null && myDataLoaded;
			}
			set
			{
				myDataLoaded = value;
			}
		}

		public RecordInterval RecordInterval
		{
			get
			{
				return myInterval;
			}
			set
			{
				myInterval = value;
			}
		}

		public IPlansh Planshet
		{
			get
			{
				return PlanshetIntervalsInfo.Info.Planshet;
			}
		}

		void myInterval_OnFrameLoad(ushort hour, ushort minute, ushort second)
		{
			if (!myDataLoaded)
				FrameLoaded(hour, minute, second);
		}

		private void FrameLoaded(ushort hour, ushort minute, ushort second)
		{
			myDataLoaded = true;
			// Only the time of day is kept; the date part is 1 January of year 1, and an hour
			// above 23 makes the constructor throw.
			var dt = new DateTime(1, 1, 1, hour, minute, second);
			var o_interval = Interval;
			// Without interval settings no facts are written, yet the flag stays set.
			if (o_interval != null)
			{
				Planshet.SetFact(new Fact((int)o_interval.Recorder, Brideno.Registration.RecordInfo.InfoDataType.FACT_65_RECORDING_IS_COMPLETED, 1, myInterval.Step, dt));
				Planshet.SetFact(Fact.Create((int)o_interval.Recorder, Brideno.Registration.RecordInfo.InfoDataType.FACT_10_TIME_OF_RECORDING_STOP_VALUE, this));
			}

		}

		public void Load(string fileName)
		{
			myInterval = new RecordInterval(fileName);
			// myDataLoaded is not reset here, so after an earlier load the event writes no facts
			// again unless Close ran first.
			myInterval.OnFrameLoad += new RecordInterval.OnFrameLoadDelegate(myInterval_OnFrameLoad);
		}

		public IDataFrame GetData(int depthCm)
		{
			return new DataFrame(myInterval.GetCurrentFrame(depthCm));
		}

		public void Close()
		{
			if (myInterval != null)
			{
				myInterval.Close();
				myInterval = null;
			}
			myDataLoaded = false;
		}

		public void Save(string fileName)
		{
			myInterval.WriteRecord(fileName);
		}

		public string Refers { get; set; }

		public double GetValueShifted(string curveName, int depthCm)
		{
			// A null depth gives 0 without reading the record; z is the depth in metres, e.g.
			// 12345 cm gives 123.45.
			var response = depthCm == Depth.NULL_VALUE ? 0 : myInterval.RecordCurveParam(curveName, depthCm);
			double z = depthCm / 100.0;
			// Each group of curves takes its shift from its own function of depth; the time, speed
			// and scaled cases ignore those shifts.
			switch (curveName)
			{
				case "DEVIATOR":
				case "DEVIATOR_Z":
					return DepthHelper.ApplyShift(Interval.DelshiftDev(z), response);
					
				case "CBL_AMP":
				case "CBL_NORM":
				case "CBL_LF":
				case "VDL_xx":
				case "VDL_yy":
				case "CASING_THICKNESS":
					return DepthHelper.ApplyShift(Interval.Delshift(z), response);

				case "CBL_AMP3L2_AR":
				case "NGK":
				case "NGK_CH1":
				case "NGK_CH2":
				case "NGK_CH3":
				case "NGK_S2G9":
					return DepthHelper.ApplyShift(Interval.DelshiftNgk(z), response);

				case "NM_W":
					return DepthHelper.ApplyShift(Interval.DelshiftNmw(z), response);

				case "REALTIME":
					// The frame index moves two frames per unit of depthCm from the current frame,
					// e.g. depthCm 3 reads frame CurrentFrameNumber + 6; the step is truncated to
					// ushort.
					return (ushort)RecordInterval.GetRecordStep(RecordInterval.CurrentFrameNumber + depthCm * 2);
				
				case "REALTIME_S":
					DateTime dt=RecordInterval.GetRecordTime(RecordInterval.CurrentFrameNumber + depthCm * 2);
					// Seconds since midnight, e.g. 01:02:03 gives 3723.
					return dt.Hour * 3600 + dt.Minute * 60 + dt.Second;
				
				case "REALTIME_SS":
					dt = RecordInterval.GetRecordTime(RecordInterval.CurrentFrameNumber + depthCm * 2);
					// Same, plus fractional seconds: 01:02:03.250 gives 3723.25.
					return dt.Hour * 3600 + dt.Minute * 60 + dt.Second + (double)dt.Millisecond / 1000;

				case "GSPEED":
					return RecordInterval.Speed;

				case "DEPTH_AMPLF":
				case "DEPTH_CBL":
				case "DEPTH_VDL":
					// Scaled by 1000, e.g. 0.5 becomes 500.
					return response * 1000;

				case "RK_CS":
                    // Converted from the raw parameters of the frame at that depth by the RK_CS
                    // converter, then truncated to ushort.
                    return (ushort)myInterval.myParamToTelemetryConverters["RK_CS"].Convert(myInterval.GetCurrentFrame(depthCm).Params);
					
				default:
					return response;
			}
		}

		public string GetNumber(string name)
		{
			return Interval.GetNumber(name);
		}

		public bool ShowWellInfoWindow()
		{
			return MessageBox.Show(@"Ты уверен, что скважину " + Interval.Well + @" пора удалить из базы данных?",
			                       "АБорт!", MessageBoxButtons.YesNo) == DialogResult.Yes;
		}

		public string GetReferInfo(string name)
		{
			// The file name is Refers followed by the name in brackets, e.g. Refers "A" and name
			// "B" give "A[B]"; a missing file yields null.
			string f = Path.Combine(myInterval.RefersPath, string.Format("{0}[{1}]", myInterval.Refers, name));
			if (File.Exists(f))
				return File.ReadAllText(f);
			return null;
		}

		#region Implementation of IRecInterval

		public bool ByTime
		{
			get
			{
				return Interval.DataLoadBy == DataLoadBy.time;
			}
		}

		public double StartTime
		{
			get
			{
				return Interval.TimeStart;
			}
		}

		public double EndTime
		{
			get
			{
				return Interval.TimeEnd;
			}
		}

		public int StartDepth
		{
			get
			{
				return Interval.DepthStart;
			}
		}

		public int EndDepth
		{
			get
			{
				return Interval.DepthEnd;
			}
		}

		public int StartIndex
		{
			get 
			{
				return Interval.StartIndex;
			}
		}

		public int EndIndex
		{
			get 
			{
				return Interval.EndIndex;
			}
		}

		public int Step
		{
			get
			{
				return myInterval.Step;
			}
		}

		public int MaxRecordPoint
		{
			get
			{
                return myInterval.frequensy;
			}
		}

		public int Direction
		{
			get
			{
				// Down maps to 1 and every other direction to -1.
				return Interval.Direction == RecDirection.down ? 1 : -1;
			}
		}

		public double AvgSpeed
		{
			get
			{
				return Interval.AvgSpeed;
			}
		}

		public string RegistratorInfo
		{
			get
			{
				return myInterval.RegistratorInfo;
			}
		}

		public string FileName
		{
			get
			{
				return myInterval.Path;
			}
		}

		#endregion


	}
}
