/*
 * A dialog that shows the stored constants and calibration table for a device of an assembly item
 * and writes them to the hardware. The constructor fills the product list from the plate's variant
 * devices, or from its own name when there are none. For the selected product it loads the entry
 * in the "_base.cnst" file whose number matches the serial number, and it suspends registrator
 * exchange until the form closes. Pressing the button saves a task file. On a V6 registrator the
 * form then streams the ".bin" data file to the device in parcels and verifies the record by
 * reading it back; otherwise it starts an external program.
 */
using Brideno;
using Brideno.Plugins;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class AKS_CalibrationForm : Form
    {
        /// <summary>
        /// Assembly item that supplies the plate name, short name, serial number and the read and
        /// write calibration commands.
        /// </summary>
        AksAsm.AksAsmItem asmItem;
        /// <summary>
        /// Both modes start at 0 and are passed only as command-line arguments to the external
        /// calibration program.
        /// </summary>
        int pwrMode=0, spdMode=0;
        /// <summary>
        /// Set to true as soon as a write is started, whether or not it later succeeds.
        /// </summary>
        bool clbLoaded=false;
        public int PowerMode {
            get { return pwrMode; }
            set { pwrMode = value; }
        }
        public int SpeedMode
        {
            get { return spdMode; }
            set { spdMode = value; }
        }
        public bool ClbLoaded 
        {
            get { return clbLoaded; }
            set { clbLoaded = value; }
        }
        /// <summary>
        /// Plate used for serial-number lookup and for naming the configuration file; it is passed
        /// separately from asmItem.Plt.
        /// </summary>
        Planshet plt;

        public AKS_CalibrationForm(AksAsm.AksAsmItem asmItem, Planshet plt, PriborConfig cfg)
        {
            InitializeComponent();

            this.plt = plt;
            this.asmItem = asmItem;

            string[] items = new string[] { ((XmlSerrializedObject)asmItem.Plt).Name };
            string[] variants = ((Planshet)asmItem.Plt).GetVariblePribors();
            if (variants.Length != 0) items = variants;
            cboProduct.Items.AddRange(items);
            cboProduct.SelectedIndex = 0;
            lblPlate.Text= asmItem.ShortName;
            // ReloadConstants overwrites this with the number that the plate reports for the
            // selected product.
            lblSN.Text = asmItem.SN.ToString();
            ReloadConstants();

            // Exchange stays suspended while the dialog is open; Process_AKSCalibration and
            // FormClosing both set it back to false.
            if (Registrator.CurrentConnected) Registrator.Current.SuspendExchange = true;
        }





        #region Implementation

        /// <summary>
        /// Загружает константы выбранного прибора
        /// </summary>
        private void ReloadConstants()
        {
            // Clears the text and disables the button before the early return, so a missing
            // constants file leaves the button disabled.
            txtInfo.Text = "";
            btnProceed.Enabled = false;
            string tFileName = Path.Combine(RegPaths.ConstPath, cboProduct.Text + "_base.cnst");
            string nmb = plt.PriborNumber.GetNumber(cboProduct.Text);
            lblSN.Text = nmb;
            if (!File.Exists(tFileName)) return;
            ConstantsCollection cnst = ConstantsCollection.FromFile(tFileName);
            // Picks the first entry whose Number equals the serial number; if none matches,
            // DeviceConstants is null and nothing is shown.
            DeviceConstants = cnst.Collection.FirstOrDefault(a => a.Number == nmb);
            if (DeviceConstants != null) ShowConstants();
        }

        /// <summary>
        /// Отображает константы и калибровки выбранного прибора
        /// </summary>
        private void ShowConstants()
        {
            // The text shows, for each curve, its name, its upper-cased constant expressions, then
            // source/physical pairs when calibration is enabled, then a blank line.
            StringBuilder sb = new StringBuilder();
            if (DeviceConstants == null) return;
            foreach (CurveConstants cc in DeviceConstants.Collection)
            {
                sb.AppendLine(cc.Name);
                foreach (Constant c in cc.Collection)
                {
                    sb.AppendLine(c.Expression.ToUpper());
                }
                if (cc.Calibration.Enabled)
                {
                    foreach (ClbEntry e in (ClbEntry[])cc.Calibration.CalibrationInfo)
                    {
                        sb.AppendLine(e.SourseValue + "  " + e.PhisValue);
                    }
                }
                sb.AppendLine();
            }
            txtInfo.Text = sb.ToString();
            // Writing is allowed only when something was listed; a constants entry with no curves
            // leaves the button disabled.
            btnProceed.Enabled = sb.Length > 0;
        }

        /// <summary>
        /// Set by ReloadConstants and read by ShowConstants and Calibrate.
        /// </summary>
        DeviceConstants DeviceConstants { get; set; }


        /// <summary>
        /// Выполняет чтение и запись калибровочного набора
        /// </summary>
        private void Calibrate()
        {
            if (DeviceConstants == null || asmItem == null) return;
            AKSCalibration clb = new AKSCalibration(((XmlSerrializedObject)asmItem.Plt).Name, DeviceConstants)
            {
                WriteCmd = asmItem.WriteClbCmd
            };
            // A "Device Number" item is put first only when the configuration gives a nonzero
            // inner address for this product.
            int devAdr = GetInnerAdr();
            if (devAdr != 0)
            {
                AKSUshortItem aus = new AKSUshortItem() { Name = "Device Number", Value = new ushort[] { (ushort)devAdr } };
                clb.Items.Insert(0, aus);
            }
            // dtpDate is disabled in the designer, so this is the picker's initial value.
            clb.Date = dtpDate.Value;
            string dt = Path.Combine(RegPaths.App, "Aks");
            string tasksFile = Path.Combine(dt, "Tasks.txt");
            string dataFile = tasksFile + ".bin";
            // Old task and data files are removed first, so the data file read later cannot be one
            // left over from an earlier run.
            if (File.Exists(tasksFile))
                File.Delete(tasksFile);
            if (File.Exists(dataFile))
                File.Delete(dataFile);
            clb.Save(tasksFile);

            // The V6 path runs in-process and returns here; any exception from the write or the
            // verification is shown in a message box.
            if (Registrator.Current is V6Registrator)
            {
                ClbLoaded = true;
                try
                {
                    Process_AKSCalibration(asmItem, dataFile, clb);
                    MessageBox.Show("AKS calibration was completed successfully!", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);

                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error while prog.constans: " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);

                }
                return;
            }

            string flNm = Path.Combine(dt, "AKSClb.exe");
            Process process = new Process();
            process.StartInfo.WorkingDirectory = dt;
            process.StartInfo.FileName = flNm;
            // With default modes the arguments are "Tasks.txt.bin 0 0"; the program is not
            // awaited.
            process.StartInfo.Arguments = Path.GetFileName(dataFile) + " " + PowerMode + " " + SpeedMode;
            process.Start();
            ClbLoaded = true;
            process.Exited += Delegate;
        }

        /// <summary>
        /// Ожидание выполнения посылки
        /// </summary>
        private void WaitProc(string cap, int millisec)
        {
            // The argument is passed to ReloadDriver. After a 1 s pause and a fixed command
            // sequence, the progress bar advances in 100 steps over millisec, e.g. 5000 ms gives
            // 50 ms per step.
            V6Registrator vreg = Registrator.Current as V6Registrator;
            vreg.ReloadDriver(cap);
            Thread.Sleep(1000);
            vreg.SendCommandToV6("87A0 90A0 91A0 91A0 B48E");
            vreg.SendCommandToV6("15FF 1500 C440");
            vreg.SendCommandToV6("87A0 90A0 91A0 91A0 C48F");
            vreg.SendCommandToV6("15C0 1500 C440");
            vreg.SendCommandToV6("87A0 90A0 91A0 91A0 C48F");
            vreg.SendCommandToV6("0000 0000 0000");
            vreg.SendCommandToV6("0000 0000 0000");
            for (int n = 0; n < 100; n++)
            {
                Progress.SetValue(n, 100);
                Thread.Sleep(millisec / 100);
            }
        }

        /// <summary>
        /// Выполняет посылки ПУ АКС
        /// </summary>
        private void Process_AKSCalibration(AksAsm.AksAsmItem asmItem, string fileName, AKSCalibration clb)
        {
            // asOpn records whether this call opened the progress window, so only that case closes
            // it.
            bool asOpn = Progress.Show("Калибровка АКС", false);
           
            try
            {
                // Exchange is resumed here so that the commands below reach the device.
                Registrator.Current.SuspendExchange = false;
                V6Registrator vreg = Registrator.Current as V6Registrator;
                WaitProc("Ожидание загрузки программы", 5000);
                using (FileStream fs = File.OpenRead(fileName))
                {
                    Progress.SetCaption("Запись калибровочного набора");
                    // The data file is sent in 512-byte parcels; the last one is shorter, e.g.
                    // 1300 bytes go as 512, 512 and 276. Each parcel is preceded by command 201
                    // and a 100 ms pause, and every parcel is followed by a 600 ms pause.
                    while (fs.Position < fs.Length)
                    {
                        Progress.SetValue(fs.Position, fs.Length);
                        int mod = 512;
                        byte[] mas = new byte[mod];
                        int rrd = fs.Read(mas, 0, mod);
                        byte[] parcel = new byte[rrd];
                        for (int i = 0; i < rrd; i++) parcel[i] = mas[i];

                        if (rrd >0)
                        {
                            vreg.Send_CommandB(201, 0, 0, new byte[0]);
                            Thread.Sleep(100);
                            vreg.Send_CommandB(198, 2, 0, parcel);
                        }
                        Thread.Sleep(600);
                    }
                }

                Progress.SetCaption("Загрузка драйвера");
                PriborConfig pc = Registrator.Current.CurrentConfig as PriborConfig;
                // The driver bit file name is V3DriverB with its extension replaced by ".bit",
                // e.g. "drv.xyz" gives "drv.bit", unless V6BitFile is non-blank.
                string fName = Path.GetFileNameWithoutExtension(pc.V3DriverB) + ".bit";
                if (pc.V6BitFile != null && pc.V6BitFile.Trim().Length > 0)
                    fName = pc.V6BitFile;
                WaitProc(fName, 3000);

                Progress.SetCaption("Проверка калибровочного набора");
                // The record is read back and its text compared with what was written; a mismatch
                // throws, and Calibrate reports the exception.
                AKSCalibration ai = AksAsm.Current.ReadClbRecord(asmItem.ReadClbCmd);
                if (clb.ToText() != ai.ToText())
                {
                    throw new Exception("Невозмножно сохранить калибровку. Проверьте физическую кнопку 'Разрешение записи'");
                }
            }
            finally
            {
                if (asOpn) Progress.Close();
            }
        }


        #endregion

        #region GetInnerAddress
        /// <summary>
        /// Позвращает внутренний адрес в соответствии с декодерами из конфигурации
        /// </summary>
        public int GetInnerAdr()
        {
            // Returns 0 when the plate's configuration file is missing or no decoder applies.
            string fileName = Path.Combine(RegPaths.CfgPath, plt.PriborName + ".cfg");
            if (!File.Exists(fileName)) return 0;
            PriborConfig config = PriborConfig.FromFile(fileName);
            var ffs = cboProduct.Text;
            // The first decoder whose module name equals the selected product and whose
            // innerAddress is nonzero decides the result.
            foreach (DeviceNumberDecoder dnd in (List<DeviceNumberDecoder>)config.NumberDecoderCollection)
                if (dnd.ModuleName == ffs)
                {
                    int rt = dnd.GetIntParam("innerAddress", 0); ;
                    if (rt != 0)
                    {
                        return rt;
                    }
                }
            return 0;
        }

        #endregion

        /// <summary>
        /// Changing the product reloads and redisplays that device's constants.
        /// </summary>
        private void cboProduct_SelectedIndexChanged(object sender, EventArgs e)
        {
            ReloadConstants();
        }

        /// <summary>
        /// Writes the loaded constants to the device.
        /// </summary>
        private void btnProceed_Click(object sender, EventArgs e)
        {
            Calibrate();
        }

        private void IK5Calibration_Form_Load(object sender, EventArgs e)
        {
        }

        private void lblNumberCaption_Click(object sender, EventArgs e)
        {
        }

        private void lblPlateCaption_Click(object sender, EventArgs e)
        {
        }

        private void Delegate(object a, EventArgs b)
        {
        }

        /// <summary>
        /// Restores exchange that the constructor suspended.
        /// </summary>
        private void IK5Calibration_Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Registrator.CurrentConnected) { Registrator.Current.SuspendExchange = false; }
        }

        /// <summary>
        /// Releases the components container when disposing, then defers to the base form.
        /// </summary>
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
        /// Designer layout; the proceed button starts disabled, and only ShowConstants enables it.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblPlateCaption = new System.Windows.Forms.Label();
            this.lblNumberCaption = new System.Windows.Forms.Label();
            this.dtpDate = new System.Windows.Forms.DateTimePicker();
            this.lblDateCaption = new System.Windows.Forms.Label();
            this.btnProceed = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblPlate = new System.Windows.Forms.Label();
            this.lblSN = new System.Windows.Forms.Label();
            this.txtInfo = new System.Windows.Forms.RichTextBox();
            this.cboProduct = new System.Windows.Forms.ComboBox();
            this.lblProductCaption = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblPlateCaption
            // 
            this.lblPlateCaption.AutoSize = true;
            this.lblPlateCaption.Location = new System.Drawing.Point(12, 27);
            this.lblPlateCaption.Name = "lblPlateCaption";
            this.lblPlateCaption.Size = new System.Drawing.Size(45, 13);
            this.lblPlateCaption.TabIndex = 0;
            this.lblPlateCaption.Text = "Plate:";
            this.lblPlateCaption.Click += new System.EventHandler(this.lblPlateCaption_Click);
            // 
            // lblNumberCaption
            // 
            this.lblNumberCaption.AutoSize = true;
            this.lblNumberCaption.Location = new System.Drawing.Point(12, 82);
            this.lblNumberCaption.Name = "lblNumberCaption";
            this.lblNumberCaption.Size = new System.Drawing.Size(93, 13);
            this.lblNumberCaption.TabIndex = 0;
            this.lblNumberCaption.Text = "Serial number:";
            this.lblNumberCaption.Click += new System.EventHandler(this.lblNumberCaption_Click);
            // 
            // dtpDate
            // 
            this.dtpDate.Enabled = false;
            this.dtpDate.Location = new System.Drawing.Point(15, 150);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.Size = new System.Drawing.Size(165, 20);
            this.dtpDate.TabIndex = 2;
            // 
            // lblDateCaption
            // 
            this.lblDateCaption.AutoSize = true;
            this.lblDateCaption.Location = new System.Drawing.Point(12, 134);
            this.lblDateCaption.Name = "lblDateCaption";
            this.lblDateCaption.Size = new System.Drawing.Size(96, 13);
            this.lblDateCaption.TabIndex = 0;
            this.lblDateCaption.Text = "Calibration date:";
            this.lblDateCaption.Click += new System.EventHandler(this.lblNumberCaption_Click);
            // 
            // btnProceed
            // 
            this.btnProceed.Enabled = false;
            this.btnProceed.Location = new System.Drawing.Point(12, 255);
            this.btnProceed.Name = "btnProceed";
            this.btnProceed.Size = new System.Drawing.Size(124, 46);
            this.btnProceed.TabIndex = 3;
            this.btnProceed.Text = "Write calibration";
            this.btnProceed.UseVisualStyleBackColor = true;
            this.btnProceed.Click += new System.EventHandler(this.btnProceed_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(261, 27);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(0, 13);
            this.lblStatus.TabIndex = 0;
            this.lblStatus.Click += new System.EventHandler(this.lblPlateCaption_Click);
            // 
            // lblPlate
            // 
            this.lblPlate.AutoSize = true;
            this.lblPlate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblPlate.Location = new System.Drawing.Point(12, 40);
            this.lblPlate.Name = "lblPlate";
            this.lblPlate.Size = new System.Drawing.Size(18, 16);
            this.lblPlate.TabIndex = 4;
            this.lblPlate.Text = "-";
            // 
            // lblSN
            // 
            this.lblSN.AutoSize = true;
            this.lblSN.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblSN.Location = new System.Drawing.Point(12, 95);
            this.lblSN.Name = "lblSN";
            this.lblSN.Size = new System.Drawing.Size(18, 16);
            this.lblSN.TabIndex = 4;
            this.lblSN.Text = "-";
            // 
            // txtInfo
            // 
            this.txtInfo.Location = new System.Drawing.Point(211, 12);
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.ReadOnly = true;
            this.txtInfo.Size = new System.Drawing.Size(359, 375);
            this.txtInfo.TabIndex = 5;
            this.txtInfo.Text = "";
            // 
            // cboProduct
            // 
            this.cboProduct.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboProduct.FormattingEnabled = true;
            this.cboProduct.Location = new System.Drawing.Point(15, 201);
            this.cboProduct.Name = "cboProduct";
            this.cboProduct.Size = new System.Drawing.Size(165, 21);
            this.cboProduct.TabIndex = 6;
            this.cboProduct.SelectedIndexChanged += new System.EventHandler(this.cboProduct_SelectedIndexChanged);
            // 
            // lblProductCaption
            // 
            this.lblProductCaption.AutoSize = true;
            this.lblProductCaption.Location = new System.Drawing.Point(12, 185);
            this.lblProductCaption.Name = "lblProductCaption";
            this.lblProductCaption.Size = new System.Drawing.Size(45, 13);
            this.lblProductCaption.TabIndex = 7;
            this.lblProductCaption.Text = "Device:";
            // 
            // AKS_CalibrationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(582, 399);
            this.Controls.Add(this.lblProductCaption);
            this.Controls.Add(this.cboProduct);
            this.Controls.Add(this.txtInfo);
            this.Controls.Add(this.lblSN);
            this.Controls.Add(this.lblPlate);
            this.Controls.Add(this.btnProceed);
            this.Controls.Add(this.dtpDate);
            this.Controls.Add(this.lblDateCaption);
            this.Controls.Add(this.lblNumberCaption);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblPlateCaption);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AKS_CalibrationForm";
            this.Text = "AKS calibration";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.IK5Calibration_Form_FormClosing);
            this.Load += new System.EventHandler(this.IK5Calibration_Form_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblPlateCaption;
        private System.Windows.Forms.Label lblNumberCaption;
        private System.Windows.Forms.DateTimePicker dtpDate;
        private System.Windows.Forms.Label lblDateCaption;
        private System.Windows.Forms.Button btnProceed;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblPlate;
        private System.Windows.Forms.Label lblSN;
        private System.Windows.Forms.RichTextBox txtInfo;
        private System.Windows.Forms.ComboBox cboProduct;
        private System.Windows.Forms.Label lblProductCaption;
    }
}
