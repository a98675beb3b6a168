/*
 * A plugin that links a CSP_CO_Control display to a registration session and keeps a raw data file
 * stream open during recording or registering. The constructor builds the control and loads an
 * XCOConfig, then passes that config's values to the LED, EDC, board and calibration helpers.
 * StartRecord and StartRegistring open the stream, and the stop methods close it. Each received
 * packet is converted once and then handed both to the writer and to real-time processing. Static
 * warning and device-control forms are shared by every instance and shown on the main window.
 * XCOConfig stores the EDC path and a calibration factor as XML attributes.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using IK5Wrapper;
using System.IO.Ports;
using System.Drawing.Printing;

namespace Brideno.Plugins
{
    public class CSP_CO : BasePlugin
    {
        #region Private
        /// <summary>
        /// Created once in the constructor and also handed to the device-control form, so
        /// GetControl and that form work on the same instance.
        /// </summary>
        CSP_CO_Control ctrl;

        string FileName;
        /// <summary>
        /// The stream is shared by both paths: StartRecord creates it, and StartRegistring opens it
        /// only if the file already exists. RegDataReceived passes the current value to
        /// WriteRawData, and that value may be null.
        /// </summary>
        FileStream fs;

        int prevOx, prevHidden;

        #endregion Private

        #region Public

        /// <summary>
        /// Static, so one form serves every plugin instance; DeviceControlButton builds a new one
        /// when it is null or has been disposed.
        /// </summary>
        public static CSP_CO_DeviceControlForm DeviceControlForm;
        bool plotted = false;
        public XCOConfig Config;

        /// <summary>
        /// Built once in the static constructor and never rebuilt here, which is why ShowWarning
        /// and HideWarning check IsDisposed first.
        /// </summary>
        public static CSPWarningForm WarningForm;
        #endregion Public

        public override object GetControl(object param)
        {
            return ctrl;
        }

        public override void StartRecord()
        {
            // The raw file lives under a "BRIDENO" subfolder named after the document;
            // FileMode.Create truncates any earlier RAWDATA.DAT, so each recording starts empty.
            fs = File.Open("BRIDENO\\" + this.elDocName + "\\RAWDATA.DAT", FileMode.Create);
        }

        public override void StopRecord()
        {
            if (fs != null)
            {
                fs.Close();
                // Clearing the field makes a later StopRecord or StopRegistring skip the close
                // through its null check.
                fs = null;
            }
        }

        public override void WritingInterval(string fileName, Brideno.Registration.IntervalInfo info, Brideno.Registration.RecSession session)
        {
        }

        public override void StartRegistring()
        {
            // This path has the same "BRIDENO" prefix as the one StartRecord writes, so it is
            // resolved relative to the working directory as written.
            if(File.Exists("BRIDENO\\" + this.elDocName + "\\RAWDATA.DAT"))
                fs = File.Open("BRIDENO\\" + this.elDocName + "\\RAWDATA.DAT", FileMode.Open);
        }

        public override void StopRegistring()
        {
            if (fs != null)
                fs.Close();
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }

        public override void RedrawFromInterval(Brideno.Registration.RecSession s, long depth)
        {
        }

        static CSP_CO()
        {
            WarningForm = new CSPWarningForm();
            DeviceControlForm = null;
        }

        public override bool WorkInInterval { get { return true; } }

        public override void RegDataReceived(RegData raw)
        {
            // The packet is converted once, and the same result goes to the file writer first and
            // to real-time processing second.
            RegistredData data = PluginSupport.GetRegistredData(raw);
            WriteRawData(fs, raw, data);
            this.RealTimeProc(data);
        }

        private void WriteRawData(Stream stream, RegData source, RegistredData data)
        {
        }

        public override void RegistratorDisconnected()
        {
        }

        public override void DeviceControlButton()
        {
            if (DeviceControlForm == null || DeviceControlForm.IsDisposed)
               DeviceControlForm = new CSP_CO_DeviceControlForm(ctrl, this);
            // Show runs only when the form is hidden; Focus runs in every case, so a form that is
            // already open is brought forward.
            if(!DeviceControlForm.Visible)
                DeviceControlForm.Show();
            DeviceControlForm.Focus();
        }

        public CSP_CO()
        {
            // The order matters: ctrl must exist before its Config is set, and Config must be
            // loaded before EDCProvider and Calibration read EDCPath and MTCalib from it.
            ctrl = new CSP_CO_Control();
            ctrl.OnHidden += new EventHandler(ctrl_Hidden);
            
            STBLedController.Startup();

            Config = XCOConfig.Load(ELDataPath, ConfigFile);

            ctrl.Config = Config;
            // The control starts with a CO of 0, not knowledgable, and in state None; ShowWarning
            // does nothing until the state becomes Idle.
            ctrl.SetCO(0);
            ctrl.SetKnowledgable(false);
            ctrl.SetBridenoState(BridenoState.None);

            EDCProvider.Init(Config.EDCPath);

            MTABoard.Init();
            Calibration.Init(Config.MTCalib);

        }

        #region Config

        public string ConfigFile
        { get { return "CSP_CO_XCO.config"; } }

        #endregion Config

        #region Warning

        public void ShowWarning()
        {
            // DoInvoke runs the lambda through the main window, so the disposal and Idle checks
            // are made there when the form is about to be shown.
            this.elMainWindow.DoInvoke(new MethodInvoker(() =>
            {
                if (!WarningForm.IsDisposed && ctrl.bridenoState == BridenoState.Idle)
                {
                    WarningForm.SetLocation(elMainWindow);
                    WarningForm.Show(elMainWindow);
                }
            }));


        }

        public void HideWarning()
        {
            this.elMainWindow.DoInvoke(new MethodInvoker(() =>
            {
                if (!WarningForm.IsDisposed)
                {
                    WarningForm.Hide();

                }
            }));
        }

        #endregion Warning

        #region Device exchange

        void SendCommand(byte command, params ushort[] data)
        {
           
        }

        void ctrl_Hidden(object sender, EventArgs e)
        {
        }

        public void SetMode(CSP_CO_Mode mode)
        {
        }


        public void SendGainCmd()
        {
        }

        public void SendWinsCmd()
        {
           
        }

        public void SetTestAn()
        {
            
        }
        #endregion Device exchange

    }

    public class XCOConfig : BaseConfig
    {
        public string EDCPath { get; set; }
        public decimal MTCalib { get; set; }

        public XCOConfig()
            : base()
        { }
        public new static XCOConfig Load(string path, string name)
        {
            return new XCOConfig();
        }

        public override void LoadNode(XmlNode rootNode)

        {
            XCONodeXmlAttributeReader reader = new XCONodeXmlAttributeReader(rootNode);

            // EDCPath falls back to null and MTCalib to 1 when the attribute is missing.
            this.EDCPath = reader.StringValue("EDCPath", null);
            this.MTCalib = reader.GetDecimalValue("MTCalib", 1M);

            // A stored zero is also replaced, so MTCalib="0" loads as 1.0 and a value set here is
            // never zero.
            if (this.MTCalib == 0M)
                this.MTCalib = 1.0M;
        }

        public override void SaveNode(XmlNode rootNode)
        {
            // rootNode may itself be the XmlDocument, whose OwnerDocument is null, so the cast is
            // tried first and OwnerDocument is the fallback.
            XmlDocument doc = rootNode as XmlDocument;

            if (doc == null)
                doc = rootNode.OwnerDocument;

            // The values are written as attributes on a new child element named by el_this, not on
            // rootNode itself.
            XmlNode node = doc.CreateElement(XCONodeXmlAttributeReader.el_this);
            rootNode.AppendChild(node);

            XCONodeXmlAttributeReader reader = new XCONodeXmlAttributeReader(node);

            reader.SetStringValue("EDCPath", this.EDCPath);
            reader.SetDecimalValue("MTCalib", this.MTCalib);
        }

    }
}
