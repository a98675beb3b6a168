/*
 * Window that shows key/value readings alongside a vacuum-density notice. The constructor shows a
 * date VakuumPeriod days before today as the last vacuum control. SetData pushes readings into
 * keyValueControl. RealClose sets realClosing before closing, and OnHideHandler reads that flag to
 * decide whether to just hide the window.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Plugins
{
	public class AMK2000SKU_Form : Form
	{
		public AMK2000SKU_Form()
		{
			this.InitializeComponent();
			DateTime now = DateTime.Now;
			// Starts from today's midnight, so with VakuumPeriod 7 on the 10th this gives the 3rd
			// at 00:00.
			DateTime dateTime = new DateTime(now.Year, now.Month, now.Day).AddDays((double)(-AMK2000.StatSlot.VakuumPeriod));
			this.keyValueControl.LabelFormat = string.Format("Последний контроль вакуумной плотности был проведен:");
			this.keyValueControl.ValueFormat = string.Format("{0:D}", dateTime);
			// Adding the period back gives today's midnight, so the date test passes any time
			// after midnight; the checkbox is then forced on and locked whenever UseVakuumControl
			// is set.
			if (now > dateTime.AddDays((double)AMK2000.StatSlot.VakuumPeriod) && AMK2000.RegisterSettingsMain.UseVakuumControl)
			{
				this.vacuumCheckBox.Checked = true;
				this.vacuumCheckBox.Enabled = false;
				this.vacuumCheckBox.Text = "Температура в камере выше установленных значений. Установление режима \"\"ОБРАБОТКА\"\" невозможно";
			}
		}

		public void SetData(KeyValueItem[] vals)
		{
			this.keyValueControl.Values = vals;
		}

		public void RealClose()
		{
			// The flag is set before Close so handlers running during the close see a real close
			// rather than a hide request.
			this.realClosing = true;
			this.Close();
		}

		private void OnFormClosingHandler(object sender, FormClosingEventArgs e)
		{
		}

		private void OnHideHandler(object sender, EventArgs e)
		{
			if (!this.realClosing && this.vacuumPanel.Visible)
			{
				this.Hide();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(AMK2000SKU_Form));
			this.headerPanel = new Panel();
			this.basePanel = new Panel();
			this.vacuumPanel = new Panel();
			this.vacuumCheckBox = new CheckBox();
			this.vacuumLabel = new Label();
			this.keyValueControl = new KeyValueControl();
			this.basePanel.SuspendLayout();
			this.vacuumPanel.SuspendLayout();
			this.SuspendLayout();
			this.headerPanel.TabIndex = 0;
			this.headerPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.basePanel.Dock = DockStyle.Top;
			this.basePanel.BackgroundImage = (Image)componentResourceManager.GetObject("miniSkuBasePan");
			this.vacuumPanel.Anchor = AnchorStyles.None;
			this.vacuumPanel.BorderStyle = BorderStyle.FixedSingle;
			this.vacuumPanel.Location = new Point(88, 148);
			this.vacuumPanel.Controls.Add(this.vacuumCheckBox);
			this.vacuumPanel.Controls.Add(this.vacuumLabel);
			this.vacuumCheckBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.vacuumCheckBox.Location = new Point(3, 68);
			this.vacuumCheckBox.TabIndex = 0;
			this.vacuumCheckBox.Size = new Size(80, 20);
			this.vacuumLabel.Anchor = AnchorStyles.Top;
			this.vacuumLabel.Text = "Последний контроль вакуумной плотности был проведен:";
			this.vacuumLabel.Location = new Point(6, 4);
			this.vacuumLabel.TabIndex = 3;
			this.vacuumLabel.Size = new Size(120, 30);
			this.keyValueControl.Margin = Padding.Empty;
			this.basePanel.Controls.Add(this.vacuumPanel);
			this.Controls.Add(this.keyValueControl);
			this.Controls.Add(this.headerPanel);
			this.Controls.Add(this.basePanel);
			this.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
			this.ClientSize = new Size(300, 250);
			this.FormClosing += new FormClosingEventHandler(this.OnFormClosingHandler);
			this.basePanel.ResumeLayout(false);
			this.vacuumPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private bool realClosing;

		private IContainer components;

		private Panel headerPanel;

		private Panel basePanel;

		private Panel vacuumPanel;

		private KeyValueControl keyValueControl;

		private Label vacuumLabel;

		private CheckBox vacuumCheckBox;
	}
}
