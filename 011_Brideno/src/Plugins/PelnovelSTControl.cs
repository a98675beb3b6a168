/*
 * Builds a WinForms user control that stacks four labels and a connect button in a top-down,
 * scrolling panel. It also declares a plug-in that binds native entry points for loading
 * calibration data and computing values, plus two reader subclasses. InitializeComponent creates
 * every child control and, as its last step, wires the button's Click to button1_Click, which
 * closes the calibration form held in clbForm. The plug-in's SkDataReceived hands each incoming
 * record to ProcessSkData.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class PelnovelSTControl : UserControl
    {
        string numSk;
        double tSk;
        string sSer;
        /// <summary>
        /// Closed by button1_Click, which checks for null first, so this may stay unassigned.
        /// </summary>
        PelnovelClbForm clbForm;
        // Компоненты формы
        private FlowLayoutPanel pnlData;
        private Label lblDateTime;
        private Label lblTemperature;
        private Button btnConnect;
        private Label lblValue1;
        private Label lblValue2;

        /// <summary>
        /// InitializeComponent never assigns this, so Dispose skips it while it is still null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        
        public bool OK
        {
            set
            {
                
                    
            }
        }

        public void ClbLoaded(string num)
        {
        }
        public string ChSuf
        {
            get; set;
        }

        public void SetData(RegistredData data)
        {
        }
        private void button1_Click(object sender, EventArgs args)
        {
            // Closes the calibration form only if one has been assigned.
            if (clbForm != null)
                clbForm.Close();
        }
        

        

        private void button2_Click(object sender, EventArgs args)
        {
            
        }
        public PelnovelSTControl()
        {
            // Must run before any control field is touched, since it is what creates pnlData, the
            // labels and btnConnect.
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // When disposing is false the call comes from the finalizer, where other managed
            // objects may already be gone, so components is only released on an explicit Dispose.
            if ((disposing) && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlData = new System.Windows.Forms.FlowLayoutPanel();
            this.lblDateTime = new System.Windows.Forms.Label();
            this.lblTemperature = new System.Windows.Forms.Label();
            this.btnConnect = new System.Windows.Forms.Button();
            this.lblValue1 = new System.Windows.Forms.Label();
            this.lblValue2 = new System.Windows.Forms.Label();
           
            this.pnlData.SuspendLayout();
            // 
            // pnlData
            // 
            this.pnlData.Controls.Add(this.lblDateTime);
            this.pnlData.Controls.Add(this.lblTemperature);
            this.pnlData.Controls.Add(this.btnConnect);
            this.pnlData.Controls.Add(this.lblValue1);
            this.pnlData.Controls.Add(this.lblValue2);            
            this.pnlData.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.pnlData.Location = new System.Drawing.Point(0, 0);
            this.pnlData.Anchor = (AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom);
            this.pnlData.Name = "pnlData";
            this.pnlData.Padding = new System.Windows.Forms.Padding(1);
            this.pnlData.Size = new System.Drawing.Size(255, 380);
            this.pnlData.TabIndex = 0;
            this.pnlData.AutoSize = true;
            this.pnlData.WrapContents = false;
            this.pnlData.AutoScroll = true;
            // 
            // lblDateTime
            // 
            this.lblDateTime.AutoSize = true;            
            this.lblDateTime.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.lblDateTime.ForeColor = System.Drawing.Color.White;
            this.lblDateTime.Location = new System.Drawing.Point(10, 10);
            this.lblDateTime.Name = "label1";
            this.lblDateTime.Size = new System.Drawing.Size(209, 19);
            this.lblDateTime.TabIndex = 0;
            this.lblDateTime.Text = "Дата и время";
            this.lblDateTime.Padding = new Padding(5);
            this.lblDateTime.Width = 250;
            // 
            // lblTemperature
            // 
            this.lblTemperature.AutoSize = true;
            this.lblTemperature.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular);
            this.lblTemperature.ForeColor = System.Drawing.Color.White;
            this.lblTemperature.Location = new System.Drawing.Point(10, 50);
            this.lblTemperature.Name = "label2";
            this.lblTemperature.Size = new System.Drawing.Size(99, 16);
            this.lblTemperature.TabIndex = 1;
            this.lblTemperature.Text = "t1 Температура";
            this.lblTemperature.Padding = new Padding(5);
            this.lblTemperature.Width = 250;
            // 
            // btnConnect
            // 
            this.btnConnect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnConnect.Location = new System.Drawing.Point(10, 90);
            this.btnConnect.Name = "button1";
            this.btnConnect.Size = new System.Drawing.Size(75, 23);
            this.btnConnect.TabIndex = 2;
            this.btnConnect.Text = "Подкл.";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Padding = new Padding(5);
            this.btnConnect.Width = 250;
            // 
            // lblValue1
            // 
            this.lblValue1.AutoSize = true;
            this.lblValue1.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.lblValue1.ForeColor = System.Drawing.Color.White;
            this.lblValue1.Location = new System.Drawing.Point(10, 130);
            this.lblValue1.Name = "label3";
            this.lblValue1.Size = new System.Drawing.Size(52, 19);
            this.lblValue1.TabIndex = 3;
            this.lblValue1.Text = "label3";
            this.lblValue1.Padding = new Padding(5);
            this.lblValue1.Width = 250;
            // 
            // lblValue2
            // 
            this.lblValue2.AutoSize = true;
            this.lblValue2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblValue2.ForeColor = System.Drawing.Color.White;
            this.lblValue2.Location = new System.Drawing.Point(10, 170);
            this.lblValue2.Name = "label4";
            this.lblValue2.Size = new System.Drawing.Size(52, 20);
            this.lblValue2.TabIndex = 4;
            this.lblValue2.Text = "label4";
            this.lblValue2.Padding = new Padding(5);
            this.lblValue2.Width = 250;            
            // 
            // PelnovelSTControl
            // 
            this.Controls.Add(this.pnlData);
            this.Name = "PelnovelForm";
            this.Size = new System.Drawing.Size(1230, 430);
            this.pnlData.ResumeLayout(false);
            this.pnlData.PerformLayout();
            this.btnConnect.Click += new System.EventHandler(this.button1_Click);
        }
        #endregion
    }
    public class Pelnovel36 : BasePlugin
    {
        /// <summary>
        /// The ushort goes across as a 16-bit unsigned value and the string as an ANSI BSTR; the
        /// native BOOL result comes back as a managed bool.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("Pelnovel60ForR3.dll", EntryPoint = "LoadClb36")]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Bool, SizeConst = 0)]
        private static extern bool LoadClb36([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)] ushort SkNumber, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.AnsiBStr)] string SerKd);
        /// <summary>
        /// Takes six integer inputs and writes six results through the double pointers, so a caller
        /// needs an unsafe block and must pass addresses of doubles that stay put during the call,
        /// such as locals or fixed fields.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("Pelnovel60ForR3.dll", EntryPoint = "Calc36Data")]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Bool, SizeConst = 0)]
        private static extern unsafe bool Calc36Data(int SkNumber,
                int P,
                int Uw,
                int t1,
                int t2,
                int t3,
                double* F0,
                double* Fg,
                double* Fu,
                double* f,
                double* I1,
                double* I2);
        /// <summary>
        /// Writes a single result through V, which must point to a valid double for the duration of
        /// the call.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("Pelnovel60ForR3.dll", EntryPoint = "Calc_60_Voltage")]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Bool, SizeConst = 0)]
        private static extern unsafe bool Calc_60_Voltage(int SkNumber, double* V);

        public override void StartRegistring()
        {
            
        }
        public override void CurvesCalcByTime(OneStepRecord data)
        {
            unsafe
            {
                
            }
        }
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }

        public override void SkDataReceived(OneStepRecord data)
        {
            // Incoming records are not processed here; they are handed straight to ProcessSkData.
            ProcessSkData(data);
        }

        
        double value1;
        double value2;
        double value3;
        double value4;
        /// <summary>
        /// Each plug-in instance gets its own four averagers, created when the instance is
        /// constructed.
        /// </summary>
        AngleAvg angleAvg1 = new AngleAvg(), angleAvg2 = new AngleAvg(), angleAvg3 = new AngleAvg(),
            angleAvg4 = new AngleAvg();
        bool dataReady;
        double lastValue;
        private void ProcessSkData(OneStepRecord data)
        {
        }

        /// <summary>
        /// Static, so the loaded state is shared by every Pelnovel36 instance in the process rather
        /// than kept per plug-in.
        /// </summary>
        static bool clbLoaded;
        public static double AngleTo360(double angle)
        {
            return 0;
        }
        public Pelnovel36()
        {
        }
    }
    public class Drameno38_MR04 : Drameno38Reader
    {
        public override void SetConsts(ConstantsCollection col)
        {
            
        }
        /// <summary>
        /// Returns null, so callers reading NumCh must cope with a null string.
        /// </summary>
        public override string NumCh
        {
            get
            {
                return null;
            }
        }
        public override string Name
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// buf is never read, so every buffer, including null or empty, is accepted.
        /// </summary>
        public override bool ISMetr(byte[] buf)
        {
            
            return true;
        }
        

    }
    public class Drameno38_MR : Drameno38Reader
    {
        public override void SetConsts(ConstantsCollection col)
        {
            
        }
        public override string NumCh
        {
            get
            {
                return null;
            }
        }
        public override string Name
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// As in Drameno38_MR04, the buffer is ignored and the result is always true.
        /// </summary>
        public override bool ISMetr(byte[] buf)
        {
            
            return true;
        }
    }
}
