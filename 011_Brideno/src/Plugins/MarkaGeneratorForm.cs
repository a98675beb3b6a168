/*
 * Declares a Windows Forms window with fields for group boxes, buttons and value-item controls.
 * The constructor runs InitializeComponent, and Dispose releases the components container before
 * handing off to the base form's cleanup.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Net.Sockets;


namespace Brideno.Plugins
{
    public class MarkaGeneratorForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Container released by Dispose; it stays null unless assigned, so Dispose checks it
        /// first.
        /// </summary>
        IContainer components;

        GroupBox labelControlGroupBox;
        Button searchLabelButton;
        Button printButton;
        GroupBox deviceControlGroupBox;
        Button resetButton;
        Button initButton;
        GroupBox workersGroupBox;
        Controls.ValueItemControl uploadWorkerControl;
        Controls.ValueItemControl measureWorkerControl;
        GroupBox operatorGroupBox;
        Controls.ValueItemControl passwordControl;
        Controls.ValueItemControl nameControl;
        Controls.ValueItemControl usernameControl;

        public MarkaGeneratorForm()
        {         
            InitializeComponent();
        }

        public void SetStatus(float[] data)
        {          
        }

        private void SendData(params byte[] data)
        {          
        }

        private void searchLabelButton_Click(object sender, EventArgs e)
        {
        }

        private void printButton_Click(object sender, EventArgs e)
        {            
        }               

        private void resetButton_Click(object sender, EventArgs e)
        {
        }

        private void initButton_Click(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on explicit disposal (disposing true); during
            // finalization other managed objects may already be collected, so they are left alone.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base call runs in both cases so the form's own handle and resources are freed.
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
        }
    }

}
