/*
 * Fills the about dialog's labels once, when it is built. It shows the last-write times of a DLL
 * and a driver file in the RegPaths.App folder, the driver version text, the connected recorder's
 * identity, a PC identifier and the licence state. SetLicenseTextAndColor runs at the end of the
 * constructor and again each time the activation form closes, so the licence label and the
 * Activate button follow the licence that BridenoLicence.GetLicence returns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using Brideno.Dialogs;
using Brideno;

namespace Registration3
{
    /// <summary>
    /// Диалоговое окно "О приборе".
    /// </summary>
    public partial class AboutDlg : BridenoAboutDlg
    {
        #region Designer generated code
        private System.Windows.Forms.Label DescriptionFilLabel1;
        private System.Windows.Forms.Label DllVersionLabel;
        private System.Windows.Forms.Label QueryDllVersionLabel;
        private System.Windows.Forms.Label DllVersionClaculateLabel;
        private System.Windows.Forms.Label DriverVersionLabel;
        private System.Windows.Forms.Label DriverVersionClaculateLabel;
        private System.Windows.Forms.LinkLabel KadrVersionLinkLabel;
        private System.Windows.Forms.Label QueryKadrVersionLabel;
        private System.Windows.Forms.Label QueryKadrVersionClaculateLabel;
        private System.Windows.Forms.Label CalculatePowerBoardLabel;
        private System.Windows.Forms.Label PowerBoardLabel;
        private System.Windows.Forms.Label licenceLabel;
        private System.Windows.Forms.Button btnActivate;
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public AboutDlg()
        {
            InitializeComponent();

            string dllPath = Brideno.RegPaths.App + "Registratio.dll";
            string driverPath = Brideno.RegPaths.App + "askinject.sys";

            // Both files must exist. If either one is missing, neither label is set and both keep
            // their designer text. Each time is shown as a short date and a long time, both
            // formatted by the current culture.
            if (File.Exists(dllPath) && File.Exists(driverPath))
            {
                DateTime fileDateTime = new FileInfo(dllPath).LastWriteTime;
                DllVersionClaculateLabel.Text = fileDateTime.ToShortDateString() + " " + fileDateTime.ToLongTimeString();

                // The driver's timestamp goes into QueryDllVersionLabel, while the DLL's goes into
                // DllVersionClaculateLabel above.
                fileDateTime = new FileInfo(driverPath).LastWriteTime;
                QueryDllVersionLabel.Text = fileDateTime.ToShortDateString() + " " + fileDateTime.ToLongTimeString();
            }

            DriverVersionClaculateLabel.Text = Registration.PriborCfg.GetDriverVersions();

            // When no recorder is connected, the label shows a fixed "not connected" text instead
            // of device details.
            if (Registrator.CurrentConnected)
            {
                string serialNumber = Registrator.Current.GetSN();
                QueryKadrVersionClaculateLabel.Text = Registrator.Current.GetTypeName();
                // The text is built as "type, serial number". A third part, the power board
                // version, is added only when the current recorder is a VulcanRegistrator.
                QueryKadrVersionClaculateLabel.Text = QueryKadrVersionClaculateLabel.Text + ", " + serialNumber;

                VulcanRegistrator vulcanRegistrator = Registrator.Current as VulcanRegistrator;
                if (vulcanRegistrator != null)
                    QueryKadrVersionClaculateLabel.Text = QueryKadrVersionClaculateLabel.Text + ", " + vulcanRegistrator.GetPowerBoardVersion();
            }
            else
            {
                QueryKadrVersionClaculateLabel.Text = "Не подключен";
            }

            CalculatePowerBoardLabel.Text = PC_ID.GetPCID();

            SetLicenseTextAndColor();
        }

        #region Событийный метод

        private void OK_button_Click(object sender, EventArgs e)
        {
        }

        #endregion

        private void DriverVersionClaculateLabel_Click(object sender, EventArgs e)
        {
        }

        private void DriverVersionLabel_Click(object sender, EventArgs e)
        {
        }

        private void QueryKadrVersionClaculateLabel_Click(object sender, EventArgs e)
        {
        }

        private void QueryKadrVersionLabel_Click(object sender, EventArgs e)
        {

        }

        private void KadrVersionLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process process = new Process();
            // The file name has no directory, so it is not tied to the RegPaths.App folder used
            // for the other files.
            process.StartInfo.FileName = "QueryDBLight.mdb";
            process.Start();
        }

        private void btnActivate_Click(object sender, EventArgs e)
        {
            var activationForm = new ActivationForm();
            // ShowDialog blocks until the activation form closes, so the licence is read again
            // only after any activation attempt.
            activationForm.ShowDialog();

            SetLicenseTextAndColor();
        }

        private void SetLicenseTextAndColor()
        {
            var currentLicense = BridenoLicence.GetLicence();

            licenceLabel.Text = "Лицензия: " + (currentLicense != null ? "выдана " + currentLicense.Organization + "." : "отсутствует");
            // The Activate button is visible only while no licence is found.
            btnActivate.Visible = currentLicense == null;

            // Without a licence, the method returns before changing the colour, so the label keeps
            // its blue designer colour. Only a found licence turns it green.
            if (currentLicense == null)
                return;

            licenceLabel.ForeColor = Color.Green;
        }
    }
}
