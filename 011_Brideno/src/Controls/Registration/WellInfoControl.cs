/*
 * Edits a WellInfo in three property grids (general data, exam list, and its GeoPoint) and
 * rebuilds the exam list from a coordinate search. Setting SelectedWellInfo binds every grid to
 * the same object and runs the geo-point handler once. That handler, and AddExamList, search
 * around the point's X/Y, pass the results through ReferInfoData.GetData and GeoSearch, and merge
 * them with the existing entries flagged IsReferConcilium.
 */
namespace Brideno.Controls.Registration
{
	using Brideno.Registration;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.IO;
	using System.Linq;
	using System.Runtime.CompilerServices;
	using System.Windows.Forms;

	public partial class WellInfoControl : UserControl
	{
		/// <summary>
		/// Shared by all three grids and both rebuild methods, and null until SelectedWellInfo is
		/// assigned.
		/// </summary>
		private WellInfo wellInfo;
		private IContainer components;
		private TabControl tabControl1;
		private TabPage tabWellInfo;
		private PropertyGrid WellInfoProperties;
		private TabPage tabReferList;
		private PropertyGrid ReferListProperties;
		private TabPage tabAutoRefer;
		private GroupBox ReferListGroupBox;
		private GroupBox OneGisGroupBox;
		private Button btnOK;
		private TabPage tabPage1;
		private PropertyGrid GeoPointProperties;

		public WellInfoControl()
		{
			this.InitializeComponent();
		}

		private void AddExamList(ReferInfo currentRefer)
		{
            var gisQueryConfig = new GisQueryConfig(Brideno.Configuration.EntryPoint.Instance.GisConfiguration);

            // The overload taking a base URL is used only when the GIS configuration supplies a
            // non-blank one. Each call gets a fresh random path under the temp folder.
            var searcher = !string.IsNullOrWhiteSpace(gisQueryConfig.BaseUrl) ?
                            new List<CoordinateInfo>().Search(gisQueryConfig.BaseUrl, Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), this.wellInfo.GeoPoint.X, this.wellInfo.GeoPoint.Y, geoPoint: this.GeoPointProperties.SelectedObject as GeoPoint, maxValues: Config.Instance.MaxPoints) :
                            new GeoControlSearch<CoordinateInfo>().Search(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), this.wellInfo.GeoPoint.X, this.wellInfo.GeoPoint.Y, geoPoint: this.GeoPointProperties.SelectedObject as GeoPoint, maxValues: Config.Instance.MaxPoints);

