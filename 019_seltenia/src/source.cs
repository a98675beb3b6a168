/*
 * Defines the event-argument types used by the device link and the module controls, plus the main
 * form that drives them. The form constructor receives the shared registrar and device collections
 * and hands the same references to the link object and to each per-module control. It then creates
 * one tab per module, registers the error codes and handlers, and connects and starts the link
 * before the module controls are built. Errors from either source are appended to the message box.
 * Selecting a tab switches the link's active module, and closing the form stops the link.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using seltenia.Classes;
using seltenia.Classes.Inter;

namespace seltenia
{
    /// <summary>
    /// Carries one message string; error() appends it to the message box on a new line.
    /// </summary>
    public class ErrorEventArgs {
        public string Text;

        public ErrorEventArgs(string s){
            Text = s;
        }
    
    }



    /// <summary>
    /// Holds two parallel groups of data with suffixes 1 and 2, each made of a ushort array, name
    /// and value arrays, and an int. The constructor stores the given array references without
    /// copying them, so later changes the sender makes to those arrays show through.
    /// </summary>
    public class OnDataEventArgs {

        private ushort[] kb1;
        private ushort[] kb2;
        private string[] names1;
        private string[] values1;
        private string[] names2;
        private string[] values2;
        private int l1;
        private int l2;



        

        public OnDataEventArgs(ushort[] kb1,ushort[] kb2, string[] names1, string[] values1 , string[] names2, string[] values2,    
                             int l1,  int l2 ) {
                                      Kb1 = kb1;
                                      Kb2 = kb2;
                                      Names1 = names1;
                                      Values1 = values1;
                                      Names2 = names2;
                                      Values2 = values2;
                                     
                                      L1 = l1;
                                      L2 = l2;

        }
       
        
        public ushort[] Kb1 {
            get { return kb1; }
            set { kb1 = value; }
        }
        public ushort[] Kb2 {
            get { return kb2; }
            set { kb2 = value; }
        }
        public string[] Names1 {
            get { return names1; }
            set { names1 = value; }
        }
        public string[] Values1 {
            get { return values1; }
            set { values1 = value; }
        }
        public string[] Names2 {
            get { return names2; }
            set { names2 = value; }
        }
        public string[] Values2 {
            get { return values2; }
            set { values2 = value; }
        }
        public int L1 {
            get { return l1; }
            set { l1 = value; }
        }
        public int L2 {
            get { return l2; }
            set { l2 = value; }
        }
        /// <summary>
        /// The constructor does not set names or values, so they stay null until someone assigns
        /// them.
        /// </summary>
        private string[] _names;

        public string[] names {
            get { return _names; }
            set { _names = value; }
        }

        private string[] _values;

        public string[] values {
            get { return _values; }
            set { _values = value; }
        }
    }

    /// <summary>
    /// Same shape as OnDataEventArgs; the form's TestEvent handler receives it but does nothing
    /// with its contents.
    /// </summary>
    public class TestEventArgs {

        private ushort[] kb1;
        private ushort[] kb2;
        private string[] names1;
        private string[] values1;
        private string[] names2;
        private string[] values2;
        private int l1;
        private int l2;
       

        public TestEventArgs( ushort[] kb1, ushort[] kb2, string[] names1, string[] values1, string[] names2, string[] values2 , int l1, int l2 ) {
                                      Kb1 = kb1;
                                      Kb2 = kb2;
                                      Names1 = names1;
                                      Values1 = values1;
                                      Names2 = names2;
                                      Values2 = values2;
                                      
                                      L1 = l1;
                                      L2 = l2;

        }
        
        
        public ushort[] Kb1 {
            get { return kb1; }
            set { kb1 = value; }
        }
        public ushort[] Kb2 {
            get { return kb2; }
            set { kb2 = value; }
        }
        public string[] Names1 {
            get { return names1; }
            set { names1 = value; }
        }
        public string[] Values1 {
            get { return values1; }
            set { values1 = value; }
        }
        public string[] Names2 {
            get { return names2; }
            set { names2 = value; }
        }
        public string[] Values2 {
            get { return values2; }
            set { values2 = value; }
        }
        public int L1 {
            get { return l1; }
            set { l1 = value; }
        }
        public int L2 {
            get { return l2; }
            set { l2 = value; }
        }
        private string[] _names;

        public string[] names {
            get { return _names; }
            set { _names = value; }
        }

        private string[] _values;

        public string[] values {
            get { return _values; }
            set { _values = value; }
        }
    }
}

namespace seltenia
{
    public partial class horizontal_form : Form
    {
        
        private Dictionary<int, string> error_message; // сообщения об ошибках
        /// <summary>
        /// One link instance is created with the form and shared by every ModuleControl; the form's
        /// close handler calls Stop on it.
        /// </summary>
        Horiz_link_dll horizcom = new Horiz_link_dll();
        
        private Dictionary<int, IPribor> pribors;
        private List<IRegistr> registrs;

        private const int CounMod = 5;
        /// <summary>
        /// Sized to count in the constructor, with one entry per tab page, indexed by module
        /// number.
        /// </summary>
        public ModuleControl[] mc;

        public Dictionary<int, IPribor> Pribors
        {
            get { return pribors; }
            set{ pribors = value;}
        }
        public List<IRegistr> Registrs
        {
          get { return registrs; }
          set { registrs = value; }

            
        }


        
       
      

        private void PowerPressed(object sender, EventArgs e)
        {
         
        }

        /// <summary>
        /// Convert.ToChar maps the byte to the char with the same numeric value, so 65 gives "A";
        /// the result is always a one-character string.
        /// </summary>
        string ktos(byte r)
        {
            char a = Convert.ToChar(r);
            return Convert.ToString(a);
        }
        


        public horizontal_form(byte count, string folderpath, List<IRegistr> Reg, Dictionary<int, IPribor> Pri)
        {
            InitializeComponent();

            // These same collection references go to the link here and to every ModuleControl
            // below, so all of them work on one shared set.
            Registrs = Reg;
            Pribors = Pri;
            horizcom.Registrs = Registrs;
            horizcom.Pribors = Pribors;


            this.mc = new ModuleControl[count];

            // Removes the designer's five fixed pages so that the page count equals count; a count
            // of 0 leaves no pages, and start then receives 0.
            this.modules_tab_control.TabPages.Clear();

            for(int i = 0; i < count; ++i)
            {
                this.modules_tab_control.TabPages.Add("Модуль " +(i+1).ToString());
            }


            // Maps the link's numeric result codes, negative ones included, to names; the table
            // reaches the link through Error_message.
            error_message = new Dictionary<int, string>();
            error_message[-2] = "ERR_ILLEGAL_VIDPID";
            error_message[-1] = "ERR_VENDOR_REQUEST";
            error_message[1] = "ERR_BULK_IN";
            error_message[2] = "ERR_BULK_OUT";
            error_message[3] = "ERR_HORIZONTAL_NOT_FOUND";
            error_message[10] = "ERR_DONE_200";
            error_message[12] = "ERR_FILE_NOT_FOUND";
            error_message[13] = "ERR_FILE_ILLEGAL";
            error_message[15] = "ERR_ARG_ILLEGAL	";
            error_message[20] = "ERR_HEAD_OF_PACKET";
            error_message[21] = "ERR_NOT_STRING";
            horizcom.Error_message = error_message;
            // Both the link and each module control report through error, so all messages end up
            // in one text box.
            horizcom.ErrorEvent += new Horiz_link_dll.ErrorEventHandler(error);
            horizcom.TestEvent += new Horiz_link_dll.TestEventHandler(horizcom_TestEvent);

            // Read after the pages are rebuilt, so it equals count; it drives both the link's
            // start call and the module loop.
            int num_recs = this.modules_tab_control.TabPages.Count;
            // Connect and start run before any ModuleControl exists, so every control receives a
            // link that has already been started.
            horizcom.Connect(folderpath);
            horizcom.start(num_recs, true);

           
        

            // count is a byte, so i never exceeds 254 and the cast to byte for NumModul loses
            // nothing.
            for (ushort i = 0; i < num_recs; ++i)
            {
                mc[i] = new ModuleControl();
                mc[i].horDlllink = horizcom;
                mc[i].NumModul = (byte)i;
                mc[i].Pribors = Pribors;
                mc[i].Registrs = Registrs;
                // Setting Parent places the control on the matching tab page, which keeps page i
                // and mc[i] paired by index.
                mc[i].Parent = modules_tab_control.TabPages[i];
                mc[i].ErrorEvent += new ModuleControl.ErrorEventHandler(error);
               
                // Each module gets its own dictionary before init_dic_bat receives it, so modules
                // never share one.
                mc[i].Prop_bat = new Dictionary<string, int>();
                horizcom.init_dic_bat(mc[i].Prop_bat);
                
            }
        }

        void horizcom_TestEvent(object sender, TestEventArgs e){
        }

        /// <summary>
        /// Every message is prefixed with CRLF, so the first message leaves an empty first line in
        /// the box.
        /// </summary>
        private void error(object sender, ErrorEventArgs e)
        {
            mess_textBox.AppendText("\r\n" + e.Text);
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Scans every command-line argument, including the program path at index 0, and sets the
        /// matching link flag to true for each recognized keyword. Unknown words are ignored, and a
        /// repeated keyword only sets the same flag again.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            string[] CommandLineArgs = System.Environment.GetCommandLineArgs();


            for (int i = 0; i < CommandLineArgs.Length; i++) {
                switch (CommandLineArgs[i]) {
                    case "extuser":
                            horizcom.set_flag_param("Pavel", true); 
                        break;
                    case "errstat":
                        horizcom.set_flag_param("ErrStat1", true);
                        break;
                    case "wrui":
                        horizcom.set_flag_param("wrui", true);
                        break;
                    case "find0a3e":
                        horizcom.set_flag_param("find_0a3e", true);
                        break;
                    default: break;
                    
                }    
            }

            
        }

        /// <summary>
        /// SelectedIndex is -1 when no page is selected, and the ushort cast turns that into 65535.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            horizcom.Active_module = (ushort)modules_tab_control.SelectedIndex;
        }

        private void tabPage1_Click(object sender, EventArgs e)
        {
           
        }

        private void tabPage2_Click(object sender, EventArgs e)
        {
           
        }

 
      

        private void modules_tab_control_Selected(object sender, TabControlEventArgs e)
        {

        }

        private void modules_tab_control_PaddingChanged(object sender, EventArgs e)
        {

        }

        private void modules_tab_control_TabIndexChanged(object sender, EventArgs e)
        {
            
        }

      
        /// <summary>
        /// This is the only shown call to Stop on the link that the constructor started.
        /// </summary>
        private void horizontal_form_FormClosed(object sender, FormClosedEventArgs e)
        {
            horizcom.Stop();
        }


        

        private void openFileDialog1_FileOk(object sender, CancelEventArgs e)
        {

        }

        

        private void horizontal_form_Load(object sender, EventArgs e)
        {

        }

    }
}
