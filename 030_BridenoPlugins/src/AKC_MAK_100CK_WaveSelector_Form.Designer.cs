using System;
using System.Windows.Forms;
namespace Brideno.Plugins
{
   partial class AKC_MAK_100CK_WaveSelector_Form
   {
      private System.ComponentModel.IContainer components;
      private FlowLayoutPanel wavesPanel;
      private Button cancelButton;
      private Button okButton;
      private ComboBox wavesCfgComboBox;
      private Label wavesCfgLabel;
      private AKC_MAK_100CK_WAVE_SELECTOR_Control wave1Selector;
      private AKC_MAK_100CK_WAVE_SELECTOR_Control wave2Selector;
      private AKC_MAK_100CK_WAVE_SELECTOR_Control wave3Selector;
      private AKC_MAK_100CK_WAVE_SELECTOR_Control wave4Selector;

      /// <summary>
      /// The combo box is disabled and wave4Selector starts hidden, so only the first three
      /// selectors show.
      /// </summary>
      private void InitializeComponent()
      {
         this.wavesPanel = new FlowLayoutPanel();
         this.wave1Selector = new AKC_MAK_100CK_WAVE_SELECTOR_Control();
         this.wave2Selector = new AKC_MAK_100CK_WAVE_SELECTOR_Control();
         this.wave3Selector = new AKC_MAK_100CK_WAVE_SELECTOR_Control();
         this.wave4Selector = new AKC_MAK_100CK_WAVE_SELECTOR_Control();
         this.cancelButton = new Button();
         this.okButton = new Button();
         this.wavesCfgComboBox = new ComboBox();
         this.wavesCfgLabel = new Label();
         this.wavesPanel.SuspendLayout();
         this.SuspendLayout();

         this.wavesPanel.Controls.Add(this.wave1Selector);
         this.wavesPanel.Controls.Add(this.wave2Selector);
         this.wavesPanel.Controls.Add(this.wave3Selector);
         this.wavesPanel.Controls.Add(this.wave4Selector);
         this.wavesPanel.FlowDirection = FlowDirection.TopDown;
         this.wavesPanel.Location = new System.Drawing.Point(12, 58);
         this.wavesPanel.Name = "wavesPanel";
         this.wavesPanel.Size = new System.Drawing.Size(235, 308);
         this.wavesPanel.TabIndex = 0;
         this.wavesPanel.WrapContents = false;

         this.wave1Selector.Location = new System.Drawing.Point(3, 10);
         this.wave1Selector.Margin = new Padding(3, 10, 3, 3);
         this.wave1Selector.Name = "wave1Selector";
         this.wave1Selector.Size = new System.Drawing.Size(219, 63);
         this.wave1Selector.TabIndex = 0;
         this.wave1Selector.WaveName = "Wave 1";

         this.wave2Selector.Location = new System.Drawing.Point(3, 86);
         this.wave2Selector.Margin = new Padding(3, 10, 3, 3);
         this.wave2Selector.Name = "wave2Selector";
         this.wave2Selector.Size = new System.Drawing.Size(219, 63);
         this.wave2Selector.TabIndex = 1;
         this.wave2Selector.WaveName = "Wave 2";

         this.wave3Selector.Location = new System.Drawing.Point(3, 162);
         this.wave3Selector.Margin = new Padding(3, 10, 3, 3);
         this.wave3Selector.Name = "wave3Selector";
         this.wave3Selector.Size = new System.Drawing.Size(219, 63);
         this.wave3Selector.TabIndex = 2;
         this.wave3Selector.WaveName = "Wave 3";

         this.wave4Selector.Location = new System.Drawing.Point(3, 238);
         this.wave4Selector.Margin = new Padding(3, 10, 3, 3);
         this.wave4Selector.Name = "wave4Selector";
         this.wave4Selector.Size = new System.Drawing.Size(219, 63);
         this.wave4Selector.TabIndex = 3;
         this.wave4Selector.Visible = false;
         this.wave4Selector.WaveName = "Wave 4";

         this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
         this.cancelButton.Location = new System.Drawing.Point(167, 389);
         this.cancelButton.Name = "cancelButton";
         this.cancelButton.Size = new System.Drawing.Size(75, 23);
         this.cancelButton.TabIndex = 1;
         this.cancelButton.Text = "Cancel";
         this.cancelButton.UseVisualStyleBackColor = true;
         this.cancelButton.Click += new EventHandler(this.cancelButton_Click);

         this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
         this.okButton.Location = new System.Drawing.Point(86, 389);
         this.okButton.Name = "okButton";
         this.okButton.Size = new System.Drawing.Size(75, 23);
         this.okButton.TabIndex = 2;
         this.okButton.Text = "OK";
         this.okButton.UseVisualStyleBackColor = true;
         this.okButton.Click += new EventHandler(this.okButton_Click);

         this.wavesCfgComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
         this.wavesCfgComboBox.Enabled = false;
         this.wavesCfgComboBox.FormattingEnabled = true;
         this.wavesCfgComboBox.Items.AddRange(new object[] {
            "One",
            "Two",
            "Four"});
         this.wavesCfgComboBox.Location = new System.Drawing.Point(18, 31);
         this.wavesCfgComboBox.Name = "wavesCfgComboBox";
         this.wavesCfgComboBox.Size = new System.Drawing.Size(166, 21);
         this.wavesCfgComboBox.TabIndex = 4;
         this.wavesCfgComboBox.SelectedIndexChanged += new EventHandler(this.wavesCfgComboBox_SelectedIndexChanged);

         this.wavesCfgLabel.AutoSize = true;
         this.wavesCfgLabel.Location = new System.Drawing.Point(18, 15);
         this.wavesCfgLabel.Name = "wavesCfgLabel";
         this.wavesCfgLabel.Size = new System.Drawing.Size(42, 13);
         this.wavesCfgLabel.TabIndex = 5;
         this.wavesCfgLabel.Text = "Waves";

         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(254, 424);
         this.Controls.Add(this.wavesCfgLabel);
         this.Controls.Add(this.wavesCfgComboBox);
         this.Controls.Add(this.okButton);
         this.Controls.Add(this.cancelButton);
         this.Controls.Add(this.wavesPanel);
         this.FormBorderStyle = FormBorderStyle.FixedSingle;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "AKC_MAK_100CK_WaveSelector_Form";
         this.Text = "Wave selector";
         this.wavesPanel.ResumeLayout(false);
         this.ResumeLayout(false);
         this.PerformLayout();
      }
   }
}
