/*
 * Drives a WinForms panel for an SAP1 device: it plots wave channels, draws 16 radii as a polar
 * diagram around a reference circle, lists status values in a table and sends operator settings to
 * the registrator. RegDataReceived rebuilds a raw frame so sample index matches time and shifts
 * the wave X window to match. SetData(RegData, RegistredData) waits for stable frames, writes
 * derived channels back, restores saved settings once, redraws the waves, and for each new frame
 * builds a OneStepRecord that feeds the circle and the table. The Klap, Vozb, Porog and DatNum
 * handlers each save SapConfig and send a parameter code through Registrator.SendParam.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using ZedGraph;

namespace Brideno.Plugins
{
	public partial class SAP1Control : UserControl
	{
		/// <summary>
		/// One label per circle slot, created in the constructor and moved by SetCirclePoints1 to
		/// the middle of its slot.
		/// </summary>
		private TextObj[] CircleTags;

		private const string KlapName = "Клапанировка";

		private const string SonicSpeedCurName = "Скорость звука расч";

		private const int acDataStart = 68;

		private const int pointCount = 976;

		private PointPairList CirclePointList;

		private PointPairList KlapCirclePointList;

		private double[] LastCircleData;

		/// <summary>
		/// Defaults to 0 until a record carrying the calculated speed is passed to SetData.
		/// </summary>
		private double SonicSpeedCalcVal { get; set; }

		/// <summary>
		/// Uses a fixed 1500 while FixV_checkBox is checked, otherwise the last calculated speed.
		/// </summary>
		private double SonicSpeed
		{
			get
			{
				if (!FixV_checkBox.Checked)
				{
					return SonicSpeedCalcVal;
				}
				return 1500.0;
			}
		}

		/// <summary>
		/// Radius substituted for a zero reading; with Klap 0 and 1500, KlapMks is 20, so 1500 *
		/// 215 / 2 / 1000 + 30 = 191.25.
		/// </summary>
		private double MaxR => SonicSpeed * (double)(KlapMks + 195) / 2.0 / 1000.0 + 30.0;

		/// <summary>
		/// Klap step 0..15 maps to 20..95 in steps of 5.
		/// </summary>
		private int KlapMks => 20 + 5 * Klap;

		/// <summary>
		/// Radius of the reference circle; with Klap 0 and speed 1500 it is 1500 * 20 / 2 / 1000 +
		/// 26 = 41.
		/// </summary>
		private double KlapMM => SonicSpeed * (double)KlapMks / 2.0 / 1000.0 + 26.0;

		private int Klap
		{
			get
			{
				return _Klap;
			}
			// Also refreshes the label, so every assignment keeps the displayed value in step with
			// Klap.
			set
			{
				_Klap = value;
				KlapAcp_label.Text = KlapMks.ToString() + " мкс";
			}
		}

		/// <summary>
		/// Overwritten in the constructor with the length of the last acoustic channel.
		/// </summary>
		private int WaveSize = 1350;

		private int _Klap = -1;

		private int MaxKlap = 15;

		private EllipseCalcData EllipseData;

		private double LastCircleMax = 100.0;

		private bool FirstCirce = true;

		private Ellipse Ellipse = new Ellipse();

		/// <summary>
		/// Previous value of frame word 30; -1 cannot equal a ushort, so the first frame always
		/// resets the counter.
		/// </summary>
		private int prevErr = -1;

		/// <summary>
		/// Cleared after the first stable frame, when saved settings are pushed to the controls and
		/// the device.
		/// </summary>
		private bool First = true;

		/// <summary>
		/// Rows of the virtual-mode table, filled by SetData(OneStepRecord) and read by
		/// dataGridView_CellValueNeeded.
		/// </summary>
		private List<KeyValuePair<string, string>> Status = new List<KeyValuePair<string, string>>();

		private Planshet Plt => SAP1.Planshet;

		public SAP1 SAP1 { get; set; }

		public SAP1Control(Planshet p, SAP1 sap1)
		{
			InitializeComponent();
			SAP1 = sap1;
			GraphPane graphPane = Wave_GraphControl.GraphPane;
			graphPane.Legend.IsVisible = false;
			graphPane.IsFontsScaled = false;
			graphPane.XAxis.Title.Text = "";
			graphPane.YAxis.Title.IsVisible = false;
			graphPane.Title.IsVisible = false;
			graphPane.Margin.Left = 20f;
			Wave_GraphControl.IsEnableHWhellZoom = false;
			Wave_GraphControl.IsEnableHPan = false;
			Wave_GraphControl.ZoomModifierKeys = Keys.None;
			Wave_GraphControl.PanModifierKeys = Keys.Control;
			Wave_GraphControl.PanButtons2 = MouseButtons.Middle;
			graphPane.XAxis.ScaleFormatEvent += XScaleFormatEvent;
			graphPane.XAxis.Scale.MaxAuto = (graphPane.XAxis.Scale.MinAuto = false);
			graphPane.YAxis.Scale.MaxAuto = (graphPane.YAxis.Scale.MinAuto = false);
			graphPane.YAxis.Scale.Max = 512.0;
			graphPane.YAxis.Scale.Min = -512.0;
			graphPane.XAxis.MinorGrid.IsVisible = true;
			graphPane.XAxis.MinorGrid.DashOn = 2000f;
			graphPane.XAxis.MinorGrid.Color = Color.FromArgb(128, 180, 180, 180);
			graphPane.XAxis.MajorGrid.IsVisible = true;
			graphPane.XAxis.MajorGrid.DashOn = 2000f;
			graphPane.XAxis.MajorGrid.Color = Color.FromArgb(128, 130, 130, 140);
			graphPane.YAxis.MajorGrid.IsVisible = true;
			graphPane.YAxis.MajorGrid.DashOn = 2000f;
			graphPane.YAxis.MajorGrid.Color = Color.FromArgb(128, 130, 130, 150);
			graphPane.YAxis.MinorGrid.IsVisible = true;
			graphPane.YAxis.MinorGrid.DashOn = 2000f;
			graphPane.YAxis.MinorGrid.Color = Color.FromArgb(128, 210, 210, 230);
			// Each acoustic gets its own wave curve; the extra blue curve uses the last channel's
			// length.
			foreach (Acoustic acoustic in p.Acoustics)
			{
				Wave_GraphControl.AddCurve(acoustic.Name, acoustic.WaveLengthChannel, acoustic.LineColor);
				WaveSize = acoustic.WaveLengthChannel;
			}
			Wave_GraphControl.AddCurve("Клапанировка", WaveSize, Color.Blue);
			GraphPane graphPane2 = Circle_GraphControl.GraphPane;
			graphPane2.IsFontsScaled = false;
			graphPane2.YAxis.IsAxisSegmentVisible = false;
			graphPane2.XAxis.IsAxisSegmentVisible = false;
			graphPane2.XAxis.Scale.MinAuto = (graphPane2.XAxis.Scale.MaxAuto = false);
			graphPane2.YAxis.Scale.MinAuto = (graphPane2.YAxis.Scale.MaxAuto = false);
			// Axes start symmetric at ±100 and stay symmetric because every later rescale changes
			// both ends alike.
			graphPane2.XAxis.Scale.Min = (graphPane2.YAxis.Scale.Min = 0.0 - LastCircleMax);
			graphPane2.XAxis.Scale.Max = (graphPane2.YAxis.Scale.Max = LastCircleMax);
			graphPane2.XAxis.Title.IsVisible = false;
			graphPane2.YAxis.Title.IsVisible = false;
			graphPane2.Title.IsVisible = false;
			graphPane2.Legend.IsVisible = false;
			graphPane2.YAxis.IsAxisSegmentVisible = false;
			graphPane2.Margin.All = 0f;
			// Mouse zoom and pan are off, so the scale only changes through the three circle
			// buttons and the first auto-scale.
			Circle_GraphControl.IsEnableHZoom = false;
			Circle_GraphControl.IsEnableHPan = false;
			Circle_GraphControl.IsEnableVZoom = false;
			Circle_GraphControl.IsEnableVPan = false;
			CirclePointList = new PointPairList();
			LineItem lineItem = graphPane2.AddCurve("Время", CirclePointList, Color.DarkGreen, SymbolType.Circle);
			lineItem.Line.Width = 2f;
			lineItem.Label.IsVisible = false;
			KlapCirclePointList = new PointPairList();
			LineItem lineItem2 = graphPane2.AddCurve("Клапанировка", KlapCirclePointList, Color.Blue, SymbolType.Circle);
			lineItem2.Line.Width = 3f;
			lineItem2.Line.IsSmooth = true;
			lineItem2.Label.IsVisible = false;
			CircleTags = new TextObj[16];
			for (int j = 0; j < 16; j++)
			{
				int sensorNumber = j + 1;
				TextObj textObj = new TextObj(sensorNumber.ToString(), 0.0, 0.0);
				textObj.FontSpec.Size = 10f;
				textObj.FontSpec.Border.IsVisible = false;
				textObj.FontSpec.FontColor = Color.DarkGreen;
				Circle_GraphControl.GraphPane.GraphObjList.Add(textObj);
				CircleTags[j] = textObj;
			}
			// The device panel is only filled when a registrator was connected at construction
			// time.
			if (Registrator.CurrentConnected)
			{
				Control control = Registrator.Current.RegistratorUIHelper.GetDeviceControlControl() as Control;
				if (control != null)
				{
					DeviceControl_panel.Controls.Add(control);
				}
			}
			dataGridView.ColumnCount = 2;
			DataGridViewColumn dataGridViewColumn = dataGridView.Columns[0];
			int width;
			// Two equal columns, each half the grid width less 2 pixels.
			dataGridView.Columns[1].Width = (width = dataGridView.Width / 2 - 2);
			dataGridViewColumn.Width = width;
			for (int k = 1; k <= 17; k++)
			{
				DatNum_comboBox.Items.Add(k);
			}
		}

		/// <summary>
		/// Shows a 976-sample window starting at the same offset RegDataReceived shifts the samples
		/// by.
		/// </summary>
		private void SetOffset(int offset)
		{
			GraphPane graphPane = Wave_GraphControl.GraphPane;
			graphPane.XAxis.Scale.Min = offset;
			graphPane.XAxis.Scale.Max = 976 + offset;
		}

		/// <summary>
		/// Rebuilds the frame in place: the 68 header words stay, and the unpacked samples are
		/// moved right by a delay offset so that sample index matches time. Afterwards raw.DataB is
		/// a new 2048-word array, and the samples must fit (samples.Length + 68 + offset ≤ 2048).
		/// </summary>
		public void RegDataReceived(RegData raw)
		{
			ushort[] dataB = raw.DataB;
			ushort[] array = new ushort[2048];
			// The high byte of word 40 is clamped to 20..95, then forced to 80 when the low byte
			// is 17; the offset is five times that, so 20..95 gives 100..475.
			int delayCode = raw.DataB[40] >> 8;
			if (delayCode < 20)
			{
				delayCode = 20;
			}
			if (delayCode > 95)
			{
				delayCode = 95;
			}
			if ((raw.DataB[40] & 0xFF) == 17)
			{
				delayCode = 80;
			}
			int offset = delayCode * 5;
			for (int i = 0; i < 68; i++)
			{
				array[i] = dataB[i];
			}
			int packedWordCount = 732;
			// Samples start right after the 68 header words; 732 packed words are unpacked.
			ushort[] samples = SAP1.UnPack(raw.DataB, packedWordCount, 68);
			for (int j = 0; j < samples.Length; j++)
			{
				// Subtracting 512 centres the samples at zero; a sample of 500 wraps to 65524,
				// which reads back as -12 once cast to short for drawing.
				array[j + 68 + offset] = (ushort)(samples[j] - 512);
			}
			raw.DataB = array;
			SetOffset(offset);
		}

		/// <summary>
		/// Places each value as a radius at equal angles counterclockwise from 0, then repeats the
		/// first point to close the loop; data must be non-empty for that closing step.
		/// </summary>
		private void SetCirclePoints(double[] data, PointPairList points)
		{
			points.Clear();
			for (int i = 0; i < data.Length; i++)
			{
				double radius = data[i];
				double angle = Math.PI / (double)data.Length * (double)i * 2.0;
				points.Add(radius * Math.Cos(angle), radius * Math.Sin(angle));
			}
			points.Add(points[0]);
		}

		/// <summary>
		/// Draws each value as a flat chord between its slot's two edge angles, going clockwise, so
		/// 16 values give 32 points plus the closing one.
		/// </summary>
		private void SetCirclePoints1(double[] data, PointPairList points)
		{
			points.Clear();
			for (int i = 0; i < data.Length; i++)
			{
				double radius = data[i];
				double startAngle = (0.0 - Math.PI) / (double)data.Length * (double)i * 2.0;
				double endAngle = (0.0 - Math.PI) / (double)data.Length * (double)(i + 1) * 2.0;
				points.Add(radius * Math.Cos(startAngle), radius * Math.Sin(startAngle));
				points.Add(radius * Math.Cos(endAngle), radius * Math.Sin(endAngle));
				if (CircleTags != null && CircleTags.Length > i)
				{
					GraphPane graphPane = Circle_GraphControl.GraphPane;
					TextObj textObj = CircleTags[i];
					double tagAngle = (0.0 - Math.PI) / (double)data.Length * ((double)i + 0.5) * 2.0;
					// Labels sit at 90% of the largest value plus a tenth of the current X span,
					// so they move outward as the data grows.
					double scale = data.Max() + (graphPane.XAxis.Scale.Max - graphPane.XAxis.Scale.Min) * 0.1;
					textObj.Location.X = scale * Math.Cos(tagAngle) * 0.9;
					textObj.Location.Y = scale * Math.Sin(tagAngle) * 0.9;
				}
			}
			points.Add(points[0]);
		}

		private void SetCircle(double[] data)
		{
			LastCircleData = data;
			SetCirclePoints1(data, CirclePointList);
			// The reference curve uses KlapMM in every slot, giving a circle with the same number
			// of points as the data.
			SetCirclePoints(data.Select((double d) => KlapMM).ToArray(), KlapCirclePointList);
			// Auto-scale runs only for the first circle; later frames keep the operator's zoom.
			if (FirstCirce)
			{
				CirceAutoScale();
			}
			FirstCirce = false;
			Circle_GraphControl.UpdateCurves();
		}

		private void ChangeCirceScale(double koef)
		{
			GraphPane graphPane = Circle_GraphControl.GraphPane;
			graphPane.XAxis.Scale.Max *= koef;
			graphPane.YAxis.Scale.Max *= koef;
			graphPane.XAxis.Scale.Min *= koef;
			graphPane.YAxis.Scale.Min *= koef;
			Circle_GraphControl.UpdateCurves();
		}

		private void CircleMinus_button_Click(object sender, EventArgs e)
		{
			// A factor above 1 widens the range, so "-" zooms out and "+" zooms in by 10%.
			ChangeCirceScale(1.1);
		}

		private void CirclePlus_button_Click(object sender, EventArgs e)
		{
			ChangeCirceScale(0.9);
		}

		private void CirceAutoScale()
		{
			if (LastCircleData != null)
			{
				// Fits the larger of the data and the reference circle with 20% margin; KlapMM 41
				// and data max 150 give axes of ±180.
				double val = 1.2 * Math.Max(KlapMM, LastCircleData.Max());
				GraphPane graphPane = Circle_GraphControl.GraphPane;
				graphPane.XAxis.Scale.Max = (graphPane.YAxis.Scale.Max = val);
				graphPane.XAxis.Scale.Min = (graphPane.YAxis.Scale.Min = 0.0 - val);
				Circle_GraphControl.UpdateCurves();
			}
		}

		private void CircleAuto_button_Click(object sender, EventArgs e)
		{
			CirceAutoScale();
		}

		/// <summary>
		/// Reads R1..R16; a missing key leaves 0 in its slot, while a reading of exactly 0 becomes
		/// MaxR and its index is passed to Ellipse.Calc.
		/// </summary>
		private void SetCircle(OneStepRecord r)
		{
			double[] array = new double[16];
			List<int> list = new List<int>();
			for (int i = 0; i < array.Length; i++)
			{
				string text = "R" + (i + 1).ToString();
				if (r.CurvesData.ContainsKey(text))
				{
					double radius = r.CurvesData[text];
					if (radius == 0.0)
					{
						radius = MaxR;
						list.Add(i);
					}
					array[i] = radius;
				}
			}
			SetCircle(array);
			EllipseData = Ellipse.Calc(array, list);
		}

		private int OKReveiveCount { get; set; }

		private bool ReceiveOK => OKReveiveCount >= 3;

		/// <summary>
		/// Counts consecutive new frames whose word 30 is unchanged; any change resets to 0, so
		/// four equal frames in a row are needed before ReceiveOK.
		/// </summary>
		private void CheckReceive(RegData rd)
		{
			if (rd.HasNewData)
			{
				int errorCode = rd.DataB[30];
				if (errorCode == prevErr)
				{
					OKReveiveCount++;
				}
				else
				{
					OKReveiveCount = 0;
				}
				prevErr = errorCode;
			}
		}

		public void SetData(OneStepRecord r)
		{
			if (r.CurvesData.ContainsKey("Скорость звука расч"))
			{
				SonicSpeedCalcVal = r.CurvesData["Скорость звука расч"];
			}
			SetCircle(r);
			Status.Clear();
			// Only curves on road 10 that the record actually carries become table rows.
			foreach (LineCurve item in from c in Plt.LineCurves
				where c.Road == 10 && r.CurvesData.ContainsKey(c.Name)
				select c)
			{
				Status.Add(new KeyValuePair<string, string>(item.Name, item.GetTableValueText(r) + " " + item.Unit));
			}
			// One row more than the data; the extra row stays blank because CellValueNeeded
			// returns for it.
			dataGridView.RowCount = Status.Count + 1;
			dataGridView.Refresh();
		}

		/// <summary>
		/// False when the channel is missing, so an absent readback also turns the control red.
		/// </summary>
		private bool CheckCorrectVal(int val, string chName, RegistredData data)
		{
			if (data.Chanels.ContainsKey(chName))
			{
				return (int)data.Chanels[chName] == val;
			}
			return false;
		}

		public void SetRecordingState(bool rec)
		{
			DeviceControl_panel.Enabled = !rec;
		}

		public void SetData(RegData rd, RegistredData data)
		{
			CheckReceive(rd);
			// Until frames are stable nothing is written to the channels or drawn.
			if (!ReceiveOK)
			{
				return;
			}
			data.Chanels.Set("k_speed_res", SonicSpeed);
			if (EllipseData != null)
			{
				data.Chanels.Set("k_elps_a", EllipseData.A);
				data.Chanels.Set("k_elps_b", EllipseData.B);
			}
			// Assigning the saved values fires the trackbar and combo handlers when the value
			// changes, which save and send; the explicit sends with 500 ms pauses then push all
			// three settings again, blocking the calling thread about 1.5 s.
			if (First)
			{
				Klap = SAP1.SapConfig.Klap;
				Porog_trackBar.Value = SAP1.SapConfig.Porog;
				Vozb_trackBar.Value = SAP1.SapConfig.Vozb;
				DatNum_comboBox.SelectedItem = SAP1.SapConfig.DatNum;
				Thread.Sleep(500);
				First = false;
				SetKlap();
				Thread.Sleep(500);
				SendVozb();
				Thread.Sleep(500);
				SendPorog();
			}
			Controls_panel.Enabled = ReceiveOK;
			if (rd.HasNewData)
			{
				// Red marks a setting whose readback channel differs from what the panel holds.
				KlapAcp_label.ForeColor = (CheckCorrectVal(KlapMks, "k_klap", data) ? Color.Black : Color.Red);
				Porog_groupBox.ForeColor = (CheckCorrectVal(Porog_trackBar.Value, "k_porog_cmd", data) ? Color.Black : Color.Red);
				Vozb_groupBox.ForeColor = (CheckCorrectVal(Vozb_trackBar.Value, "k_vozb_cmd", data) ? Color.Black : Color.Red);
			}
			// Word 47 is negated and halved with integer division, so 101 gives -50, drawn as a
			// flat line across WaveSize points.
			double porogAcp = -rd.DataB[47] / 2;
			foreach (string key in data.AcData.Keys)
			{
				Wave_GraphControl.DrawCurve(key, data.AcData[key].Select((ushort v) => (float)(short)v).ToArray());
			}
			Wave_GraphControl.DrawCurve("Клапанировка", new float[WaveSize].Select((float f) => (float)porogAcp).ToArray());
			Wave_GraphControl.UpdateCurves();
			if (rd.HasNewData)
			{
				// Derived channels and curves are computed locally so the circle and table update
				// without waiting for recording.
				OneStepRecord oneStepRecord = new OneStepRecord(0L);
				oneStepRecord.AddData(data);
				oneStepRecord.CalculateChanels(SAP1.PriborConfig, SAP1.Planshet);
				oneStepRecord.CalculateCurves(SAP1.Planshet);
				SetData(oneStepRecord);
			}
		}

		private void KlapPlus_button_Click(object sender, EventArgs e)
		{
			// Klap stays within 0..MaxKlap, but the value is saved and resent even at a limit.
			if (Klap < MaxKlap)
			{
				Klap++;
			}
			SetKlap();
		}

		private void KlapMinus_button_Click(object sender, EventArgs e)
		{
			if (Klap > 0)
			{
				Klap--;
			}
			SetKlap();
		}

		private void SetKlap()
		{
			SAP1.SapConfig.Klap = Klap;
			SAP1.SapConfig.Save();
			KlapPlus_button.Enabled = Klap < MaxKlap;
			KlapMinus_button.Enabled = Klap > 0;
			// Klap 3 sends 515.
			Registrator.SendParam(Klap + 512, 0m, 0m);
		}

		private void Vozb_trackBar_ValueChanged(object sender, EventArgs e)
		{
			int value = Vozb_trackBar.Value;
			SAP1.SapConfig.Vozb = value;
			SAP1.SapConfig.Save();
			Vozb_label.Text = value.ToString();
			SendVozb();
		}

		private void SendVozb()
		{
			// Vozb 15 sends 15 * 16 + 256 = 496.
			Registrator.SendParam(SAP1.SapConfig.Vozb * 16 + 256, 0m, 0m);
		}

		private void Porog_trackBar_ValueChanged(object sender, EventArgs e)
		{
			int value = Porog_trackBar.Value;
			SAP1.SapConfig.Porog = value;
			SAP1.SapConfig.Save();
			// The label shows twice the slider value while the raw value is sent; 100 shows 200
			// and sends 1892.
			Porog_label.Text = (value * 2).ToString();
			SendPorog();
		}

		private void SendPorog()
		{
			Registrator.SendParam(SAP1.SapConfig.Porog + 1792, 0m, 0m);
		}

		/// <summary>
		/// Turns a sample index into time using the first acoustic's step and start; with step 2
		/// and start 10, index 100 shows as 210 plus the unit.
		/// </summary>
		public string XScaleFormatEvent(GraphPane pane, Axis axis, double val, int index)
		{
			if (Plt != null && Plt.Acoustics.Count > 0)
			{
				Acoustic acoustic = Plt.Acoustics[0];
				return ((int)(val * (double)acoustic.Delta + acoustic.WaveStartMks)).ToString() + " " + acoustic.WaveUnits;
			}
			return val.ToString("f2");
		}

		private void dataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			if (e.RowIndex >= Status.Count)
			{
				return;
			}
			if (e.ColumnIndex == 0)
			{
				e.Value = Status[e.RowIndex].Key;
			}
			else if (e.ColumnIndex == 1)
			{
				e.Value = Status[e.RowIndex].Value;
			}
		}

		private void DatNum_comboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The type check skips the event raised while nothing is selected.
			if (DatNum_comboBox.SelectedItem is int)
			{
				int sensorNumber = (int)DatNum_comboBox.SelectedItem;
				Registrator.SendParam(1536 + sensorNumber, 0m, 0m);
				SAP1.SapConfig.DatNum = sensorNumber;
				SAP1.SapConfig.Save();
			}
		}

		private void tableLayoutPanel1_Paint(object sender, PaintEventArgs e)
		{
		}

		private void SAP1Control_Load(object sender, EventArgs e)
		{
		}
	}
}
