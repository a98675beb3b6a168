using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Brideno.Registration;

namespace Brideno.Plugins
{
    /// <summary>
    /// Panel for one tool: labels for name, mnemonic and address, and buttons whose enabled states
    /// follow the last action.
    /// </summary>
    public class AKC_OpenCloseControl : UserControl
    {
        public int Adress;
        public string ToolName;
        public string Mnem;

        private IContainer components;
        private Button openButton;
        private Button closeButton;
        private Label stateLabel;
        private Button cancelButton;
        private Label nameLabel;
        private Label addressLabel;
        private Label mnemLabel;

        public AKC_OpenCloseControl()
        {
            InitializeComponent();
        }

        public void SetData(RegistredData data)
        {
        }

        private void openButton_Click(object sender, EventArgs e)
        {
            Open();
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private int Address
        {
            get { return Adress; }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Cancel();
        }

        /// <summary>
        /// Fields must be set before Load fires; values assigned later never reach the labels.
        /// </summary>
        private void AKC_OpenCloseControl_Load(object sender, EventArgs e)
        {
            nameLabel.Text = ToolName;
            mnemLabel.Text = Mnem;
            addressLabel.Text = Address.ToString();
        }

        /// <summary>
        /// After Open only Close stays available; after Close only Open; Cancel enables both.
        /// </summary>
        public void Open()
        {
            openButton.Enabled = false;
            closeButton.Enabled = true;
        }

        public void Close()
        {
            openButton.Enabled = true;
            closeButton.Enabled = false;
        }

        public void Cancel()
        {
            openButton.Enabled = true;
            closeButton.Enabled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            this.openButton = new Button();
            this.closeButton = new Button();
            this.stateLabel = new Label();
            this.cancelButton = new Button();
            this.nameLabel = new Label();
            this.addressLabel = new Label();
            this.mnemLabel = new Label();
            this.SuspendLayout();
            // 
            // openButton
            // 
            this.openButton.Location = new Point(3, 45);
            this.openButton.Name = "openButton";
            this.openButton.Size = new Size(75, 23);
            this.openButton.TabIndex = 0;
            this.openButton.Text = "Open";
            this.openButton.UseVisualStyleBackColor = true;
            this.openButton.Click += new EventHandler(this.openButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Location = new Point(84, 45);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new Size(75, 23);
            this.closeButton.TabIndex = 1;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new EventHandler(this.closeButton_Click);
            // 
            // stateLabel
            // 
            this.stateLabel.AutoSize = true;
            this.stateLabel.Location = new Point(3, 25);
            this.stateLabel.Name = "stateLabel";
            this.stateLabel.Size = new Size(0, 13);
            this.stateLabel.TabIndex = 2;
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new Point(165, 45);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new Point(3, 5);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new Size(0, 13);
            this.nameLabel.TabIndex = 4;
            // 
            // addressLabel
            // 
            this.addressLabel.AutoSize = true;
            this.addressLabel.Location = new Point(165, 5);
            this.addressLabel.Name = "addressLabel";
            this.addressLabel.Size = new Size(0, 13);
            this.addressLabel.TabIndex = 5;
            // 
            // mnemLabel
            // 
            this.mnemLabel.AutoSize = true;
            this.mnemLabel.Location = new Point(84, 5);
            this.mnemLabel.Name = "mnemLabel";
            this.mnemLabel.Size = new Size(0, 13);
            this.mnemLabel.TabIndex = 6;
            // 
            // AKC_OpenCloseControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.mnemLabel);
            this.Controls.Add(this.addressLabel);
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.stateLabel);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.openButton);
            this.Name = "AKC_OpenCloseControl";
            this.Size = new Size(245, 72);
            this.Load += new EventHandler(this.AKC_OpenCloseControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
