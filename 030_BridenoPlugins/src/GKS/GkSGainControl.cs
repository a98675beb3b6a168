/*
 * Hosts the gain setting and calibration panel for the GKS plugin. The constructor loads the
 * stored gain into the numeric box and pushes it to the device at once. The apply button saves the
 * gain to the configuration and pushes it again, both through SendGain. The embedded calibration
 * control raises StartCalibration, which is forwarded with its count to the plugin, and progress
 * comes back through SetCalibrationStatus and CalibrationComplited. AddStandardGain adds the
 * connected registrator's own gain control below, and SetStatus shows a mode code as coloured
 * text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brideno;

namespace Brideno.Plugins.GKS
{
    public partial class GKSGainControl : UserControl
    {
        PriborConfig config;
        BaseGKS gksPlugin;
        System.ComponentModel.IContainer components;
        System.Windows.Forms.GroupBox gainGroupBox;
        System.Windows.Forms.Button applyGainButton;
        System.Windows.Forms.NumericUpDown gainNumericUpDown;
        System.Windows.Forms.Label statusLabel;
        SpecClbControl specClbControl;
        System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        System.Windows.Forms.Panel standardGainPanel;

        public PriborConfig CFG 
        {
            set { config = value; }
            get { return config; }
        }

        /// <summary>
        /// With noGain set, the gain box is hidden and nothing is read or sent; otherwise the
        /// stored gain is loaded and sent only when a configuration was given.
        /// </summary>
        public GKSGainControl(PriborConfig cfg, BaseGKS plugin, bool noGain)
        {
            InitializeComponent();
            
            CFG = cfg;
            gksPlugin = plugin;
            if (CFG != null && !noGain)
            {
                UIUtils.SetValue(gainNumericUpDown, CFG.GKSGain);
                SendGain();
            }
            if (noGain)
            {
                gainGroupBox.Visible = false;
            }
        }

        public GKSGainControl(PriborConfig cfg, BaseGKS plugin)
            : this(cfg, plugin, false)
        {
        }

        public void EnableCalibration(bool enable)
        {
            specClbControl.Enabled = enable;
            
        }

        public void SetRecording(bool on)
        {
        }

        /// <summary>
        /// Adds nothing when no registrator is connected or when its gain object is not a Control.
        /// </summary>
        public void AddStandardGain()
        {
            
                if (Registrator.CurrentConnected)
                {
                    Control gainControl;
                    gainControl = Registrator.Current.GetGainControl() as Control;
                    if (gainControl != null)
                        standardGainPanel.Controls.Add(gainControl); 
                }
        }

        /// <summary>
        /// The value is sent even without a configuration; it is just not persisted.
        /// </summary>
        private void applyGainButton_Click(object sender, EventArgs e)
        {
            if (CFG != null)
            {
                CFG.GKSGain = (int)gainNumericUpDown.Value;
                CFG.Save();
            }
            SendGain();
        }

        /// <summary>
        /// Code 0 shows in green; codes 1, 2 and any other code show in red.
        /// </summary>
        public void SetStatus(int v)
        {
            System.Windows.Forms.Label label;
            label = statusLabel;
            label.Visible = true;
            switch (v)
            {
                case 0:
                    {
                        label.Text = "Выкл";
                        label.ForeColor = Color.Green;
                        break;
                    }
                case 1:
                    {
                        label.Text = "Калибровка";
                        label.ForeColor = Color.Red;
                        break;
                    }
                case 2:
                    {
                        label.Text = "Impedans";
                        label.ForeColor = Color.Red;
                        break;
                    }
                default:
                    {
                        label.Text = "Неизвестно";
                        label.ForeColor = Color.Red;
                        break;
                    }
            }
            
        }

        /// <summary>
        /// The gain is 0 to 255, as limited in the designer. It goes into the high byte of the
        /// first argument with 1 in the low byte, so a gain of 10 gives 2561.
        /// </summary>
        void SendGain()
        {
            int gain;
            gain = (int)gainNumericUpDown.Value;
            Registrator.SendParam((gain << 8) + 1, 164, gain);
             
        }

        private void specClbControl_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Only a SpecClbControl sender is handled; its ClbCount becomes the count passed to the
        /// plugin.
        /// </summary>
        private void specClbControl_StartCalibration(object sender, EventArgs e)
        {
            int count;
            if ((sender is SpecClbControl))
            {
                count = (sender as SpecClbControl).ClbCount;
                gksPlugin.StartCalibration(count);

            }
        }

        public void SetCalibrationStatus(int count)
        {
            specClbControl.SetStaus(count);
        }

        public void CalibrationComplited()
        {
            specClbControl.CalibrationComplited();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources;
            resources = new System.ComponentModel.ComponentResourceManager(typeof(GKSGainControl));
            gainGroupBox = new System.Windows.Forms.GroupBox();
            applyGainButton = new System.Windows.Forms.Button();
            gainNumericUpDown = new System.Windows.Forms.NumericUpDown();
            statusLabel = new System.Windows.Forms.Label();
            specClbControl = new SpecClbControl();
            tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            standardGainPanel = new System.Windows.Forms.Panel();
            gainGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(gainNumericUpDown)).BeginInit();
            tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();

            resources.ApplyResources(gainGroupBox, "gainGroupBox");
            gainGroupBox.Controls.Add(applyGainButton);
            gainGroupBox.Controls.Add(gainNumericUpDown);
            gainGroupBox.Name = "gainGroupBox";
            gainGroupBox.TabStop = false;

            resources.ApplyResources(applyGainButton, "applyGainButton");
            applyGainButton.Name = "applyGainButton";
            applyGainButton.UseVisualStyleBackColor = true;
            applyGainButton.Click += new System.EventHandler(applyGainButton_Click);

            resources.ApplyResources(gainNumericUpDown, "gainNumericUpDown");
            gainNumericUpDown.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            gainNumericUpDown.Name = "gainNumericUpDown";

            resources.ApplyResources(statusLabel, "statusLabel");
            statusLabel.Name = "statusLabel";

            resources.ApplyResources(specClbControl, "specClbControl");
            specClbControl.Name = "specClbControl";
            specClbControl.StartCalibration += new System.EventHandler<System.EventArgs>(specClbControl_StartCalibration);
            specClbControl.Load += new System.EventHandler(specClbControl_Load);

            resources.ApplyResources(tableLayoutPanel, "tableLayoutPanel");
            tableLayoutPanel.Controls.Add(gainGroupBox, 0, 0);
            tableLayoutPanel.Controls.Add(specClbControl, 0, 2);
            tableLayoutPanel.Controls.Add(statusLabel, 0, 1);
            tableLayoutPanel.Controls.Add(standardGainPanel, 0, 3);
            tableLayoutPanel.Name = "tableLayoutPanel";

            resources.ApplyResources(standardGainPanel, "standardGainPanel");
            standardGainPanel.Name = "standardGainPanel";

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(tableLayoutPanel);
            this.Name = "GKSGainControl";
            gainGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(gainNumericUpDown)).EndInit();
            tableLayoutPanel.ResumeLayout(false);
            tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
           
        }
    }
}
