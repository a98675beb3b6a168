namespace Brideno
{
    partial class HorizTestForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HorizTestForm));
            this.DataB_Control = new Brideno.Controls.Registration.KBKAListControl();
            this.BBR_Params_keyValueControl = new Brideno.KeyValueControl();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.DataType_comboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.StartTest_button = new System.Windows.Forms.Button();
            this.Test_label = new System.Windows.Forms.Label();
            this.horizConnectedDeviceInfoControl1 = new Brideno.Controls.Registrators.HorizConnectedDeviceInfoControl();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // DataB_Control
            // 
            this.DataB_Control.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left))));
            this.DataB_Control.Cfg = null;
            this.DataB_Control.ChannelsName = "kb";
            this.DataB_Control.Data = new ushort[0];
            this.DataB_Control.Location = new System.Drawing.Point(3, 37);
            this.DataB_Control.Margin = new System.Windows.Forms.Padding(3, 3, 30, 20);
            this.DataB_Control.Name = "DataB_Control";
            this.DataB_Control.Size = new System.Drawing.Size(339, 566);
            this.DataB_Control.TabIndex = 32;
            // 
            // BBR_Params_keyValueControl
            // 
            this.BBR_Params_keyValueControl.Location = new System.Drawing.Point(353, 37);
            this.BBR_Params_keyValueControl.Name = "BBR_Params_keyValueControl";
            this.BBR_Params_keyValueControl.Size = new System.Drawing.Size(410, 234);
            this.BBR_Params_keyValueControl.SuportsColors = false;
            this.BBR_Params_keyValueControl.TabIndex = 33;
            this.BBR_Params_keyValueControl.UnitVisivble = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBox1.Controls.Add(this.DataType_comboBox);
            this.groupBox1.Location = new System.Drawing.Point(353, 552);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(161, 51);
            this.groupBox1.TabIndex = 34;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Тип отображения";
            // 
            // DataType_comboBox
            // 
            this.DataType_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DataType_comboBox.FormattingEnabled = true;
            this.DataType_comboBox.Items.AddRange(new object[] {
            "От прибора",
            "После обработки"});
            this.DataType_comboBox.Location = new System.Drawing.Point(6, 19);
            this.DataType_comboBox.Name = "DataType_comboBox";
            this.DataType_comboBox.Size = new System.Drawing.Size(149, 21);
            this.DataType_comboBox.TabIndex = 25;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(93, 13);
            this.label1.TabIndex = 35;
            this.label1.Text = "Данные прибора";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(360, 12);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 13);
            this.label2.TabIndex = 36;
            this.label2.Text = "Данные регистратора";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.StartTest_button);
            this.groupBox2.Controls.Add(this.Test_label);
            this.groupBox2.Location = new System.Drawing.Point(359, 293);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(102, 93);
            this.groupBox2.TabIndex = 37;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Тест связи";
            // 
            // StartTest_button
            // 
            this.StartTest_button.Location = new System.Drawing.Point(11, 24);
            this.StartTest_button.Name = "StartTest_button";
            this.StartTest_button.Size = new System.Drawing.Size(75, 23);
            this.StartTest_button.TabIndex = 1;
            this.StartTest_button.Text = "Начать";
            this.StartTest_button.UseVisualStyleBackColor = true;
            this.StartTest_button.Click += new System.EventHandler(this.StartTest_button_Click);
            // 
            // Test_label
            // 
            this.Test_label.AutoSize = true;
            this.Test_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Test_label.Location = new System.Drawing.Point(33, 59);
            this.Test_label.Name = "Test_label";
            this.Test_label.Size = new System.Drawing.Size(27, 20);
            this.Test_label.TabIndex = 0;
            this.Test_label.Text = "---";
            // 
            // horizConnectedDeviceInfoControl1
            // 
            this.horizConnectedDeviceInfoControl1.Location = new System.Drawing.Point(467, 293);
            this.horizConnectedDeviceInfoControl1.Name = "horizConnectedDeviceInfoControl1";
            this.horizConnectedDeviceInfoControl1.Size = new System.Drawing.Size(296, 159);
            this.horizConnectedDeviceInfoControl1.TabIndex = 38;
            // 
            // HorizTestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(770, 607);
            this.Controls.Add(this.horizConnectedDeviceInfoControl1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.BBR_Params_keyValueControl);
            this.Controls.Add(this.DataB_Control);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "HorizTestForm";
            this.Text = "Горизонталь. Тест прибора.";
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Controls.Registration.KBKAListControl DataB_Control;
        private KeyValueControl BBR_Params_keyValueControl;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox DataType_comboBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button StartTest_button;
        private System.Windows.Forms.Label Test_label;
        private Controls.Registrators.HorizConnectedDeviceInfoControl horizConnectedDeviceInfoControl1;
    }
}
