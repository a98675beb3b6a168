/*
 * Registration plugin: Activate picks a status decoder by model name, and each raw frame passed to
 * RegDataReceived is decoded into a message. That message drives Count and the sendState flag.
 * ChannelsCalculated forwards one channel value to an EllipsePlugin while sendState is positive.
 * RedrawFromInterval refills the profile form and emits one record per interval in start-time
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using Brideno.Registration;
using System;

namespace Brideno
{
	public class Profilemer : BasePlugin
	{
	
		Brideno.Plugins.EllipsePlugin ellipsePlugin;
		
		/// <summary>
		/// Must run before RegDataReceived, which calls status without a null check. "SKPU1-4" and
		/// "GFK73M" get their own decoders; any other model uses GF40Status.
		/// </summary>
		public override void Activate(string argument, Brideno.Registration.Planshet plt, PriborConfig cfg)
		{
			switch (cfg.ModelName) {
				case "SKPU1-4" :
					status = new SKPU4Status ();
					break; 
				
				case "GFK73M":
					status = new GFK73Status ();
					break;
				default :
					status = new GF40Status ();
					break;
			
			}
			
			
		}

		public override bool WorkInInterval {
			get { return true; }
		}
		
		public int Count { get; set; }
		
		public string RadName { get; set; }
				
		/// <summary>
		/// The form is static and so shared by all plugin instances; StartRegistring replaces it
		/// with a new one on each call.
		/// </summary>
		static Brideno.Plugins.Prof.ProfForm frmProf;
		
		public override void StartRegistring()
		{
				frmProf = new Brideno.Plugins.Prof.ProfForm(this);
				frmProf.Reset();
				frmProf.Show();
			
		}

		public override void StopRegistring()
		{
		}
	
		public override void RedrawFromInterval(RecSession s, long depth) 
		{
		   	if (frmProf == null || frmProf.IsDisposed) return;
			
			Brideno.Registration.RecInterval [] rInt = s.GetIntervals(0, depth);
			
			// Start times are sorted and each one is matched back to its intervals. Intervals
			// sharing a start time are matched once per copy, so they are processed repeatedly,
			// and the later one in rInt overwrites prof and t. For example, starts at 10:02, 10:00
			// and 10:01 fill index 0 from the second interval.
			DateTime[] dt = new DateTime[rInt.Length];
			for (int j = 0; j < rInt.Length; j++) dt[j] =rInt[j].StartDateTime;
			Array.Sort(dt);
			int [] t = new int[dt.Length];
			int[] prof = new int[dt.Length] ;
			
			double disT = 0;
			for (int i = 0; i < dt.Length; i++ )
			{
				for (int j = 0; j < rInt.Length; j++)  
					if (dt[i] == rInt[j].StartDateTime)
				{	
					prof[i] = (int)rInt[j].GetIntervalInfo().GetData(ProfilemerSettings.AnalogChannels.Prof);
					t[i] = (int)rInt[j].GetIntervalInfo().GetData(8);
					// Each interval adds Dis times 1000 in sorted order, so os.Dist is a running
					// total.
					disT +=(rInt[j].GetIntervalInfo().GetData(ProfilemerSettings.Channels.Dis)*1000);
					Brideno.Registration.OneStepRecord os = new OneStepRecord();   
					os.DateTime = rInt[j].StartDateTime;
					os.Speed = rInt[j].GetIntervalInfo().GetData(ProfilemerSettings.Channels.h);
					os.Dist = disT;
					
					WriteLogMsg("dbg",PriborMessageType.LogDebugging, rInt[j].GetIntervalInfo().GetData(ProfilemerSettings.Channels.Q).ToString());
					
			 
					AddRecord(os);
				}
				
			}
			frmProf.Reset();
			frmProf.SetBridenoData(t, prof);
			frmProf.Show();
			
		}
		
		PrifilemerStatus status ;
		int sendState;
		
		/// <summary>
		/// Each record is delivered on its own: it is added to the list, passed to DataReceived as
		/// a one-element array, and the list is then cleared.
		/// </summary>
		private void AddRecord(OneStepRecord record)
		{
			if (Data == null)
			{
				Data = new System.Collections.Generic.List<OneStepRecord>();
			}
			Data.Add(record);
			DataReceived(Data.ToArray());
			Data.Clear();
		}
		
		public override void CurvesCalculated(OneStepRecord data)
		{
		}
		
		public override void CurvesCalcByTime(OneStepRecord data)
		{
		}
		
		
		public override void ChannelsCalculated (RegistredData data, RegData raw)
		{
			// Nothing is sent until the first reset message sets sendState to 1. The pair sent is
			// the channel value and sendState. Radar 38 reads channel 16, other radars read
			// channel 30, and a null channel sends 0.
			if (sendState > 0)
		    {
				if (ellipsePlugin == null)  ellipsePlugin = Brideno.Plugins.EllipsePlugin.GetInstance("-127.0.0.1:9092", this, 1, "");
				if (ellipsePlugin != null)
				{
					float toSend=0;
				
					if (RadName=="Radar 38") {
						if (data.Channels[16]!=null)  toSend = data.Channels[16].CurrentValue;} 
					else {
						if (data.Channels[30]!=null)  toSend = data.Channels[30].CurrentValue;
					}
				
					ellipsePlugin.SkipAndNotify(-1, new float [] {toSend , sendState});
				}
			 }
		}
		
		public override void RegDataReceived(RegData raw)
		{
			if (raw is  RegData) 
			{
				string message = status.GetStatus(raw.SourceData);
				// Three messages reset Count and any other message increments it. After a reset,
				// ten other messages in a row bring Count to 10 and set sendState to -1, which
				// stops sending until the next reset.
				switch (message)
				{
					case "стоп": Count = 0; break;
					case "нет данных": Count = 0;  break;
					case "радар не отвечает": Count = 0;  break;
					default:  Count++; break;
					
				}
				
				if(Count==0)
				{
					sendState = 1;
					WriteLogMsg(logName,PriborMessageType.LogDebugging, string.Empty);
				}
				
				if(Count==10)
				{
					sendState = -1;
					Data.Clear();
				}
				
				if (message != null)
					WriteLogMsg(logName,PriborMessageType.LogDebugging, message);
				
			}
			
		}
		string logName="testRadLog.txt";
		
	}
	
	
}
