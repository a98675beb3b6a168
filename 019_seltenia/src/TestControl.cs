/*
 * Polls a module on a timer and shows its current data decoded two ways. Each tick sends "gd",
 * reads the reply string, decodes it with the register chosen by prop_bat["NumRegistr"] and with
 * the instrument chosen by prop_bat["PribType1"], passes both arrays to test_ev for names and
 * display text, and fills two three-row grids plus the raw reply. The combo box sets the tick
 * interval from inter, and the timer property starts or stops polling; horDlllink and NumModul
 * must be set before ticks can succeed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using seltenia.Classes; 
using seltenia.Classes.Inter;

namespace seltenia
{
    public class TestControl : UserControl
    {
        public const ushort PageSize = 1056;        
        private Dictionary<int, IPribor> pribors;
        private List<IRegistr> registrs;
        private ushort numModul;
        private Dictionary<string, int> prop_bat;
        private Horiz_link_dll horizcom;

        /// <summary>
        /// The tick handler can also switch this off when SendString_ returns false.
        /// </summary>
        public bool timer
        {
            get { return test_timer.Enabled; }
            set { test_timer.Enabled = value; }
        }
        public Dictionary<int, IPribor> Pribors
        {
            get { return pribors; }
            set { pribors = value; }
        }
        public List<IRegistr> Registrs
        {
            get { return registrs; }
            set { registrs = value; }
        }
        public ushort NumModul
        {
            get { return numModul; }
            set { numModul = value; }
        }
        public Dictionary<string, int> Prop_bat
        {
            get { return prop_bat; }
            set { prop_bat = value; }
        }
        public Horiz_link_dll horDlllink
        {
            get { return horizcom; }
            set { horizcom = value; }
        }

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Tick intervals in milliseconds, indexed by the combo box's SelectedIndex, in the same
        /// order as its items.
        /// </summary>
        private int[] inter = new int[5];
        private Button RegTest_button;
        private ComboBox interval_comboBox;
        private Timer test_timer;
        private DataGridView SGReg;
        private DataGridView SGPrib;
        private Button button1;
        private TextBox textBox1;
        private Button button2;
        private bool flag = false;

        public TestControl(List<IRegistr> Reg, Dictionary<int, IPribor> Pri, Dictionary<string, int> p_b)
        {
            pribors = Pri;
            registrs = Reg;
            prop_bat = p_b;
            inter[0] = 1000;
            inter[1] = 500;
            inter[2] = 375;
            inter[3] = 250;
            inter[4] = 125;
            InitializeComponent();

            // Setting index 0 raises SelectedIndexChanged, which sets a 1000 ms interval and
            // starts the timer before horDlllink is assigned.
            interval_comboBox.SelectedIndex = 0;
            interval_comboBox.Items.Clear();
            for (int i = 0; i < inter.Length; i++)
            {
                interval_comboBox.Items.Add(Convert.ToString(inter[i]));
            }
            // Rows are name, display value and raw number, as written by each tick.
            SGReg.RowCount = 3;
            SGPrib.RowCount = 3;
            try
            {
                // The tick fills SGPrib assuming this column count; a missing key or null
                // dictionary is swallowed here, leaving the grid with no columns.
                SGPrib.ColumnCount = pribors[prop_bat["PribType1"]].Param_count;
            }
           		catch
			{}


        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.RegTest_button = new System.Windows.Forms.Button();
            this.interval_comboBox = new System.Windows.Forms.ComboBox();
            this.test_timer = new System.Windows.Forms.Timer(this.components);
            this.SGReg = new System.Windows.Forms.DataGridView();
            this.SGPrib = new System.Windows.Forms.DataGridView();
            this.button1 = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button2 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.SGReg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SGPrib)).BeginInit();
            this.SuspendLayout();
            // 
            // RegTest_button
            // 
            this.RegTest_button.Location = new System.Drawing.Point(13, 16);
            this.RegTest_button.Name = "RegTest_button";
            this.RegTest_button.Size = new System.Drawing.Size(140, 25);
            this.RegTest_button.TabIndex = 0;
            this.RegTest_button.Text = "Регистрация теста";
            this.RegTest_button.UseVisualStyleBackColor = true;
            this.RegTest_button.Click += new System.EventHandler(this.RegTest_button_Click_1);
            // 
            // interval_comboBox
            // 
            this.interval_comboBox.FormattingEnabled = true;
            this.interval_comboBox.Items.AddRange(new object[] {
            "1000",
            "500",
            "375",
            "250",
            "125"});
            this.interval_comboBox.Location = new System.Drawing.Point(182, 19);
            this.interval_comboBox.Name = "interval_comboBox";
            this.interval_comboBox.Size = new System.Drawing.Size(119, 21);
            this.interval_comboBox.TabIndex = 1;
            this.interval_comboBox.Tag = "0";
            this.interval_comboBox.SelectedIndexChanged += new System.EventHandler(this.interval_comboBox_SelectedIndexChanged);
            this.interval_comboBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.interval_comboBox_KeyPress);
            // 
            // test_timer
            // 
            this.test_timer.Interval = 2000;
            this.test_timer.Tick += new System.EventHandler(this.test_timer_Tick);
            // 
            // SGReg
            // 
            this.SGReg.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.SGReg.Location = new System.Drawing.Point(13, 59);
            this.SGReg.Name = "SGReg";
            this.SGReg.Size = new System.Drawing.Size(374, 118);
            this.SGReg.TabIndex = 2;
            // 
            // SGPrib
            // 
            this.SGPrib.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.SGPrib.Location = new System.Drawing.Point(14, 203);
            this.SGPrib.Name = "SGPrib";
            this.SGPrib.Size = new System.Drawing.Size(373, 120);
            this.SGPrib.TabIndex = 3;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(14, 329);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 4;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(404, 61);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(202, 268);
            this.textBox1.TabIndex = 5;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(126, 329);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 6;
            this.button2.Text = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Visible = false;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // TestControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button2);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.SGPrib);
            this.Controls.Add(this.SGReg);
            this.Controls.Add(this.interval_comboBox);
            this.Controls.Add(this.RegTest_button);
            this.Name = "TestControl";
            this.Size = new System.Drawing.Size(625, 432);
            this.Load += new System.EventHandler(this.TestControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.SGReg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SGPrib)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        


        private void RegTest_button_Click(object sender, EventArgs e)
        {

        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void RegTest_button_Click_1(object sender, EventArgs e)
        {
        }

        private void interval_comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Disabling before setting Interval and re-enabling restarts the countdown; e.g. index
            // 2 gives 375 ms.
            test_timer.Enabled = false;
            test_timer.Interval = inter[interval_comboBox.SelectedIndex];
            test_timer.Enabled = true;
        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void interval_comboBox_KeyPress(object sender, KeyPressEventArgs e)
        {
        }
        //Сравнение регистра и прибора
        private void test_timer_Tick(object sender, EventArgs e)
        {
            // Any exception ends the tick silently, possibly after some grid cells were already
            // updated.
            try {
            int numRegistr =this.prop_bat["NumRegistr"];
            // Polling continues only while SendString_ returns true; false stops the timer until
            // it is enabled again.
            test_timer.Enabled = this.horDlllink.SendString_("gd", this.numModul);
            // Waits 100 ms on the UI thread before reading the reply.
            System.Threading.Thread.Sleep(100);
            byte[] p = new byte[1024] ;
            string str =  this.horDlllink  .GetData_(this.numModul,62);
                
            char[] m = str.ToCharArray();

            // Both arrays are sized from the register's count; the instrument loop below indexes
            // PriborSource up to the instrument's count, so that count must not be larger.
            ushort[] pr = new ushort[this.registrs[numRegistr].Param_count];
            ushort[] PriborSource = new ushort[this.registrs[numRegistr].Param_count];

            // The same reply string is decoded separately by the register and by the instrument.
            this.registrs[numRegistr].ConvertSrcToKB(str, ref pr);

            int numPribor = this.prop_bat["PribType1"];

             this.pribors[numPribor].ConvertSrcToKB(str, ref PriborSource);

            string[] NameReg = new string[this.registrs[numRegistr].Param_count];
            string[] ValueReg = new string[this.registrs[numRegistr].Param_count];

            string[] NamePrib = new string[this.pribors[numPribor].Param_count];
            string[] ValuePrib = new string[this.pribors[numPribor].Param_count];

                // test_ev receives both raw arrays and fills the four string arrays, with each
                // count passed explicitly.
                this.horizcom.test_ev(pr, PriborSource, 
                ref NameReg, ref ValueReg, ref NamePrib, ref ValuePrib,
                this.registrs[numRegistr].Param_count, 
                this.pribors[numPribor].Param_count);


            // Columns are resized to the register's count every tick; SGPrib keeps the count set
            // in the constructor.
            SGReg.ColumnCount = this.registrs[numRegistr].Param_count;
            for (int i = 0; i < this.registrs[numRegistr].Param_count; i++)
            {
                SGReg[i, 0].Value = NameReg[i];
                SGReg[i, 1].Value = ValueReg[i];                
                SGReg[i, 2].Value = Convert.ToString(pr[i]);
            }

            for (int i = 0; i < this.pribors[numPribor].Param_count; i++)
            {
                SGPrib[i, 0].Value = NamePrib[i];
                SGPrib[i, 1].Value = ValuePrib[i];
                SGPrib[i, 2].Value = Convert.ToString(PriborSource[i]);
            }
            this.textBox1.Text = str;
            }

            catch
            {}

            
        }

        private void TestControl_Load(object sender, EventArgs e)
        {

        }
       
        private void button1_Click(object sender, EventArgs e)
        {
            // Writes a 2 by 2 sample into SGReg, replacing its three rows; later ticks reset only
            // its column count.
            SGReg.RowCount = 2;
            SGReg.ColumnCount = 2;
            SGReg[0, 0].Value = "0-0";
            SGReg[1, 0].Value = "1-0";
            SGReg[0, 1].Value = "0-1";
            SGReg[1, 1].Value = "1-1";
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Runs one poll directly, whether or not the timer is enabled.
            test_timer_Tick(this, new EventArgs());
        }

        
    }
}
