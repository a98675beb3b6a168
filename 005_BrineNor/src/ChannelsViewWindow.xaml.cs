/*
 * Shows live channel and curve values in two lists, ChData and CurvesData, which XAML reaches
 * through the window's own DataContext. When a registrator is connected at construction, the
 * window subscribes to its test and processed data streams, and AfterProc picks which one feeds
 * KbControl. OnRawData and OnNewDataAtDepth turn each depth record into rows through SetData.
 * SetData updates a row whose name matches, or adds a new one, and the matching list view is then
 * refreshed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using RalnoRia;



using Brideno;
using Brideno.Registration;
using Registration3;


namespace BrineNor
{
	public partial class ChannelsViewWindow : Window
	{
		public Planshet Plt { get; }
		public PriborConfig Cfg { get;}
		public List<ChInfoData> ChData { get; set; } = new List<ChInfoData>();
		public List<ChInfoData> CurvesData { get; set; } = new List<ChInfoData>();

		public ChannelsViewWindow(Planshet plt, PriborConfig cfg)
		{
			InitializeComponent();
			Plt = plt;
			Cfg = cfg;
			// Subscription happens only if a registrator is connected when the window is built; a
			// later connection does not feed this window.
			if (Registrator.CurrentConnected)
			{
				Registrator.Current.TestDataReceived += OnTestDataReceived;
				Registrator.Current.DataReceived += OnProcessedDataReceived;
			}
			DataContext = this;
		}

		/// <summary>
		/// Both handlers stay subscribed and each checks this flag, so toggling it switches between
		/// test data (false) and processed data (true) with no re-subscription.
		/// </summary>
		public bool AfterProc { get;set; }

		public class ChInfoData
		{
			public string Name { get; set; }
			public Color Color { get; set; }
			public string Value { get; set; }
			public string Desc { get; set; }
		}

		private void DataReceived(DataReceiveEventArgs e)
		{
			// Data arriving before the window has loaded is dropped.
			if (!IsLoaded) return;

			RegData rt = e.Data;
			RawDataReceivedEventArgs rtp = new RawDataReceivedEventArgs(rt, new RegistredData(rt, Registrator.Current?.CurrentConfig, null));
			// Frames are passed to KbControl only when HasNewData is set, together with the
			// registrator's current config.
			if (rt.HasNewData) KbControl.UpdateData(rt.DataB, Registrator.Current?.CurrentConfig);
		}

		public void OnTestDataReceived(object sender, DataReceiveEventArgs e)
		{
				if (!AfterProc) DataReceived(e);
		}
		public void OnProcessedDataReceived(object sender, DataReceiveEventArgs e)
		{
			if (AfterProc) DataReceived(e);
		}

		public void OnRawData(object sender, NewDataAtDepthEventArgs e)
		{
			foreach (string key in e.Record.Chanels.Keys)
			{
				string name = key;
				if (Cfg!=null)
				{
					ChanelInfo ch = Cfg.Chanels.GetItem(name) as ChanelInfo;
					// For example, channel "GR" becomes "GR (Макрос)" when it needs macro
					// extraction, or "GR (" plus its source plus ")" otherwise; this label is also
					// the row key in SetData.
					if (ch!=null) name += " (" + (ch.NeedExtractMacro ? "Макрос" : ch.ChanelSource) + ")";
				}
				string desc = "";
				SetData(ChData, name, e.Record.Chanels[key], Colors.Black, desc);
				// A plain List raises no change notifications, so the view is refreshed by hand
				// after each update.
				ChListView.Items.Refresh();
			}
		}

		private void SetData(List<ChInfoData> dataList, string name, double val, Color col, string desc)
		{
			// A NaN value is skipped, so the row keeps its previous text.
			if (double.IsNaN(val)) return;
			var ch = dataList.FirstOrDefault(x => x.Name == name);
			if (ch == null)
			{
				ch = new ChInfoData();
				dataList.Add(ch);
			}
			// Values are shown with three decimals, e.g. 12.34567 becomes "12.346".
			ch.Value = val.ToString("0.000");
			ch.Name = name;
			ch.Color = col;
			ch.Desc = desc;
		}

		public void OnNewDataAtDepth(object sender, NewDataAtDepthEventArgs e)
		{
			foreach (string key in e.Record.CurvesData.Keys)
			{
				Color col = Colors.Black;
				string name = key;
				if (Plt!=null)
				{
					LineCurve crv = Plt.Curves.GetItem(key) as LineCurve;
					if (crv!=null)
					{
						col = SystemColorToSolidBrushConverter.ColorToColor(crv.LineColor);
						// A unit that is not blank is appended, e.g. "GR" with unit "API" becomes
						// "GR, API".
						if (crv.Unit.Trim().Length>0) name += ", " + crv.Unit;
					}
				}

				string desc = "";
				// The description comes from LineCurves by exact name match, separately from the
				// Curves lookup above, and stays empty when there is no match.
				LineCurve lc = Plt?.LineCurves.FirstOrDefault(l=>l.Name==key);
				if (lc!=null) desc = lc.GetDescription();
				SetData(CurvesData, name, e.Record.CurvesData[key], col, desc);
				CurvesListView.Items.Refresh();
            }
        }
    }
}
