/*
 * Exposes a device's constants as a plugin. Activate looks up a hexadecimal code for the plugin's
 * argument, turns its decimal digits into flags that pick which known constants apply, registers
 * those constants and adds a display control. StartRead marks a request as active and sends a
 * request sized to the chosen constants. While that flag is set, the ChannelsCalculated and
 * RegDataReceived callbacks redraw the control's panel, and Cancel clears the flag. Activate must
 * run first, because StartRead, Cancel and both callbacks use the control it creates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BridenoPlugins.Invokers;
using BridenoPlugins.Invokers.eventsInvokers.eventsProvidedInvokers;
using BridenoPlugins.Invokers.eventsInvokers.eventsRaisedInvokers;
using BridenoPlugins.Invokers.serviceContractsInvokers.eventsRaisedInvokers;
using BridenoPlugins.Invokers.serviceContractsInvokers.methodsProvidedInvokers;
using BridenoPlugins.Invokers.serviceContractsInvokers.methodsRequire.sContract;
using BridenoPlugins.Invokers.serviceContractsInvokers.methodsRequireInvokers;
using Brideno.Registration;
using Brideno.Plugins;

namespace Brideno.Plugins
{
    public class AgatConsts : BasePlugin
    {

        #region Fields

        /// <summary>
        /// Path to AgatConsts.xml in the plugins folder's "other" directory; Activate sets it and
        /// the test dialog receives it.
        /// </summary>
        private String _cfgFilePath;

        /// <summary>
        /// Set by StartRead and cleared by Cancel; the two data callbacks redraw the panel only
        /// while it is true.
        /// </summary>
        private bool _isRequests = false;

        AgatConstsControl ctrl;

        /// <summary>
        /// Constants chosen for this plugin's argument; its count sizes each read request.
        /// </summary>
        private List<AgatConstItem> _constsList;
        /// <summary>
        /// Maps an argument to a hexadecimal code string; loaded in Activate.
        /// </summary>
        private Dictionary<string, string> _agatKT_Codes;
        /// <summary>
        /// Hold the last values passed to ChannelsCalculated.
        /// </summary>
        private RegistredData _registredData;
        private RegData _data;

        #endregion


        /// <summary>
        /// Создание списка констант из хеш-таблицы на основе имеющейся базы данных констант (БД) 
        /// </summary>
        private List<AgatConstItem> CreateListAgatConsts(string proprty)
        {

            List<AgatConstItem> temp = new List<AgatConstItem>();

            // An unknown key yields one placeholder item whose name and number are the key
            // prefixed with "#" and whose raw value is "0".
            if (!this._agatKT_Codes.ContainsKey(proprty))
            {

                temp.Add(new AgatConstItem("#" + proprty, "#" + proprty, "0", ""));

                return temp;

            }

            // The hex code is parsed as a 64-bit number, written in decimal and padded to at least
            // six digits; for example, "1F" gives 31 and then "000031".
            string val = Convert.ToInt64(this._agatKT_Codes[proprty], 16).ToString().PadLeft(6, '0') ;

            if (val.Length == 1)
            {
                val = val.PadLeft(6, '0');
            }
            else if (val.Length == 2)
            {
                val = val.PadLeft(6, '0');
            }
            else if (val.Length == 3)
            {
                val = val.PadLeft(6, '0');
            }
            else if (val.Length == 4)
            {
                val = val.PadLeft(6, '0');
            }
            else if (val.Length == 5)
            {
                val = val.PadLeft(6, '0');
            }
            else if (val.Length == 6)
            {
                val = val.PadLeft(6, '0');
            }

            foreach (AgatConstItem item in this._constsList)
            {

                // Index is a 1-based position in the digit string, and an item is kept when its
                // digit is not zero, so "000031" keeps only items with Index 5 or 6. Index must
                // lie between 1 and the string's length, or Substring throws.
                if (val.Substring(item.Index-1, 1) != "0")
                {
                    temp.Add(item);
                }

            }

            return temp;

        }

        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            this._AgatControl = Brideno.Plugins.Properties.Resources.sys484_sm;
            this._AgatImage = Brideno.Plugins.Properties.Resources.sys484_s;

            this._agatKT_Codes = LoadClasses.GetAgatKTCodes();

            this._numForConsts = base.Argument;

            this._cfgFilePath = cfg.pathToPlugins + "\\other\\AgatConsts.xml";

            ctrl = new AgatConstsControl();
            ctrl.setPlugin(this);

            List<Constant> consts = new List<Constant>();

            // Filters the list held in _constsList by the argument's code and replaces the list
            // with the result.
            this._constsList = this.CreateListAgatConsts(this._numForConsts);

            foreach (AgatConstItem item in _constsList)
            {
                
                // Each chosen item becomes a Constant with its value as text, and all of them are
                // registered together below.
                var e = new Constant(
                    item.Name, item.Number, item.RawValue, item.Value.ToString());
                
                consts.Add(e);
                
            }

            // The control key ends with the argument, so instances with different arguments
            // register under different keys.
            base.AddControl("triton_param_AgatConsts_ctrl_" + this._numForConsts, (Control)ctrl);
            base.RegisterConstants(consts);

        }

        public bool StartRead()
        {

            this._isRequests = true;
            ctrl.Cancel.Enabled = true;
            ctrl.reqBtn.Enabled = false;

            // The request holds one empty slot per chosen constant and four words of raw data; the
            // method returns true in every case.
            RegistredData registredData = new RegistredData();

            registredData.Constants = new AgatConst[this._constsList.Count];
            registredData.RegData.Data = new ushort[4];

            base.DoRequest(registredData);

            return true;

        }

        public void Cancel()
        {
            this._isRequests = false;
            // The flag is cleared, so callbacks that arrive later leave the panel unchanged.
            base.CancelRequest();

            ctrl.Cancel.Enabled = false;
            ctrl.reqBtn.Enabled = true;

        }

        /// <summary>
        /// Opens the test dialog modally on the configuration file.
        /// </summary>
        private void OpenTestControl()
        {

            AgatTestConstForm frm = new AgatTestConstForm(this._cfgFilePath);
            frm.ShowDialog();

        }

        /// <summary>
        /// Opens the unload dialog modally with this plugin attached.
        /// </summary>
        private void UnloadConstants()
        {

            AgatUnloadConstForm frm = new AgatUnloadConstForm();
            frm.setPlugin(this);
            frm.ShowDialog();

        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            // These are stored before the flag check, so they update even when no request is
            // active.
            this._registredData = data;
            this._data = raw;

            if (this._isRequests == true)
            {

                int count = 0;
                int total = 0;

                ctrl.panel.Controls.Clear();

                // The panel is rebuilt from data.AgatConstants, not from _constsList.
                foreach (AgatConstItem item in data.AgatConstants)
                {

                    AgatConstRegItem constItem = new AgatConstRegItem(item.Name, item.Number, item.Value.ToString());
                    
                    constItem.SetToolTip(item.Description);
                    ctrl.panel.Controls.Add(constItem);
                    constItem.textBox1.Text = item.Value.ToString();

                    // Height is summed only for items at even positions: five items 20 pixels tall
                    // add items 0, 2 and 4, giving 60.
                    if ((count % 2) == 0)
                        total = total + constItem.Height;

                    count++;

                }

                ctrl.panel.AutoScrollPosition = new Point(0, 0);

                ctrl.panel.Height = total;

                ctrl.Cancel.Enabled = false;
                ctrl.reqBtn.Enabled = true;

            }

            // Status becomes Completed whether or not a request was active, and the request flag
            // stays set.
            this.SetStatus(UserRequestState.Completed);
        }

        public override void RegDataReceived(RegData raw)
        {
            if (this._isRequests == true)
            {

                int count = 0;
                int total = 0;

                ctrl.panel.Controls.Clear();

                // Shows raw values from _constsList; unlike ChannelsCalculated, this stores
                // nothing and sets no status.
                foreach (AgatConstItem item in this._constsList)
                {

                    AgatConstRegItem constItem = new AgatConstRegItem(item.Name, item.Number, item.RawValue);

                    constItem.SetToolTip(item.Description);
                    ctrl.panel.Controls.Add(constItem);
                    constItem.textBox1.Text = item.RawValue;

                    if ((count % 2) == 0)
                        total = total + constItem.Height;

                    count++;

                }

                ctrl.panel.AutoScrollPosition = new Point(0, 0);

                ctrl.panel.Height = total;

                ctrl.Cancel.Enabled = false;
                ctrl.reqBtn.Enabled = true;

            }
        }


        /// <summary>
        /// Returns a new Control on each call.
        /// </summary>
        public override object GetSidePanelControl()
        {

            Control cntr = new Control();

            Button testBtn = new Button();

            testBtn.Text = "Тест";
            testBtn.Location = new Point(12, 100);

            return cntr;

        }

    }
}
