/*
 * A Windows Forms control for calibrating the sensors of one channel. It shows captured
 * calibration points in a list view and plots them on a ZedGraph pane. The constructor builds the
 * layout, reads device names and measuring limits from the Planshet, and then runs InitializeView.
 * SetData fills the editors from a RegData record. The list rows and m_cvs are indexed in
 * parallel, so row i always maps to m_cvs[i]. The Torque and Force buttons redraw the graph from
 * those shared entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Brideno.Registration;
using ZedGraph;
using Label = System.Windows.Forms.Label;

namespace Brideno.Plugins
{
	/// <summary>
	/// Палитра для настроек и калибровки датчиков САС 90
	/// </summary>
	public class SAS90ClbControl : UserControl
	{
		#region Fields
		/// <summary>
		/// Планшет
		/// </summary>
		private Registration.Planshet m_planshet;
		/// <summary>
		/// Номер канала
		/// </summary>
		private int m_chanNum;
		/// <summary>
		/// Давление в ТК
		/// </summary>
		private double m_Ptk;
		/// <summary>
		/// Давление в РУЗП
		/// </summary>
		private double m_Pruzp;
		/// <summary>
		/// Значения измерений
		/// </summary>
		private List<CapturedValue> m_cvs;
		/// <summary>
		/// Числовое значение температуры воздуха в условиях калибровки (вставка)
		/// </summary>
		private string m_tair_0;
		/// <summary>
		/// Числовое значение точности калибровки (вставка) в зависимости от используемого
		/// манометра
		/// </summary>
		private string m_kos_0;

		private System.ComponentModel.IContainer components;
		private ZedGraph.ZedGraphControl zgcGraph;
		private Button btnForce;
		private ListView lvPoints;
		private ColumnHeader colPtk;
		private ColumnHeader colPtk2;
		private ColumnHeader colImpulses;
		private Label lblTorqueMax;
		private NumericUpDown nudTorqueMax;
		private Label lblForceMax;
		private NumericUpDown nudForceMax;
		private Button btnTorque;
		private Label lblSensorClass;
		private ComboBox cbSensorClass;
		private GroupBox gbSensor;
		private ColumnHeader colSensor;
		private Label lblPtk;
		private GroupBox gbPressure;
		private ContextMenuStrip cmsPoints;
		private ToolStripMenuItem miDeleteImpulse;
		private ToolStripMenuItem miNextImpulse;
		private Label lblPruzp;
		private Label lblPruzpUnit;
		private Label lblTorqueUnit;
		private Label lblForceUnit;
		private NumericUpDown nudPruzp;
		#endregion

		#region Constructors
		/// <summary>
		/// num is a 1-based channel number; int.Parse throws if it is not numeric. For example "2"
		/// becomes channel 1, which indexes Dynamometers, Wheels and the RegData fields.
		/// </summary>
		public SAS90ClbControl(Planshet plt, string num)
		{
			m_planshet = plt;
			m_chanNum = int.Parse(num) - 1;
			InitializeComponent();
			// This is attached after InitializeComponent because zgcGraph does not exist before
			// that call.
			zgcGraph.GraphPane.YAxis.ScaleFormatEvent += FormatScaleLabel;
			//---
			cbSensorClass.Items.AddRange(Registration.DeviceConstants.GetDeviceNames("CAC90"));
			// Setting the index raises SensorClass_SelectedIndexChanged. Its selection-count check
			// runs first, so the still-null m_cvs is not touched. If GetDeviceNames returns no
			// names, setting index 0 throws.
			cbSensorClass.SelectedIndex = 0;
			//--- Пределы измерений датчиков
			nudTorqueMax.Maximum = (decimal)(m_planshet.Road.Dynamometers[m_chanNum].Dimessions * 1000.0);
			nudForceMax.Maximum = (decimal)(m_planshet.Road.Brake.Wheels[m_chanNum].Dimessions * 1000.0);
			//---
			//--- Обратный цикл. Цикл зачем то выполняется 2 раза
			for (int i = 2; i > 0; i--) InitializeView();
		}
		#endregion

		#region Methods
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			zgcGraph = new ZedGraph.ZedGraphControl();
			btnForce = new Button();
			lvPoints = new ListView();
			colSensor = new ColumnHeader();
			colPtk = new ColumnHeader();
			colPtk2 = new ColumnHeader();
			colImpulses = new ColumnHeader();
			cmsPoints = new ContextMenuStrip(components);
			miDeleteImpulse = new ToolStripMenuItem();
			miNextImpulse = new ToolStripMenuItem();
			lblTorqueMax = new Label();
			nudTorqueMax = new NumericUpDown();
			lblForceMax = new Label();
			nudForceMax = new NumericUpDown();
			btnTorque = new Button();
			lblSensorClass = new Label();
			cbSensorClass = new ComboBox();
			gbSensor = new GroupBox();
			lblTorqueUnit = new Label();
			lblForceUnit = new Label();
			lblPtk = new Label();
			gbPressure = new GroupBox();
			lblPruzp = new Label();
			lblPruzpUnit = new Label();
			nudPruzp = new NumericUpDown();
			cmsPoints.SuspendLayout();
			((ISupportInitialize)nudTorqueMax).BeginInit();
			((ISupportInitialize)nudForceMax).BeginInit();
			((ISupportInitialize)nudPruzp).BeginInit();
			gbSensor.SuspendLayout();
			gbPressure.SuspendLayout();
			SuspendLayout();
			//
			// zgcGraph
			//
			zgcGraph.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			zgcGraph.Location = new Point(300, 8);
			zgcGraph.Name = "zgcGraph";
			zgcGraph.ScrollGrace = 0;
			zgcGraph.ScrollMaxX = 0;
			zgcGraph.ScrollMaxY = 0;
			zgcGraph.ScrollMaxY2 = 0;
			zgcGraph.ScrollMinX = 0;
			zgcGraph.ScrollMinY = 0;
			zgcGraph.ScrollMinY2 = 0;
			zgcGraph.Size = new Size(392, 384);
			zgcGraph.TabIndex = 0;
			zgcGraph.Resize += Graph_Resize;
			//
			// lvPoints
			//
			lvPoints.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			lvPoints.Columns.AddRange(new ColumnHeader[] { colSensor, colPtk, colPtk2, colImpulses });
			lvPoints.ContextMenuStrip = cmsPoints;
			lvPoints.FullRowSelect = true;
			lvPoints.GridLines = true;
			lvPoints.HideSelection = false;
			lvPoints.MultiSelect = false;
			lvPoints.Location = new Point(8, 8);
			lvPoints.Name = "lvPoints";
			lvPoints.Size = new Size(284, 200);
			lvPoints.TabIndex = 1;
			lvPoints.UseCompatibleStateImageBehavior = false;
			lvPoints.View = View.Details;
			lvPoints.Leave += Points_EditFinished;
			//
			// colSensor
			//
			colSensor.Text = "";
			colSensor.Width = 70;
			//
			// colPtk
			//
			colPtk.Text = "PTK";
			colPtk.Width = 75;
			//
			// colPtk2
			//
			colPtk2.Text = "PТК";
			colPtk2.Width = 75;
			//
			// colImpulses
			//
			colImpulses.Text = "Imp";
			colImpulses.Width = 60;
			//
			// cmsPoints
			//
			cmsPoints.Items.AddRange(new ToolStripItem[] { miDeleteImpulse, miNextImpulse });
			cmsPoints.Name = "cmsPoints";
			cmsPoints.Size = new Size(170, 48);
			cmsPoints.Opening += PointsMenu_Opening;
			//
			// miDeleteImpulse
			//
			miDeleteImpulse.Name = "miDeleteImpulse";
			miDeleteImpulse.Size = new Size(169, 22);
			miDeleteImpulse.Text = "Delete impulse";
			miDeleteImpulse.Click += DeleteImpulse_Click;
			//
			// miNextImpulse
			//
			miNextImpulse.Name = "miNextImpulse";
			miNextImpulse.Size = new Size(169, 22);
			miNextImpulse.Text = "Next impulse";
			miNextImpulse.Click += NextImpulse_Click;
			//
			// gbSensor
			//
			gbSensor.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			gbSensor.Controls.Add(lblSensorClass);
			gbSensor.Controls.Add(cbSensorClass);
			gbSensor.Controls.Add(lblTorqueMax);
			gbSensor.Controls.Add(nudTorqueMax);
			gbSensor.Controls.Add(lblTorqueUnit);
			gbSensor.Controls.Add(lblForceMax);
			gbSensor.Controls.Add(nudForceMax);
			gbSensor.Controls.Add(lblForceUnit);
			gbSensor.Location = new Point(8, 214);
			gbSensor.Name = "gbSensor";
			gbSensor.Size = new Size(284, 104);
			gbSensor.TabIndex = 2;
			gbSensor.TabStop = false;
			gbSensor.Text = "Sensor";
			//
			// lblSensorClass
			//
			lblSensorClass.AutoSize = true;
			lblSensorClass.Location = new Point(8, 22);
			lblSensorClass.Name = "lblSensorClass";
			lblSensorClass.Size = new Size(35, 13);
			lblSensorClass.TabIndex = 0;
			lblSensorClass.Text = "Class";
			//
			// cbSensorClass
			//
			cbSensorClass.DropDownStyle = ComboBoxStyle.DropDownList;
			cbSensorClass.FormattingEnabled = true;
			cbSensorClass.Location = new Point(100, 19);
			cbSensorClass.Name = "cbSensorClass";
			cbSensorClass.Size = new Size(140, 21);
			cbSensorClass.TabIndex = 1;
			cbSensorClass.SelectedIndexChanged += SensorClass_SelectedIndexChanged;
			//
			// lblTorqueMax
			//
			lblTorqueMax.AutoSize = true;
			lblTorqueMax.Location = new Point(8, 50);
			lblTorqueMax.Name = "lblTorqueMax";
			lblTorqueMax.Size = new Size(41, 13);
			lblTorqueMax.TabIndex = 2;
			lblTorqueMax.Text = "Torque";
			//
			// nudTorqueMax
			//
			nudTorqueMax.Location = new Point(100, 47);
			nudTorqueMax.Name = "nudTorqueMax";
			nudTorqueMax.Size = new Size(100, 20);
			nudTorqueMax.TabIndex = 3;
			//
			// lblTorqueUnit
			//
			lblTorqueUnit.AutoSize = true;
			lblTorqueUnit.Location = new Point(206, 50);
			lblTorqueUnit.Name = "lblTorqueUnit";
			lblTorqueUnit.Size = new Size(23, 13);
			lblTorqueUnit.TabIndex = 4;
			lblTorqueUnit.Text = "Nm";
			//
			// lblForceMax
			//
			lblForceMax.AutoSize = true;
			lblForceMax.Location = new Point(8, 76);
			lblForceMax.Name = "lblForceMax";
			lblForceMax.Size = new Size(34, 13);
			lblForceMax.TabIndex = 5;
			lblForceMax.Text = "Force";
			//
			// nudForceMax
			//
			nudForceMax.Location = new Point(100, 73);
			nudForceMax.Name = "nudForceMax";
			nudForceMax.Size = new Size(100, 20);
			nudForceMax.TabIndex = 6;
			//
			// lblForceUnit
			//
			lblForceUnit.AutoSize = true;
			lblForceUnit.Location = new Point(206, 76);
			lblForceUnit.Name = "lblForceUnit";
			lblForceUnit.Size = new Size(15, 13);
			lblForceUnit.TabIndex = 7;
			lblForceUnit.Text = "N";
			//
			// gbPressure
			//
			gbPressure.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			gbPressure.Controls.Add(lblPtk);
			gbPressure.Controls.Add(lblPruzp);
			gbPressure.Controls.Add(nudPruzp);
			gbPressure.Controls.Add(lblPruzpUnit);
			gbPressure.Location = new Point(8, 322);
			gbPressure.Name = "gbPressure";
			gbPressure.Size = new Size(284, 70);
			gbPressure.TabIndex = 3;
			gbPressure.TabStop = false;
			gbPressure.Text = "Pressure";
			//
			// lblPtk
			//
			lblPtk.AutoSize = true;
			lblPtk.Location = new Point(8, 20);
			lblPtk.Name = "lblPtk";
			lblPtk.Size = new Size(28, 13);
			lblPtk.TabIndex = 0;
			lblPtk.Text = "PТК";
			//
			// lblPruzp
			//
			lblPruzp.AutoSize = true;
			lblPruzp.Location = new Point(8, 44);
			lblPruzp.Name = "lblPruzp";
			lblPruzp.Size = new Size(40, 13);
			lblPruzp.TabIndex = 1;
			lblPruzp.Text = "PРУЗП";
			//
			// nudPruzp
			//
			nudPruzp.Location = new Point(100, 41);
			nudPruzp.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
			nudPruzp.Name = "nudPruzp";
			nudPruzp.Size = new Size(100, 20);
			nudPruzp.TabIndex = 2;
			//
			// lblPruzpUnit
			//
			lblPruzpUnit.AutoSize = true;
			lblPruzpUnit.Location = new Point(206, 44);
			lblPruzpUnit.Name = "lblPruzpUnit";
			lblPruzpUnit.Size = new Size(26, 13);
			lblPruzpUnit.TabIndex = 3;
			lblPruzpUnit.Text = "kPa";
			//
			// btnTorque
			//
			btnTorque.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnTorque.Location = new Point(536, 398);
			btnTorque.Name = "btnTorque";
			btnTorque.Size = new Size(75, 23);
			btnTorque.TabIndex = 4;
			btnTorque.Text = "Torque";
			btnTorque.UseVisualStyleBackColor = true;
			btnTorque.Click += Torque_Click;
			//
			// btnForce
			//
			btnForce.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnForce.Location = new Point(617, 398);
			btnForce.Name = "btnForce";
			btnForce.Size = new Size(75, 23);
			btnForce.TabIndex = 5;
			btnForce.Text = "Force";
			btnForce.UseVisualStyleBackColor = true;
			btnForce.Click += Force_Click;
			//
			// SAS90ClbControl
			//
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(zgcGraph);
			Controls.Add(lvPoints);
			Controls.Add(gbSensor);
			Controls.Add(gbPressure);
			Controls.Add(btnTorque);
			Controls.Add(btnForce);
			Name = "SAS90ClbControl";
			Padding = new Padding(3);
			Size = new Size(700, 430);
			cmsPoints.ResumeLayout(false);
			((ISupportInitialize)nudTorqueMax).EndInit();
			((ISupportInitialize)nudForceMax).EndInit();
			((ISupportInitialize)nudPruzp).EndInit();
			gbSensor.ResumeLayout(false);
			gbSensor.PerformLayout();
			gbPressure.ResumeLayout(false);
			gbPressure.PerformLayout();
			ResumeLayout(false);
		}
		/// <summary>
		/// Подпись осей графиков
		/// </summary>
		private string FormatScaleLabel(GraphPane pane, Axis axis, double val, int index) {
			// Делитель зависит от системы измерений
			int msphd = (m_planshet.Description != null &&
									 m_planshet.Description.LoadCellsParams != null) ?
				m_planshet.Description.LoadCellsParams.ScaleUnitDivider[1].Value : 1;
			//---
			return ((int)(val / msphd)).ToString();
		}
		/// <summary>
		/// Empty handler subscribed to zgcGraph.Resize, so resizing the graph does nothing extra
		/// here.
		/// </summary>
		private void Graph_Resize(object sender, EventArgs e)
		{
		}
		/// <summary>
		/// Отображение калибровочных данных
		/// </summary>
		public void SetData(RegData rd) {
			// The channel's fields sit at offsets 2 to 7 from m_chanNum; channel 0 reads rd[2] to
			// rd[7]. IndexOf returns -1 for an unknown class name, which clears the combo box
			// selection. A value that fails decimal.Parse, or falls outside the control's range,
			// is caught and replaced by 0.
			cbSensorClass.SelectedIndex = cbSensorClass.Items.IndexOf(rd[m_chanNum + 2]);
			//--- Запись кривой при старте регистрации - кривая сохраняется и показывается на
			// форме, но координаты не совпадают. Убираем ее, если мы грузим данные
			zgcGraph.GraphPane.CurveList.Clear();
			//--- Тарировочные значения силового датчика трансмиссии
			try { nudTorqueMax.Value = decimal.Parse(rd[m_chanNum + 3]); }
			catch { nudTorqueMax.Value = 0;}
			//--- Давление в тормозном канале
			SetPruzp(Convert.ToDouble(rd[this.m_chanNum + 4]));
			//--- Тарировочные значения силового датчика
			try { nudForceMax.Value = decimal.Parse(rd[this.m_chanNum + 5]); }
			catch { nudForceMax.Value = 0; }
			// Both strings are stored as they are, without parsing.
			m_tair_0 = rd[m_chanNum + 6];
			m_kos_0 = rd[m_chanNum + 7];
			// This recalculates the axis ranges after the curves are cleared; any exception is
			// swallowed.
			try { zgcGraph.AxisChange(); }
			catch {}
		}
		private double GetPruzp() { return m_Pruzp; }
		private double GetPtk() { return m_Ptk; }
		/// <summary>
		/// Only Text is set, so no Minimum/Maximum check is applied here. The field keeps the raw
		/// value even above nudPruzp.Maximum of 100000.
		/// </summary>
		private void SetPruzp(double value)
		{
			m_Pruzp = value;
			nudPruzp.Text = m_Pruzp.ToString();
		}
		/// <summary>
		/// Both headers show m_Ptk with one decimal; 2500 gives "PTK = 2500.0 kPa". Call this after
		/// every change to m_Ptk so the headers stay in step.
		/// </summary>
		private void UpdatePtkHeaders()
		{
			colPtk.Text = string.Format("PTK = {0:0.0} kPa", m_Ptk);
			colPtk2.Text = string.Format("PТК = {0:0.0} kPa", m_Ptk);
		}
		/// <summary>
		/// Изменили класс датчика
		/// </summary>
		private void SensorClass_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Choosing a class renames the selected point. It also takes the device's Pmax as the
			// new m_Ptk.
			if (lvPoints.SelectedIndices.Count > 0 && cbSensorClass.SelectedIndex >= 0)
			{
				m_cvs[lvPoints.SelectedIndices[0]].Text = cbSensorClass.Text;
				m_Ptk = DeviceConstants.GetDeviceConstants(cbSensorClass.Text).Pmax;
				UpdatePtkHeaders();
			}
		}
		/// <summary>
		/// Закончили редактировать значения импульсов
		/// </summary>
		private void Points_EditFinished(object sender, EventArgs e)
		{
			// Leave fires when focus leaves the list, and the selected entry then recomputes its
			// value. The row index is used directly as the m_cvs index.
			if (lvPoints.SelectedIndices.Count > 0 && m_cvs[lvPoints.SelectedIndices[0]] != null)
			{
				m_cvs[lvPoints.SelectedIndices[0]].PointEvaluate();
			}
			lvPoints.Invalidate();
		}
		/// <summary>
		/// IndOfP and IndOfIm select which sub-item columns receive the pressure and impulse text.
		/// NextImpulse_Click moves both of them.
		/// </summary>
		private void RefreshSelectedPoint()
		{
			if (lvPoints.SelectedIndices.Count > 0 && m_cvs[lvPoints.SelectedIndices[0]] != null)
			{
				CapturedValue cv = m_cvs[lvPoints.SelectedIndices[0]];

				int index;

				// Обновим данные
				index = lvPoints.SelectedIndices[0];
				lvPoints.Items[index].SubItems[cv.IndOfP].Text = cv.GetP().ToString();
				lvPoints.Items[index].SubItems[cv.IndOfIm].Text = cv.ValueOfIm.ToString();

				lvPoints.Invalidate();
			}
		}
		/// <summary>
		/// Each captured entry becomes a point with impulses on X and the evaluated value on Y. The
		/// curve list is cleared, but GraphObjList is not, so each click adds another set of grid
		/// lines.
		/// </summary>
		private void Torque_Click(object sender, EventArgs e)
		{
			RefreshSelectedPoint();

			PointPairList ppl = new PointPairList();

			foreach (ListViewItem tmpLvi in lvPoints.Items)
			{
				CapturedValue cv = m_cvs[tmpLvi.Index];

				ppl.Add((double)cv.ValueOfIm, cv.EvaluatedValue);
			}

			//---
			const double eps = 1.0E-10;

			// A dashed horizontal line is drawn every 100 units from 0 up to the maximum. eps
			// keeps the last line if rounding makes the sum slightly exceed the maximum. A maximum
			// of 2500 gives 26 lines.
			for (double line = 0.0; line <= (double)nudTorqueMax.Maximum + eps; line += 100.0)
				zgcGraph.GraphPane.GraphObjList.Add(new ZedGraph.LineObj(Color.Blue, 0,
					line, (double)nudTorqueMax.Maximum, line) { Location = { CoordinateFrame = CoordType.AxisXYScale },
					Line = { Style = System.Drawing.Drawing2D.DashStyle.Dash } });
			//---

			//---
			zgcGraph.GraphPane.Title.Text = "Torque " +
					colSensor.Text.Substring(colSensor.Text.Length - 1) + " (Nm)";

			// Clearing leaves only the curve added below.
			zgcGraph.GraphPane.CurveList.Clear();

			// Only plus markers are drawn, because the connecting line is hidden.
			zgcGraph.GraphPane.AddCurve("Wielszeichen/Sygnal", ppl,
				Color.Blue, SymbolType.Plus).Line.IsVisible = false;
			//---
			zgcGraph.Refresh();
		}
		/// <summary>
		/// This is the same procedure as Torque_Click, but it uses nudForceMax.Maximum for the grid
		/// lines. The title ends in "(N)" and takes the channel's last character from
		/// colSensor.Text; "Tqs 1" gives "1".
		/// </summary>
		private void Force_Click(object sender, EventArgs e)
		{
			RefreshSelectedPoint();

			PointPairList ppl = new PointPairList();

			foreach (ListViewItem tmpLvi in lvPoints.Items)
			{
				CapturedValue cv = m_cvs[tmpLvi.Index];

				ppl.Add((double)cv.ValueOfIm, cv.EvaluatedValue);
			}

			//---
			const double eps = 1.0E-10;

			for (double line = 0.0; line <= (double)nudForceMax.Maximum + eps; line += 100.0)
				zgcGraph.GraphPane.GraphObjList.Add(new ZedGraph.LineObj(Color.Blue, 0,
					line, (double)nudForceMax.Maximum, line) { Location = { CoordinateFrame = CoordType.AxisXYScale },
					Line = { Style = System.Drawing.Drawing2D.DashStyle.Dash } });
			//---

			//---
			zgcGraph.GraphPane.Title.Text = "Force " + colSensor.Text.Substring(colSensor.Text.Length - 1) + " (N)";

			zgcGraph.GraphPane.CurveList.Clear();

			zgcGraph.GraphPane.AddCurve("Wielszeichen/Sygnal", ppl,
				Color.Blue, SymbolType.Plus).Line.IsVisible = false;
			//---
			zgcGraph.Refresh();
		}
		/// <summary>
		/// The handler is empty, so the context menu always opens.
		/// </summary>
		private void PointsMenu_Opening(object sender, CancelEventArgs e)
		{
		}
		/// <summary>
		/// With no selection, SelectedIndices[0] throws, and the catch turns this into a no-op. The
		/// row text is not refreshed after the deletion.
		/// </summary>
		private void DeleteImpulse_Click(object sender, EventArgs e)
		{
			RefreshSelectedPoint();

			try { m_cvs[lvPoints.SelectedIndices[0]].DeleteImpulse(); }
			catch {}
		}
		private void NextImpulse_Click(object sender, EventArgs e)
		{
			RefreshSelectedPoint();
			// This stops the index moves when no row is selected.
			if (lvPoints.SelectedIndices.Count == 0) return;
			// Nothing here keeps the two indices within the four list columns.
			++m_cvs[lvPoints.SelectedIndices[0]].IndOfIm;
			++m_cvs[lvPoints.SelectedIndices[0]].IndOfP;
		}
		/// <summary>
		/// References are dropped before the designer components are disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			m_planshet = null;
			m_cvs = null;
			m_tair_0 = null;
			m_kos_0 = null;

			if (disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}
		/// <summary>
		/// Planshet.Road.Drum.Exists picks the mode. With a drum, the torque limit is locked and
		/// m_Ptk is 2500. Otherwise, the sensor class is disabled and m_Ptk is 42000. Each call
		/// replaces m_cvs with an empty list and restyles the axes.
		/// </summary>
		private void InitializeView()
		{
			#region Дорожный, барабанный стенды
			if (m_planshet.Road.Drum.Exists)
			{
				colSensor.Text = "Tqs " + (m_chanNum + 1);
				m_Ptk = 2500.0;
				lblPtk.Text = "PТК";
				Text = "Calibration of Torque Sensor and Brake Pressure Sensor";
				nudTorqueMax.ReadOnly = true;
				nudTorqueMax.Font = new Font(Control.DefaultFont, FontStyle.Underline);
			}
			#endregion
			#region Стенд тормозной
			else
			{
				colSensor.Text = "PТС за А" + (m_chanNum + 1);
				m_Ptk = 42000.0;
				lblPtk.Text = "PТК";
				Text = "Калибровка датчика силы и датчика давления тормозного кран";
				cbSensorClass.Enabled = false;
			}
			#endregion
			// Only the editor text is reset; m_Pruzp keeps its value.
			nudPruzp.Text = "0";
			//---
			cmsPoints.Renderer = Program.mainForm.ToolStripRen;
			//--- Инициализация списка значений
			m_cvs = new List<CapturedValue>();
			//--- Если страница принадлежит САС, то обновляем данные о САС
			UpdatePtkHeaders();
			//---
			zgcGraph.GraphPane.XAxis.Title.Text = "Arbiträre Einheit (AE)";
			// The X axis title is drawn in blue, horizontally, with no border, bold or underline.
			// Its scale uses two decimals without a power-of-ten factor.
			zgcGraph.GraphPane.XAxis.Title.FontSpec.FontColor = Color.Blue;
			zgcGraph.GraphPane.XAxis.Title.FontSpec.Angle = 0;
			zgcGraph.GraphPane.XAxis.Title.FontSpec.Border.IsVisible = false;
			zgcGraph.GraphPane.XAxis.Title.FontSpec.IsBold = false;
			zgcGraph.GraphPane.XAxis.Title.FontSpec.IsUnderline = false;
			zgcGraph.GraphPane.XAxis.Scale.Format = "0.00";
			zgcGraph.GraphPane.XAxis.Scale.IsUseTenPower = false;

			zgcGraph.GraphPane.YAxis.Title.Text = "";
			zgcGraph.GraphPane.YAxis.Title.FontSpec.FontColor = Color.Blue;
			zgcGraph.GraphPane.YAxis.Scale.LabelGap = 0.0f;

			zgcGraph.GraphPane.XAxis.MajorGrid.IsVisible = true;
			zgcGraph.GraphPane.XAxis.MajorGrid.PenWidth = 2;
			zgcGraph.GraphPane.YAxis.MajorGrid.IsVisible = true;
			zgcGraph.GraphPane.YAxis.MajorGrid.PenWidth = 2;
			//---
			ZedGraph.FontSpec yScaleFont = zgcGraph.GraphPane.YAxis.Scale.FontSpec;
			// The Y scale labels are rotated 90 degrees, bold and white, without a border.
			yScaleFont.Angle = 90;
			yScaleFont.IsBold = true;
			yScaleFont.FontColor = Color.White;
			yScaleFont.Border.IsVisible = false;

			// Hide the legend
			zgcGraph.GraphPane.Legend.IsVisible = false;
			//--- Для совместимости со старыми версиями
			btnTorque.PerformClick();
			//---
			zgcGraph.GraphPane.YAxis.Scale.IsUseTenPower = false;
			// X ticks fall every 50 with a major tick every 100. Y ticks fall every 100 with a
			// major tick every 500.
			zgcGraph.GraphPane.XAxis.Scale.MinorStep = 50;
			zgcGraph.GraphPane.XAxis.Scale.MajorStep = 100;
			zgcGraph.GraphPane.YAxis.Scale.MinorStep = 100;
			zgcGraph.GraphPane.YAxis.Scale.MajorStep = 500;
			zgcGraph.GraphPane.YAxis.Scale.Align = AlignP.Inside;
			zgcGraph.GraphPane.YAxis.Scale.AlignH = AlignH.Left;
			zgcGraph.GraphPane.XAxis.Scale.Align = AlignP.Inside;

			// This replaces the empty Y title set earlier, whichever mode is active.
			zgcGraph.GraphPane.YAxis.Title.Text = "Torque\nNm";

			System.Collections.Generic.IList<int> clvs = new List<int>();
			clvs.Clear();
			// This fills 21 labels, "0" through "20", for the X axis.
			for (int i = 0; i < 21; i++) clvs.Add(i);
			zgcGraph.GraphPane.XAxis.MajorTic.IsAllTics = false;
			zgcGraph.GraphPane.XAxis.MinorTic.IsAllTics = false;
			zgcGraph.GraphPane.XAxis.MajorTic.IsCrossInside = true;
			zgcGraph.GraphPane.XAxis.MinorTic.IsCrossInside = true;
			zgcGraph.GraphPane.XAxis.Scale.TextLabels = Array.ConvertAll<int, string>(
				clvs.ToArray(), i => i.ToString());
		}
		#endregion
	}
}
