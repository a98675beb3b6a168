/*
 * Shows a polar profile in a window, drawn with ZedGraph. SetData spreads an array of radial
 * values evenly around a full turn and draws them as a closed, smoothed outline, plus spokes from
 * the origin to each value. Three gray reference circles take their radii from spin boxes, and
 * those radii are saved in user settings keyed by the window title. Closing the window is
 * cancelled unless DoRealClose is called. Axis scaling is automatic after each resize and is
 * frozen after a run of SetData calls.
 */
using System;
using ZedGraph;

namespace Brideno.Plugins.Prof
{
	/// <summary>
	/// Formulaire qui permet l'affichage du profil du mobile
	/// </summary>
	public class ProfForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Indique si on ferme la fenêtre
		/// </summary>
		public bool RealClose { get; set; }

		#region Variables globales
		/// <summary>
		/// False until ProfForm_Load has restored the saved radii, so Spacing_ValueChanged neither
		/// redraws nor saves while the values are being loaded.
		/// </summary>
		private bool SettingValues;
		/// <summary>
		/// Counts SetData calls since the last resize; once it passes 10, automatic axis scaling is
		/// turned off.
		/// </summary>
		private int lightIndex;
		private LineItem myCurve;
		private PointPairList pts;
		private LineItem myCurve2;
		private PointPairList pts2;
		private PointPairList epidermisCircle;
		private PointPairList dermisAngleCircle;
		private PointPairList dermisSpacingCircle;
		#endregion Variables globales

		public ZedGraph.ZedGraphCursorControl GraphControl;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown RotationAngle;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.NumericUpDown DermisSpacing;
		private System.Windows.Forms.NumericUpDown EpidermisSpacing;
		private System.Windows.Forms.NumericUpDown DermisAngle;

		public ProfForm()
		{
			epidermisCircle = new PointPairList();
			dermisAngleCircle = new PointPairList();
			dermisSpacingCircle = new PointPairList();

			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();

			pts = new PointPairList();
			// Déclaration du tracé de courbe LineItem
			myCurve = GraphControl.GraphPane.AddCurve(GetString(138492), pts, System.Drawing.Color.IndianRed, SymbolType.Default);
			myCurve.Line.Width = 3;
			myCurve.Line.IsSmooth = true;
			myCurve.Label.IsVisible = false;
			// Holds the spokes: data points alternating with the origin.
			pts2 = new PointPairList();
			// Déclaration du tracé de courbe LineItem
			myCurve2 = GraphControl.GraphPane.AddCurve(GetString(22650), pts2, System.Drawing.Color.DarkRed, SymbolType.Circle);
			myCurve2.Line.Width = 2;
			myCurve2.Label.IsVisible = false;
			GraphControl.GraphPane.XAxis.Title.IsVisible = false;
			GraphControl.GraphPane.YAxis.Title.IsVisible = false;
			GraphControl.GraphPane.Title.IsVisible = false;
			// Keeps text sizes fixed when the control is resized.
			GraphControl.GraphPane.IsFontsScaled = false;

			// Fills the circle lists from the designer defaults (50, 75 and 80) before they are
			// attached as curves.
			UpdateCircles();

			// The curves keep a reference to these lists, so a later UpdateCircles refills them in
			// place without adding the curves again.
			GraphControl.GraphPane.AddCurve("", epidermisCircle, System.Drawing.Color.Gray, SymbolType.Default);
			GraphControl.GraphPane.AddCurve("", dermisAngleCircle, System.Drawing.Color.Gray, SymbolType.Default);
			GraphControl.GraphPane.AddCurve("", dermisSpacingCircle, System.Drawing.Color.Gray, SymbolType.Default);
		}

		/// <summary>
		/// Retourne la chaîne correspondant à l'identifiant
		/// </summary>
		/// <param name="id">Identifiant de la chaîne</param>
		private static string GetString(int id)
		{
			return HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(id);
		}

		/// <summary>
		/// Redessine les cercles de référence
		/// </summary>
		private void UpdateCircles()
		{
			SetPoints(epidermisCircle, (double)EpidermisSpacing.Value);
			SetPoints(dermisAngleCircle, (double)DermisAngle.Value);
			SetPoints(dermisSpacingCircle, (double)DermisSpacing.Value);
			GraphControl.AxisChange();
			GraphControl.Invalidate();
		}