            // ToList materialises the merge before Clear, because the query still reads ExamList.
            // Union also drops entries that compare equal. Example: existing A (concilium,
            // NumOrder 3) and B (not concilium) plus search result C (NumOrder 1) become C, A.
            var examList = (from en in this.wellInfo.ExamList where en.IsReferConcilium select en).Union(this.GeoSearch(searcher.Select(ReferInfoData.GetData).ToList())).Union(currentRefer != null ? new ReferEntry[] { currentRefer } : new ReferEntry[0]).ToList();
            this.wellInfo.ExamList.Clear();
            foreach (var nextRefer in from en in examList where en != null orderby en.NumOrder select en)
            {
                this.wellInfo.ExamList.Add(nextRefer);
            }
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void GeoPointProperties_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
            // Always uses the overload without a base URL, whatever the GIS configuration says.
            var searcher = new List<CoordinateInfo>().Search(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), this.wellInfo.GeoPoint.X, this.wellInfo.GeoPoint.Y, this.GeoPointProperties.SelectedObject as GeoPoint, Config.Instance.MaxPoints);

            // Unlike AddExamList, no extra refer entry is merged in here.
            var examList = (from en in this.wellInfo.ExamList where en.IsReferConcilium select en).Union(this.GeoSearch(searcher.Select(ReferInfoData.GetData).ToList())).ToList();
            this.wellInfo.ExamList.Clear();
            foreach (var nextRefer in from en in examList where en != null orderby en.NumOrder select en)
            {
                this.wellInfo.ExamList.Add(nextRefer);
            }
            // RemainExamList is not cleared here; entries it does not yet hold are added to it.
            foreach (var nextRefer in from en in examList where en != null && !this.wellInfo.RemainExamList.Contains(en) orderby en.NumOrder select en)
            {
                this.wellInfo.RemainExamList.Add(nextRefer);
            }
        }

		private void InitializeComponent()
		{
			this.components = new Container();
			this.tabControl1 = new TabControl();
			this.tabWellInfo = new TabPage();
			this.WellInfoProperties = new PropertyGrid();
			this.tabReferList = new TabPage();
			this.ReferListGroupBox = new GroupBox();
			this.ReferListProperties = new PropertyGrid();
			this.tabAutoRefer = new TabPage();
			this.OneGisGroupBox = new GroupBox();
			this.GeoPointProperties = new PropertyGrid();
			this.btnOK = new Button();
			this.tabPage1 = new TabPage();
			this.tabControl1.SuspendLayout();
			this.tabWellInfo.SuspendLayout();
			this.tabReferList.SuspendLayout();
            this.ReferListGroupBox.SuspendLayout();
			this.tabAutoRefer.SuspendLayout();
			this.OneGisGroupBox.SuspendLayout();
			base.SuspendLayout();
			this.tabControl1.Controls.Add(this.tabWellInfo);
			this.tabControl1.Controls.Add(this.tabReferList);
			this.tabControl1.Controls.Add(this.tabAutoRefer);
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Dock = DockStyle.Fill;
			this.tabControl1.Location = new Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new Size(0x160, 0x130);
			this.tabControl1.TabIndex = 0;
			this.tabWellInfo.Controls.Add(this.WellInfoProperties);
			this.tabWellInfo.Location = new Point(4, 0x16);
			this.tabWellInfo.Name = "tabWellInfo";
			this.tabWellInfo.Padding = new Padding(3);
			this.tabWellInfo.Size = new Size(0x158, 0x106);
			this.tabWellInfo.TabIndex = 2;
			this.tabWellInfo.Text = "Общие сведения";
			this.tabWellInfo.UseVisualStyleBackColor = true;
			this.WellInfoProperties.Dock = DockStyle.Fill;
			this.WellInfoProperties.HelpVisible = false;
			this.WellInfoProperties.Location = new Point(3, 3);
			this.WellInfoProperties.Name = "WellInfoProperties";
			this.WellInfoProperties.PropertySort = PropertySort.Categorized;
			this.WellInfoProperties.SelectedObject = this.wellInfo;
			this.WellInfoProperties.Size = new Size(0x152, 0xfc);
			this.WellInfoProperties.TabIndex = 12;
			this.WellInfoProperties.ToolbarVisible = false;
			this.WellInfoProperties.UseCompatibleTextRendering = true;
			this.tabReferList.Controls.Add(this.ReferListGroupBox);
			this.tabReferList.Location = new Point(4, 0x16);
			this.tabReferList.Name = "tabReferList";
			this.tabReferList.Size = new Size(0x158, 0x106);
			this.tabReferList.TabIndex = 3;
			this.tabReferList.Text = "Перечень исследований";
			this.tabReferList.UseVisualStyleBackColor = true;
			this.ReferListGroupBox.Controls.Add(this.ReferListProperties);
			this.ReferListGroupBox.Dock = DockStyle.Fill;
			this.ReferListGroupBox.Location = new Point(0, 0);
			this.ReferListGroupBox.Name = "ReferListGroupBox";
			this.ReferListGroupBox.Size = new Size(0x158, 0x106);
			this.ReferListGroupBox.TabIndex = 0;
			this.ReferListGroupBox.TabStop = false;
			this.ReferListProperties.Dock = DockStyle.Fill;
			this.ReferListProperties.HelpVisible = false;
			this.ReferListProperties.Location = new Point(3, 0x10);
			this.ReferListProperties.Name = "ReferListProperties";
			this.ReferListProperties.PropertySort = PropertySort.Categorized;
			this.ReferListProperties.SelectedObject = this.wellInfo;
			this.ReferListProperties.Size = new Size(0x152, 0xf3);
			this.ReferListProperties.TabIndex = 12;
			this.ReferListProperties.ToolbarVisible = false;
			this.ReferListProperties.UseCompatibleTextRendering = true;
            this.tabAutoRefer.Controls.Add(this.OneGisGroupBox);
			this.tabAutoRefer.Location = new Point(4, 0x16);
			this.tabAutoRefer.Name = "tabAutoRefer";
			this.tabAutoRefer.Size = new Size(0x158, 0x106);
			this.tabAutoRefer.TabIndex = 4;
			this.tabAutoRefer.Text = "Поиск ГМ";
			this.tabAutoRefer.UseVisualStyleBackColor = true;
			this.OneGisGroupBox.Controls.Add(this.GeoPointProperties);
			this.OneGisGroupBox.Dock = DockStyle.Fill;
			this.OneGisGroupBox.Location = new Point(0, 0);
			this.OneGisGroupBox.Name = "OneGisGroupBox";
			this.OneGisGroupBox.Size = new Size(0x158, 0x106);
			this.OneGisGroupBox.TabIndex = 0;
			this.OneGisGroupBox.TabStop = false;
			this.GeoPointProperties.Dock = DockStyle.Fill;
			this.GeoPointProperties.HelpVisible = false;
			this.GeoPointProperties.Location = new Point(3, 0x10);
			this.GeoPointProperties.Name = "GeoPointProperties";
			this.GeoPointProperties.PropertySort = PropertySort.Categorized;
			this.GeoPointProperties.SelectedObject = null;
			this.GeoPointProperties.Size = new Size(0x152, 0xf3);
			this.GeoPointProperties.TabIndex = 1;
			this.GeoPointProperties.ToolbarVisible = false;
			this.GeoPointProperties.UseCompatibleTextRendering = true;
			this.GeoPointProperties.PropertyValueChanged += new PropertyValueChangedEventHandler(this.GeoPointProperties_PropertyValueChanged);
			this.btnOK.Dock = DockStyle.Bottom;
			this.btnOK.Location = new Point(0, 0x130);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(0x160, 0x18);
			this.btnOK.TabIndex = 0x17;
			this.btnOK.Text = "Сохранить";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new EventHandler(this.BtnOK_Click);
			this.tabPage1.Location = new Point(4, 0x16);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new Size(0x158, 0x106);
			this.tabPage1.TabIndex = 5;
			this.tabPage1.Text = "Неполнота";
			this.tabPage1.UseVisualStyleBackColor = true;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.tabControl1);
			base.Controls.Add(this.btnOK);
			base.Name = "WellInfoControl";
			base.Size = new Size(0x160, 0x148);
			this.tabControl1.ResumeLayout(false);
			this.tabWellInfo.ResumeLayout(false);
			this.tabReferList.ResumeLayout(false);
			this.ReferListGroupBox.ResumeLayout(false);
			this.tabAutoRefer.ResumeLayout(false);
			this.OneGisGroupBox.ResumeLayout(false);
			base.ResumeLayout(false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BtnOK_Click(object sender, EventArgs e)
		{
		}

		public WellInfo SelectedWellInfo
		{
			get
			{
				return this.wellInfo;
			}
			set
			{
                // Runs on every assignment, so the fourth tab is never shown once a well is
                // selected.
                this.tabControl1.TabPages.Remove(this.tabPage1);
				this.wellInfo = value;
				this.WellInfoProperties.SelectedObject = value;
				this.ReferListProperties.SelectedObject = value;
				// The value must not be null, because its GeoPoint is read here.
				this.GeoPointProperties.SelectedObject = value.GeoPoint;
                // Null sender and args are harmless because the handler reads neither. This runs
                // an initial search as soon as a well is assigned.
                this.GeoPointProperties_PropertyValueChanged(null, null);
            }
		}
	}
}
