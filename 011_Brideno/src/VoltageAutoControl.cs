/*
 * Connects to a voltage-control device through the plugin channel named in the settings, reads the
 * device's stored configuration and current voltage, and keeps one AVCForm window for the session.
 * Start prepares the settings and the expression parser and runs the one-time Init. It opens the
 * window only when the device name that Init read matches the requested one. Reconnect closes the
 * translation thread, destroys the window, clears the init flag and repeats Init. The SetData
 * overloads forward values to the window, and getU turns a raw registrator sample into a scaled
 * voltage code through the configured expressions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Brideno.Plugins;
using Brideno;
using Brideno.Ike3;
using Brideno.Elfi;
using Brideno.Parser;
using System.Windows.Forms;
using Brideno.SystemInfo;
using Brideno.Position;

namespace Brideno {
    [System.Runtime.InteropServices.ComVisible(true)]
    public partial class VoltageAutoControl : IVoltageAutoControl {
        VoltageControlConfig conf;
        private bool working;
        public bool Working
        {
            get { return working; }
            set { working = value; }
        }
        string priborName;
        public string PriborName {
            get { return priborName; }
            set { priborName = value; }
        }
        bool needToSet;
        public bool NeedToSet {
            get { return needToSet; }
        }
        int newU;
        public int NewU {
            get { return newU; } 
        }
        int newI;
        public int NewI {
            get { return newI; } 
        }
        bool suspendAutoCorrection;
        public bool SuspendAutoCorrection {
            get { return suspendAutoCorrection; }
            set { suspendAutoCorrection = value; }
        }
        /// <summary>
        /// Created only after Init succeeds. Closing it by the user only hides it, and Reconnect
        /// destroys it and builds a new one.
        /// </summary>
        private AVCForm voltageForm;
        private List<int> lastUs = new List<int>();
        /// <summary>
        /// Cleared by Start and Reconnect; when set, ReadCurrentVoltage drives a fresh AVCForm per
        /// frame instead of voltageForm.
        /// </summary>
        private bool virtualAvc;
        /// <summary>
        /// Start and ChangeParams recreate it with the single variable Char, and getU replaces its
        /// variable list with the device's named channels before calculating.
        /// </summary>
        private ExpressionParser pr;

        /// <summary>
        /// Set at the very start of Init, before any work, so later Init calls return true at once
        /// even after a failed attempt, until Reconnect clears it.
        /// </summary>
        bool init = false;

        /// <summary>
        /// Gives an empty string before Start has created the settings.
        /// </summary>
        public override string ToString() {
            return conf != null ? conf.ToString() : "";
        }

        public VoltageAutoControl() {
        }
        /// <summary>
        /// Cancelling the close and hiding the form instead keeps the same AVCForm instance, with
        /// its data and subscription, for the next time it is shown.
        /// </summary>
        private void Form2_FormClosing(object sender,System.Windows.Forms.FormClosingEventArgs e) {
            ((Form)sender).Visible = false;
            e.Cancel = true;
        }


        /// <summary>
        /// Runs the settings dialog, then replaces the parser and refreshes the window labels from
        /// the '+'-separated channel names, e.g. "U1+U2" gives the labels U1 and U2.
        /// </summary>
        public void ChangeParams() {
            ConfigDialog(conf);
            pr = new ExpressionParser("");
            pr.Variables = new string[]{"Char"};
            if (voltageForm != null) {
                voltageForm.UpdateNames(new List<string>(conf.VoltageChanelCh.Split('+')));
            }
        }

        private ConfigForm ConfigDialog(VoltageControlConfig conf) {
            ConfigForm frm = new ConfigForm(conf);
            // Snapshot taken before the dialog runs, so that after OK the edited conf can be
            // compared with the previous channel values.
            VoltageControlConfig c = (VoltageControlConfig)conf.GetClone();
            if (frm.ShowDialog() == DialogResult.OK) {
                // A change of the channel name or the channel number triggers a full reconnect;
                // if both are unchanged only the displayed names are refreshed.
                if (conf.VoltageChanelCh == c.VoltageChanelCh && conf.VoltageChanel == c.VoltageChanel) {
                    if (voltageForm != null) {
                        voltageForm.UpdateNames(new List<string>(conf.VoltageChanelCh.Split('+')));
                    }
                } else {
                    Reconnect();
                }
            }
            // The form is returned whatever the dialog result was; ChangeParams does not use it.
            return frm;
        }

        private bool Init() {
            if (init) {
                return true;
            }
            try {
                init = true;
                // Looks up the plugin by the configured channel number; its object name becomes
                // priborName, which Start compares with the requested device name.
                VolcanObject.VolcanObjectClass vo = new VolcanObject.VolcanObjectClass();
                VolcanObject.Plugin p = vo.Item(conf.VoltageChanel);
                priborName = p.info.details.ObjectName;
                IThread th = null;
                // A missing or failing translation thread only produces a warning. With no thread
                // the COM-port check below is skipped and the configuration is still read.
                try {
                    th = GetTranslationThread();
                    if (th == null) {
                        System.Windows.Forms.MessageBox.Show("Подучить трансляцию привода не удалось", "Внимание",
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    }
                } catch (Exception ex) {
                    System.Windows.Forms.MessageBox.Show("Подучить трансляцию привода не удалось: " + ex.Message, "Внимание",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
                // Ready('I') returning 0 leads into a WMI scan of COM devices. The first serial
                // port the user accepts ends Init with true, without reading the device
                // configuration or the start voltage.
                if (th!=null && th.output.Ready((Int32)'I')  == 0) {
                    System.Management.ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher("select * from Win32_PnPEntity where Caption Like '%COM%'");
                    System.Management.ManagementObjectCollection coll = searcher.Get();
                    string log = "";
                    foreach (System.Management.ManagementObject m in coll) {
                        // Collects every COM caption for the error message shown when no port is
                        // accepted.
                        log+="["+m["Caption"] + "] ";
                        if (m.InvokeMethod("IsA", new object[] { "Win32_SerialPort" }) != null && ((bool)m.InvokeMethod("IsA", new object[] { "Win32_SerialPort" }))) {
                            System.Windows.Forms.DialogResult res = System.Windows.Forms.DialogResult.Yes;
                            // With recorded conflicts the user must confirm the port; otherwise
                            // res stays Yes and the first serial port found is taken.
                            if (Conflict.Count > 0) {                                
                                res = System.Windows.Forms.MessageBox.Show("С драйвером " + priborName + " возможны конфликты котнтроллера, Вы уверены, что это именно он?",
                                    "Внимание", System.Windows.Forms.MessageBoxButtons.YesNo,
                                    System.Windows.Forms.MessageBoxIcon.Warning);
                            }
                            if(res==System.Windows.Forms.DialogResult.Yes){
                                m.InvokeMethod("Dispose", new object[] { });
                                return true;
                            }                            
                        }
                    }
                    System.Windows.Forms.MessageBox.Show("Несовместимые с предоставленным драйвером COM-порта. Устройство устанавливили?" + log, "Внимание",
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return false;
                }

                // Reads the device's binary configuration into a memory stream and releases the
                // plugin. It then decodes the stream into pc, which supplies MaxVoltage.
                PriborConfig pc = new PriborConfig();
                pc.SerialNumber = p.info.details.SerialNumber;
                MemoryStream ms = new MemoryStream();
                p.ReadConfigurationEx(ref ms, priborName);
                p.ReleasePlugin();

                p = null;//у КРС драйвера вулкана 27-27 вылетают если не оставить
                
                Bin2Obj b2o = new Bin2Obj();
                b2o.Disassemble(ref pc, ref ms);

                // Needs the translation thread; when the voltage can't be read, StartU becomes 0.
                conf.StartU = ReadCurrentVoltage();
                conf.MaxRegistratorU = pc.MaxVoltage;
                return true;
            } catch (Exception ex) {
                // Shows the full exception and rethrows, so Start and Reconnect report it again
                // through their own handlers.
                System.Windows.Forms.MessageBox.Show("starterr: " + ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Full reset used when the channel settings change. It closes the translation thread,
        /// clears virtualAvc and init, destroys the current window, re-reads the device name and
        /// reruns Init, and builds a new window only if Init succeeds.
        /// </summary>
        private void Reconnect() {
            try {
                IThread th = GetTranslationThread();
                if (th == null) {
                    System.Windows.Forms.MessageBox.Show("Подучить трансляцию привода не удалось", "Внимание",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
                else {
                    th.Close();
                }
                virtualAvc = false;
                init = false;
                if (voltageForm != null) {
                    voltageForm.Hide();
                    voltageForm.ForceExit();

                    // Detached after ForceExit so that the discarded instance is no longer tied to
                    // this object.
                    voltageForm.FormClosing -= new FormClosingEventHandler(Form2_FormClosing);

                    voltageForm = null;
                }

                // Re-reads priborName from the possibly changed channel; Init then reads it again
                // from the same channel.
                VolcanObject.VolcanObjectClass vo = new VolcanObject.VolcanObjectClass();
                VolcanObject.Plugin p = vo.Item(conf.VoltageChanel);
                priborName = p.info.details.ObjectName;


                p.ReleasePlugin();
                p = null;

                if (Init()) {
                    voltageForm = new AVCForm(priborName, conf, false);
                    voltageForm.UpdateNames(new List<string>(conf.VoltageChanelCh.Split('+')));

                    voltageForm.FormClosing += new System.Windows.Forms.FormClosingEventHandler(Form2_FormClosing);
                }

            } catch (Exception ex) {
                System.Windows.Forms.MessageBox.Show("ChangeParams problem: " + ex.ToString());
            }
        }
        /// <summary>
        /// Returns true only when Init succeeds and the requested name equals the device name that
        /// Init read. Each failure, including an exception rethrown by Init, is shown in a message
        /// box and yields false.
        /// </summary>
        public bool Start(string priborName) {
            this.virtualAvc = false;

            try
            {
                // Keeps existing settings across repeated Start calls; only the first call creates
                // defaults.
                conf = conf == null ? new VoltageControlConfig() : conf;
                pr = new ExpressionParser("");
                pr.Variables = new string[] { "Char" };

                if (Init()) {
                    // Init overwrote this.priborName with the plugin's object name, so a mismatch
                    // means the configured channel holds another device, and no window is created.
                    if (priborName == this.priborName) {
                        voltageForm = new AVCForm(priborName, conf, virtualAvc);
                        voltageForm.UpdateNames(new List<string>(conf.VoltageChanelCh.Split('+')));
                        // AVCForm closes itself after pressing the close button
                        // Let's prevent it by setting FormClosing handler and
                        // canceling all of them except in case of
                        // external close signal in ForceExit()
                        voltageForm.FormClosing += new System.Windows.Forms.FormClosingEventHandler(Form2_FormClosing);
                        return true;
                    }
                    MessageBox.Show("Невозможно подключиться к " + priborName + ", так как драйвер был подключен к " + this.priborName);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка при подключении драйвера " + ex.Message);
            }
            return false;
        }

        public void Stop() {

        }

        /// <summary>
        /// Polls the thread's input until a frame arrives on channel 4 or with the code packing 'V'
        /// in the low byte and 'Z' in the next byte, or until 30 reads are made. It returns the
        /// value of the last frame read, e.g. frames on channels 1, 2 and 4 give three reads and
        /// the third value. Each read sets needToSet, and on screen 0 each frame is also pushed to
        /// a window and applied with DoOne.
        /// </summary>
        private int ReadCurrentVoltage() {
            try {
                // Single-element arrays serve as buffers that Read fills with the channel, next
                // and value of one frame.
                Int32[] chn = new Int32[] { 0 };
                Int32[] nxt = new Int32[] { 0 };
                Int32[] val = new Int32[] { 0 };
                IThread th = GetTranslationThread();
                if (th != null) {
                    int rdc = 0;
                    do {
                        th.input.Read(chn, nxt, val);
                        rdc++;
                        needToSet = true;

                        if (MSSMInfo.SreenIndex == 0) {
                            // In virtual mode a new window bound to conf is made for every frame;
                            // otherwise the session window is used.
                            var avc = virtualAvc ? (new Brideno.Plugins.AVCForm("", conf, virtualAvc)) : voltageForm;
                            avc.applyingVoltage = false;
                            avc.B_SetUPriborU.Checked = true;

                            SetData(val[0], chn[0], nxt[0]);

                            avc.DoOne();
                        }
                    } while ((chn[0] != 4) && (chn[0] != ('V' + ('Z' << 8))) && (rdc < 30));
                        
                    Int32[] b = new Int32[] { 0 };
                    Int32[] c = new Int32[] { 0 };
                    th.output.Read(c, b);
                    th.output.Ready(0);
                    return val[0];
                }
                System.Windows.Forms.MessageBox.Show("Подучить трансляцию привода не удалось", "Внимание",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
            catch (Exception ex) {
                System.Windows.Forms.MessageBox.Show("Возникло исключение при определении текущего напряжения " + ex.Message);   
            }
            // Returned when no thread was available or an exception was caught and reported.
            return 0;
        }
        public void SetData(int ModAData, int ModBData, int U, int I) {
            voltageForm.SetData(ModAData, ModBData, U, I);
        }
        /// <summary>
        /// The int cast truncates lastU toward zero, getU converts the registrator sample, and the
        /// current is passed unchanged.
        /// </summary>
        public void SetData(decimal lastU, RegData rd, PriborConfig config) {
            if (voltageForm != null) {
                voltageForm.SetData((int)lastU, getU(rd, config), rd.CurrentHE);
            }
        }
        /// <summary>
        /// The product is truncated to int before the integer division by 65535, e.g. v = 65535
        /// gives 24000 and v = 1000 gives 24000000 / 65535 = 366.
        /// </summary>
        private int getU(double v) {
            return (int)(v * 24000F) / 65535;
        }
        /// <summary>
        /// Turns a raw registrator sample into a code from 4000 to 24000 for 0 to MaxRegistratorU.
        /// The device's adjust expression yields channel values, conf.UGetExpr is evaluated over
        /// the named channels, and the result is scaled. Each failure shows a coded message and
        /// returns 0.
        /// </summary>
        private int getU(RegData rd, PriborConfig pc) {
            double data;
            double[] chnl;
            pr.Variables = new string[] { "Char" };

            try {
                // AdjustLE may also return the full channel vector in chnl; when chnl is null only
                // the single result is known.
                data = ExpressionParser.AdjustLE(pc.AdjustExpression, 0, rd.ValueHE, 0, 0, out chnl);
            } catch (Exception e) {
                Html.MessageBox(-60406, e.Message + "\n" + e.StackTrace);
                return 0;
            }
            try {
                // это на случай если выражение не якобиан
                if (chnl == null) {
                    // Places the single result on AdjustChannel, which must be 0 to 3, otherwise
                    // the index throws and 0 is returned. It then fills an upper-triangular 4x4
                    // table whose column j holds chnl[j] in rows 0 to j.
                    chnl = new double[] { 0, 0, 0, 0 };
                    chnl[pc.AdjustChannel] = data;
                    double[,] jacoby = new double[4, 4];
                    jacoby[0, 0] = chnl[0];
                    jacoby[0, 1] = chnl[1];
                    jacoby[1, 1] = chnl[1];
                    jacoby[0, 2] = chnl[2];
                    jacoby[1, 2] = chnl[2];
                    jacoby[2, 2] = chnl[2];
                    jacoby[0, 3] = chnl[3];
                    jacoby[1, 3] = chnl[3];
                    jacoby[2, 3] = chnl[3];
                    jacoby[3, 3] = chnl[3];
                    // Flattens to 14 values: the 4 channels, then the 10 upper-triangle cells row
                    // by row. E.g. data 5 on channel 1 gives 0,5,0,0, 0,5,0,0, 5,0,0, 0,0, 0.
                    chnl = new double[] { chnl[0], chnl[1], chnl[2], chnl[3], jacoby[0, 0], jacoby[0, 1], jacoby[0, 2], jacoby[0, 3], jacoby[1, 1], jacoby[1, 2], jacoby[1, 3], jacoby[2, 2], jacoby[2, 3], jacoby[3, 3] };
                    data = ExpressionParser.AdjustLE(conf.UGetExpr, chnl, out chnl);
                } else {
                    data = ExpressionParser.AdjustLE(conf.UGetExpr, chnl, out chnl);
                }
                // Each named channel of the device becomes a parser variable whose value is taken
                // from chnl at that object's channel index; an index past the end of chnl throws
                // and yields 0.
                pr.Variables = pc.ObjListBuilder.Keys.ToArray();
                foreach (string name in pr.Variables) {
                    pc.ObjListBuilder[name].Value = chnl[pc.ObjListBuilder[name].Channel];
                }
                // Replaces the AdjustLE result, which served only to produce chnl.
                data = pr.Calculate(conf.UGetExpr);
                // Values of 1 or less are read as a fraction of MaxRegistratorU, e.g. 0.5 with a
                // maximum of 1000 becomes 500 V.
                if (data <= 1F) {
                    data *= conf.MaxRegistratorU;
                }

                // Maps 0..MaxRegistratorU onto 4000..24000, e.g. 500 of 1000 gives 4000 + 0.5 *
                // 20000 = 14000.
                return 4000 + (int)((data / conf.MaxRegistratorU) * 20000F);
            } catch (Exception ex) {
                Html.MessageBox(-32410, ex.Message + "\n" + ex.StackTrace);
            }
            return 0;
        }
        /// <summary>
        /// Ignored while no window exists, such as before Start succeeds or while Reconnect
        /// rebuilds it.
        /// </summary>
        public void SetData(int priborU, int U, int I) {
            if (voltageForm != null) {
                voltageForm.SetData(priborU, U, I);
            }
        }
    }
    /// <summary>
    /// Settings edited through ConfigForm with the display names given by GDisplayName. Init
    /// overwrites StartU and MaxRegistratorU from the device, and a change of either channel
    /// setting makes ConfigDialog reconnect.
    /// </summary>
    [GlobalizedObject("Brideno.Properties.AVC")]
    [TypeConverter(typeof(Brideno.PropertySorter))]
    public class VoltageControlConfig : XmlSerrializedObject {
        /// <summary>
        /// Evaluated by getU over the device's named channel variables; a result of 1 or less
        /// counts as a fraction of MaxRegistratorU.
        /// </summary>
        [GDisplayName("Формула для напряжения")]
        public string UGetExpr {
            get{return uGetExpr;}
            set{uGetExpr = value;}
        }
        [GDisplayName("Допустимое отклонение, В")]
        public int Tolerance {
            get { return tolerance; }
            set { tolerance = value; }
        }
        
        [GDisplayName("Количество кадров данных для сбора статистики")]
        public int AccumFrameCount {
            get { return accumFrameCount; }
            set { accumFrameCount = value; }
        }
        [GDisplayName("Шаг изменения напряжения, В")]
        public int VoltageChangeStep {
            get { return voltageChangeStep; }
            set { voltageChangeStep = value; }
        }
        /// <summary>
        /// Hidden from the property list because Init sets it to the voltage read from the device
        /// on connection.
        /// </summary>
        [Browsable(false)]
        [GDisplayName("Начальное напряжение, В")]
        public int StartU {
            get { return startU; }
            set { startU = value; }
        }
        [GDisplayName("Желаемое напряжение, В")]
        public int DisaredU {
            get { return disaredU; }
            set { disaredU = value; }
        }
        [GDisplayName("Максимальный ток, мА")]
        public int MaxI {
            get { return maxI; }
            set { maxI = value; }
        }
        /// <summary>
        /// Overwritten by Init with the device's MaxVoltage; getU divides by it to scale its
        /// output.
        /// </summary>
        [GDisplayName("Максимальное напряжение на Вулкане, В")]
        public int MaxRegistratorU {
            get { return maxRegistratorU; }
            set { maxRegistratorU = value; }
        }
        /// <summary>
        /// Plugin index that Init and Reconnect use to find the device.
        /// </summary>
        [GDisplayName("Канал напряжения (kb)")]
        public int VoltageChanel {
            get { return voltageChanel; }
            set { voltageChanel = value; }
        }
        /// <summary>
        /// Channel labels joined by '+' and split into the window's names.
        /// </summary>
        [GDisplayName("Канал напряжения (название канала)")]
        public string VoltageChanelCh {
            get { return voltageChanelCh; }
            set { voltageChanelCh = value; }
        }

        string uGetExpr;
        /// <summary>
        /// Отклонение рядом с желаемым напряжением
        /// </summary>
        int tolerance;
        int accumFrameCount;
        int voltageChangeStep;
        int startU;
        int disaredU;
        int maxI;
        int maxRegistratorU;
        int voltageChanel;
        string voltageChanelCh;

        public static VoltageControlConfig LoadFromFile(string fileName) {
            return null;
        }
        public VoltageControlConfig GetClone() {
            return null;
        }

        public override string EditorCaption {
            get { return Brideno.Properties.AVC.Language.Settings; }
        }

        public override string DefaultDir { get {return "";} }

        public override XmlSerrializedObject CreateNew() {
            return null;
        }

        public override string FileFilter { get { return Brideno.Properties.AVC.Language.Settings_format_text; } }
    }
}