		/// <summary>
		/// Génère les points de l'ellipse
		/// </summary>
		/// <param name="points">Points de l'ellipse</param>
		/// <param name="data">Donnée de la transformation</param>
		private void SetPoints(PointPairList points, double data)
		{
			int segment;
			int index_;
			double angle_;

			points.Clear();
			// 360 points, one per degree; for example, index 90 gives angle π/2 and the point (0,
			// data).
			segment = 360;
			for (index_ = 0; index_ < segment; index_++)
			{
				// The travel of angle will be 360°/segment
				angle_ = 3.141592653589793 / segment * index_ * 2;
				points.Add(data * Math.Cos(angle_), data * Math.Sin(angle_));
			}
		}

		/// <summary>
		/// Défini la valeur de la donnée
		/// </summary>
		/// <param name="data">Donnée de la transformation</param>
		public void SetData(double[] data)
		{
			double angle;

			// A null or empty array leaves the previous plot unchanged.
			if (data == null || data.Length == 0)
				return;
			#region Donnée en pattern
			var count_ = data.Length;

			var x = new System.Collections.Generic.List<double>();
			var y = new System.Collections.Generic.List<double>();
			var x1 = new System.Collections.Generic.List<double>();
			var y1 = new System.Collections.Generic.List<double>();

			for (int index_ = 0; index_ < count_; index_++)
			{
				double val = data[index_];
				// Values are spaced evenly, so with 4 values the angles are 0°, 90°, 180° and
				// 270°.
				angle = 3.141592653589793 / count_ * index_ * 2;
				var x_pt = val * Math.Cos(angle);
				var y_pt = val * Math.Sin(angle);
				x.Add(x_pt);
				y.Add(y_pt);

				x1.Add(x_pt);
				y1.Add(y_pt);
				x1.Add(0);
				y1.Add(0);

				// The last value pairs with the first, so the midpoint between 270° and 0° closes
				// the loop.
				double nextVal = (index_ == (count_ - 1)) ? data[0] : data[index_ + 1];
				double middleAngle = 3.141592653589793 / count_ * (index_ + 0.5) * 2;
				double middleVal = (val + nextVal) / 2;

				x.Add(middleVal * Math.Cos(middleAngle));
				y.Add(middleVal * Math.Sin(middleAngle));
			}

			pts.Clear();
			// The list holds points and midpoints alternately. Copying from entry 1 and then
			// appending entries 0 and 1 makes the outline start and end on the same midpoint. With
			// 4 values, that is 8 entries and 9 plotted points.
			for (int index_ = 1; index_ < x.Count; index_++)
			{
				pts.Add(x[index_], y[index_]);
			}
			// The list always has twice as many entries as there are values, so the outline is
			// closed only when there are at least two values.
			if (x.Count > 3 && y.Count > 3)
			{
				for (int index_ = 0; index_ < 2; index_++)
				{
					pts.Add(x[index_], y[index_]);
				}
			}
			pts2.Clear();
			pts2.Add(x1.ToArray(), y1.ToArray());
			#endregion Donnée en pattern
			// Matches the axis ranges to the control's shape so both axes use the same units. For
			// example, at 400×200 the ratio is 2, so a Y maximum of 10 gives an X maximum of 20.
			double factordata = (double)GraphControl.Width / (double)GraphControl.Height;
			GraphControl.GraphPane.XAxis.Scale.Min = GraphControl.GraphPane.YAxis.Scale.Min;
			if (!(factordata >= 1))
				GraphControl.GraphPane.YAxis.Scale.Max = GraphControl.GraphPane.XAxis.Scale.Max / factordata;
			else
				GraphControl.GraphPane.XAxis.Scale.Max = GraphControl.GraphPane.YAxis.Scale.Max * factordata;

			// The increment happens after the comparison, so scaling freezes on the 12th call
			// after a resize.
			if (lightIndex++ > 10)
			{
				GraphControl.GraphPane.YAxis.Scale.MaxAuto = false;
				GraphControl.GraphPane.XAxis.Scale.MaxAuto = false;

				GraphControl.GraphPane.YAxis.Scale.MinAuto = false;
				GraphControl.GraphPane.XAxis.Scale.MinAuto = false;
			}

			GraphControl.AxisChange();
			GraphControl.Invalidate();
		}

