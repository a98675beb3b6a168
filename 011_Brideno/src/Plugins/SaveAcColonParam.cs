/*
 * Plugin that, when activated, registers its save-parameters feature, starts with its control
 * disabled and builds a new save/cancel panel that it hands to the host as its calibration
 * message. The panel's Save and Cancel buttons are wired to this plugin's click handlers, so
 * clicks on the panel route back into this class.
 */
using System;
using System.Windows.Forms;
using Brideno.Registration;
using System.Data.SqlClient;
using GarteDex;
using Brideno.KPA;
using System.IO.Ports;
using System.Xml.Serialization;
using Brideno.Plugins;
using System.Net.Sockets;
using Renci.SshNet;
using MinimalisticTelnet;

namespace Brideno.Plugins
{
    public class SaveAcColonParam : BasePlugin
    {
        /// <summary>
        /// Static, so one panel is shared by every instance of the plugin, and each Activate call
        /// replaces it with a new one.
        /// </summary>
        private static SaveAcColonParamControl control;
        private string[] infoLines;
        private string parameterValue1;
        private string parameterValue2;
        private string parameterValue3;
        private string parameterValue4;
        private string parameterValue5;

        public override object GetAcControl(object param)
        {
            return null;
            
        }

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            AddFeature(Features.SaveAcColonParamControl);
            ControlEnabled = false;
            control = new SaveAcColonParamControl();
            // Assigned after construction so the host shows the same panel whose buttons receive
            // the handlers attached below.
            this.CalibMessage = control;
            control.Save_button.Click += SaveButtonClick;
            control.Cancel_button.Click += CancelClick;
        }

       private bool IsCurveMatch(LineCurve curve)
       {
            return true;
       }

       private bool IsCurveValid(LineCurve curve)
       {
            return true;
       }

        private void SaveButtonClick(object sender, EventArgs e)
        {
            
        }

        private void UpdateView()
        {

        }

        private bool CheckState()
        {
            return true;
        }

        private void ControlClick(object sender, EventArgs e)
        {

        }

        private void SetCurveConstant(CurveConstants curve, string name, double value)
        {

        }
    }
}