		/// <summary>
		/// Affiche le status affiché
		/// </summary>
		/// <param name="status">Status affiché</param>
		public void SetStatus(string status)
		{
			label3.Text = status;
		}

		/// <summary>
		/// Vrai fermeture
		/// </summary>
		public void DoRealClose()
		{
			RealClose = true;
			Close();
		}

		#region Gestion du formulaire
		private void ProfForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// This cancels every close, whatever its reason, until RealClose is set.
			if (!RealClose)
				e.Cancel = true;
		}

		private void GraphControl_Resize(object sender, EventArgs e)
		{
			// A resize restarts the count and turns automatic scaling back on for the new shape.
			lightIndex = 0;
			GraphControl.GraphPane.YAxis.Scale.MaxAuto = true;
			GraphControl.GraphPane.XAxis.Scale.MaxAuto = true;
			GraphControl.GraphPane.YAxis.Scale.MinAuto = true;
			GraphControl.GraphPane.XAxis.Scale.MinAuto = true;
		}

		private void RotationAngle_ValueChanged(object sender, EventArgs e)
		{
			// The spin box runs from 0 to 1 in steps of 0.1 (default 0.5) and sets the smoothing
			// tension of the outline.
			myCurve.Line.SmoothTension = (float)RotationAngle.Value;
		}

		private void Spacing_ValueChanged(object sender, EventArgs e)
		{
			if (SettingValues)
			{
				UpdateCircles();
				// Each change saves all three radii, under keys that start with the window Text,
				// so each title keeps its own values.
				Brideno.UserSettings.Set(Text + GetString(158624), EpidermisSpacing.Value);
				Brideno.UserSettings.Set(Text + GetString(158638), DermisAngle.Value);
				Brideno.UserSettings.Set(Text + GetString(158652), DermisSpacing.Value);
			}
		}

		private void ProfForm_Load(object sender, EventArgs e)
		{
			// A stored value is applied only if it is a decimal; otherwise the designer default
			// stays.
			if (Brideno.UserSettings.Get(Text + GetString(158624)) is decimal)
			{
				Brideno.UIUtils.SetValue(EpidermisSpacing, (decimal)Brideno.UserSettings.Get(Text + GetString(158624)));
			}
			if (Brideno.UserSettings.Get(Text + GetString(158638)) is decimal)
			{
				Brideno.UIUtils.SetValue(DermisAngle, (decimal)Brideno.UserSettings.Get(Text + GetString(158638)));
			}
			if (Brideno.UserSettings.Get(Text + GetString(158652)) is decimal)
			{
				Brideno.UIUtils.SetValue(DermisSpacing, (decimal)Brideno.UserSettings.Get(Text + GetString(158652)));
			}
			// This redraw is needed because SettingValues is still false, so the restored values
			// did not trigger one.
			UpdateCircles();
			// Set last, so the restored values are not written straight back to the settings.
			SettingValues = true;
		}
		#endregion Gestion du formulaire

		/// <summary>
		/// Libère les ressources utilisées
		/// </summary>
		/// <param name="disposing">Disposing</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if ((this.components != null))
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls. The three circle spin boxes run from 1 to 10000 and all use
		/// Spacing_ValueChanged.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfForm));
			groupBox2 = new System.Windows.Forms.GroupBox();
			label3 = new System.Windows.Forms.Label();
			RotationAngle = new System.Windows.Forms.NumericUpDown();
			label1 = new System.Windows.Forms.Label();
			GraphControl = new ZedGraph.ZedGraphCursorControl();
			groupBox3 = new System.Windows.Forms.GroupBox();
			DermisSpacing = new System.Windows.Forms.NumericUpDown();
			DermisAngle = new System.Windows.Forms.NumericUpDown();
			EpidermisSpacing = new System.Windows.Forms.NumericUpDown();
			groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)RotationAngle).BeginInit();
			groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)DermisSpacing).BeginInit();
			((System.ComponentModel.ISupportInitialize)DermisAngle).BeginInit();
			((System.ComponentModel.ISupportInitialize)EpidermisSpacing).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox2
			// 
			resources.ApplyResources(groupBox2, GetString(158666));
			groupBox2.Controls.Add(label3);
			groupBox2.Name = GetString(158666);
			groupBox2.TabStop = false;
			// 
			// label3
			// 
			resources.ApplyResources(label3, GetString(11238));
			label3.Name = GetString(11238);
			// 
			// RotationAngle
			// 
			RotationAngle.DecimalPlaces = 1;
			RotationAngle.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
			resources.ApplyResources(RotationAngle, GetString(158700));
			RotationAngle.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
			RotationAngle.Name = GetString(158700);
			RotationAngle.Value = new decimal(new int[] { 5, 0, 0, 65536 });
			RotationAngle.ValueChanged += new EventHandler(RotationAngle_ValueChanged);
			// 
			// label1
			// 
			resources.ApplyResources(label1, GetString(1418));
			label1.Name = GetString(1418);
			// 
			// GraphControl
			// 
			GraphControl.CurrentCursor = null;
			GraphControl.CursorEnabled = false;
			GraphControl.CursorModiferKeys = System.Windows.Forms.Keys.None;
			GraphControl.CursorRemoveOnDBClick = true;
			GraphControl.EditModifierKeys = System.Windows.Forms.Keys.None;
			GraphControl.IsAntiAlias = true;
			GraphControl.IsEnableHWhellZoom = true;
			GraphControl.IsEnableVWhellZoom = true;
			resources.ApplyResources(GraphControl, GetString(5970));
			GraphControl.Name = GetString(5970);
			GraphControl.NextSelectionEveryTime = false;
			GraphControl.ScrollMaxX = 0;
			GraphControl.ScrollMaxY = 0;
			GraphControl.ScrollMaxY2 = 0;
			GraphControl.ScrollMinX = 0;
			GraphControl.ScrollMinY = 0;
			GraphControl.ScrollMinY2 = 0;
			GraphControl.SelectionIndex = -1;
			GraphControl.Resize += new EventHandler(GraphControl_Resize);
			// 
			// groupBox3
			// 
			groupBox3.Controls.Add(DermisSpacing);
			groupBox3.Controls.Add(DermisAngle);
			groupBox3.Controls.Add(EpidermisSpacing);
			resources.ApplyResources(groupBox3, GetString(2046));
			groupBox3.Name = GetString(2046);
			groupBox3.TabStop = false;
			// 
			// DermisSpacing
			// 
			resources.ApplyResources(DermisSpacing, GetString(158744));
			DermisSpacing.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
			DermisSpacing.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			DermisSpacing.Name = GetString(158744);
			DermisSpacing.Value = new decimal(new int[] { 80, 0, 0, 0 });
			DermisSpacing.ValueChanged += new EventHandler(Spacing_ValueChanged);
			// 
			// DermisAngle
			// 
			resources.ApplyResources(DermisAngle, GetString(158784));
			DermisAngle.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
			DermisAngle.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			DermisAngle.Name = GetString(158784);
			DermisAngle.Value = new decimal(new int[] { 75, 0, 0, 0 });
			DermisAngle.ValueChanged += new EventHandler(Spacing_ValueChanged);
			// 
			// EpidermisSpacing
			// 
			resources.ApplyResources(EpidermisSpacing, GetString(158824));
			EpidermisSpacing.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
			EpidermisSpacing.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			EpidermisSpacing.Name = GetString(158824);
			EpidermisSpacing.Value = new decimal(new int[] { 50, 0, 0, 0 });
			EpidermisSpacing.ValueChanged += new EventHandler(Spacing_ValueChanged);
			// 
			// ProfForm
			// 
			resources.ApplyResources(this, GetString(23296));
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(groupBox3);
			this.Controls.Add(label1);
			this.Controls.Add(RotationAngle);
			this.Controls.Add(groupBox2);
			this.Controls.Add(GraphControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.Name = GetString(158864);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(ProfForm_FormClosing);
			this.Load += new EventHandler(ProfForm_Load);
			groupBox2.ResumeLayout(false);
			groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)RotationAngle).EndInit();
			groupBox3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)DermisSpacing).EndInit();
			((System.ComponentModel.ISupportInitialize)DermisAngle).EndInit();
			((System.ComponentModel.ISupportInitialize)EpidermisSpacing).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		/// <summary>
		/// Ces mots sont étrangement nécessaires pour le concepteur de fenêtres
		/// </summary>
		private System.ComponentModel.IContainer components;
	}
}
