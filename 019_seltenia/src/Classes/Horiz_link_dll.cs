/*
 * Wraps the native horiz_dll.dll library that talks to a set of numbered modules. Each native
 * call's integer status becomes a bool through er_mes, which records the last code and raises
 * ErrorEvent with a text from error_message. Every per-module call first goes through set_ID,
 * which selects the module in the library only when it differs from the last one selected. start
 * sizes the per-module arrays and can launch a BackgroundWorker whose loop polls the active module
 * for status and readings, or for its clock, and writes the results into the public arrays and
 * modul_time. Pause, Continium and Stop coordinate with that loop through the blocked, activedll
 * and workTr flags, so foreground calls can use the library while the loop is idle.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using seltenia.Classes.Inter;

namespace seltenia.Classes
{
    public partial class Horiz_link_dll
    {

        #region EXTERN_METHODS
        /// <summary>
        /// Connect passes its path here, and the returned status goes through er_mes, where 0 means
        /// success.
        /// </summary>
        [DllImport("horiz_dll.dll")]
        private extern static int open(string hrz_bit);

        [DllImport("horiz_dll.dll", CharSet = CharSet.Auto)]
        private extern static int test(byte u);

        [DllImport("horiz_dll.dll")]
        private unsafe extern static int SendString(byte* str);

        [DllImport("horiz_dll.dll")]
        private extern static int sendData(char cmd_str, char data_buf);

        [DllImport("horiz_dll.dll")]
        unsafe extern static int GetString(byte* str);

        /// <summary>
        /// GetData_err passes the requested length as size. A length of 0 is then scanned back only
        /// up to the first zero byte.
        /// </summary>
        [DllImport("horiz_dll.dll")]
        unsafe extern static int GetData(byte* str, ushort size);

        [DllImport("horiz_dll.dll")]
        extern static int Set_module(ushort module_num);

        [DllImport("horiz_dll.dll")]
        extern static int get_module();

        [DllImport("horiz_dll.dll")]
        unsafe extern static int Get_FIFO_counter(ushort* counter);

        [DllImport("horiz_dll.dll")]
        extern static int Clear_FIFO();

        [DllImport("horiz_dll.dll")]
        extern static int Set_U(ushort u);

        [DllImport("horiz_dll.dll")]
        unsafe extern static int Get_UI(ushort* u, ushort* i);

        [DllImport("horiz_dll.dll")]
        extern static int Switch_power(ushort on_off);

        [DllImport("horiz_dll.dll")]
        extern static int Switch_discharge(ushort off_on);

        [DllImport("horiz_dll.dll")]
        unsafe extern static int Get_status(ushort* pdac, ushort* pstatus1);

        [DllImport("horiz_dll.dll")]
        unsafe extern static int Test_echo(ushort x, ushort* x1);

        [DllImport("horiz_dll.dll")]
        unsafe extern static int Get_charge_time_counter(uint* counter);

        [DllImport("horiz_dll.dll")]
        extern static int Start_charge();

        [DllImport("horiz_dll.dll")]
        extern static int End_charge();

        [DllImport("horiz_dll.dll")]
        extern static int Clear_end_charge_flag();
        #endregion
        #region PRIVATE_FIELDS
        private const string path1 = "";
        #endregion

        #region PUBLIC_FIELDS
        /// <summary>
        /// Per-module arrays are indexed by module number. start allocates them with colMod
        /// entries, and the worker loop writes the active module's slot.
        /// </summary>
        public float[] U_;
        public float[] I_;
        public bool[] pitOn;
        public uint[] time;
        public ushort[] status_;
        public ushort[] U1_;
        public int sec;
        #endregion

        #region FIELD_METODS
        /// <summary>
        /// Selects which module the worker loop polls and which module Type_of_Interrogation and
        /// Modul_Time refer to. It indexes the per-module arrays, so it must stay below the count
        /// given to start.
        /// </summary>
        public ushort Active_module
        {
            get { return active_module; }
            set { active_module = value; }
        }

        public string Type_of_Interrogation
        {
            get 
            {
                // Maps the stored mode byte back to its name. Any value other than 0 or 1 gives an
                // empty string.
                switch (type_of_interrogation[active_module])
                {
                    case 0: return "power";
                    case 1: return "time";
                }
                return "";
            }
            set
            {
                // Strings other than "power" and "time" leave the mode unchanged, but they still
                // reach the restart check below.
                if (value == "power")
                    type_of_interrogation[active_module] = 0;

                if (value == "time")
                    type_of_interrogation[active_module] = 1;

                // Restarts the polling loop after it has stopped, since RunWorkerCompleted clears
                // active_th. This relies on start having been called with starnow true, because
                // only there is tr_BackgroundWorker created.
                if (!active_th)
                {
                    active_th = true;
                    workTr = true;
                    tr_BackgroundWorker.RunWorkerAsync();
                }
            }
        }
        public bool ActiveDll
        {
            set { activedll = value; }
            get { return activedll; }
        }
        public bool Blocked
        {
            set { }
            get { return blocked; }
        }
        public Dictionary<int, IPribor> Pribors
        {
            get { return pribors; }
            set { pribors = value; }
        }
        public List<IRegistr> Registrs
        {
            get { return registrs; }
            set { registrs= value; }
        }
        public Dictionary<int, string> Error_message
        {
            get { return error_message; }
            set { error_message = value; }
        }

        /// <summary>
        /// Fills a fresh dictionary with default battery properties that GetAllSN later overwrites.
        /// Add throws ArgumentException when a key is already present, so a given dictionary can be
        /// initialised only once.
        /// </summary>
        public void init_dic_bat(Dictionary<string, int> prop_bat)
        {
            prop_bat.Add("auBat", 10000);
            prop_bat.Add("ausurf", 10000);
            prop_bat.Add("aI", 1000);
            prop_bat.Add("chargeC", 0);
            prop_bat.Add("RegSN", 0);
            prop_bat.Add("free_page", 0);
            prop_bat.Add("PribType1", 0);
            prop_bat.Add("PribType2", 0);
            prop_bat.Add("memType", 0);
            prop_bat.Add("PribSN1", 0);
            prop_bat.Add("Zaryad", 0);
            prop_bat.Add("AllSpace", 0x8000);
            prop_bat.Add("PribSN2", 0);
        }
        /// <summary>
        /// Reads the module's calibration block with "rcal", then its identification bytes with
        /// "id". Decoded values go into prop_bat by indexer, so keys absent from init_dic_bat are
        /// added rather than rejected. It returns early, leaving the remaining entries as they
        /// were, when a send fails or a read comes back empty.
        /// </summary>
        public void GetAllSN(ref Dictionary<string, int> prop_bat, ushort NumModul)
        {

            if (!SendString_("rcal", NumModul))
                return;
            System.Threading.Thread.Sleep(200);


            // Asks for 44 bytes; the text checks at offset 22 below need at least 28 characters.
            string s = GetData_(NumModul, 44);
            if (!(s != ""))
                return;

            char[] ch = s.ToCharArray();


            // Byte 6 holds the recorder serial. Above 127, memType becomes 1 and free_page 1600;
            // otherwise memType keeps its prior value and free_page is 50.
            prop_bat["RegSN"] = (byte)ch[6];
            if (prop_bat["RegSN"] > 127)//если серийный номер больше 127
            {
                prop_bat["memType"] = 1;
                prop_bat["free_page"] = 1600;
            }
                
            else prop_bat["free_page"] = 50;

            // These two-byte values are low byte first: bytes 0x10 and 0x27 give 0x10 + 0x27 * 256
            // = 10000.
            prop_bat["auBat"] = (ushort)((byte)ch[0] + (byte)ch[1] * 256);
            prop_bat["ausurf"] = (ushort)((byte)ch[2] + (byte)ch[3] * 256);
            prop_bat["aI"] = (ushort)((byte)ch[4] + (byte)ch[5] * 256);

            prop_bat["chargeC"] = (ushort)((byte)ch[7] + (byte)ch[8] * 256);


            prop_bat["Zaryad"] = (int)Functions.GetValueLH( ch, 9, 4);
            prop_bat["AllSpace"] = (int)Functions.GetValueLH(ch, 17, 4);

            // Either text at offset 22 forces memType 1 and resets free_page to 50, overriding the
            // serial-number rule above.
            if (s.Substring(22, 6) == "RS-MMC" || s.Substring(22, 4) == "V5.0")
            {
                prop_bat["memType"] = 1;
                prop_bat["free_page"] = 50;
            }

            // A total space outside 51..1000000 is replaced by the default 0x8000 (32768).
            if (prop_bat["AllSpace"] > 1000000 | prop_bat["AllSpace"] < 51)
                prop_bat["AllSpace"] = 0x8000;

            // читаем sn приборов 
            if (!SendString_("id", NumModul))
                return;

            System.Threading.Thread.Sleep(200);


            // The id reply is six bytes. Each recorder plugin receives its own byte copy as
            // Source, and the first one reporting Detected is chosen.
            s = GetData_(NumModul, 6);
            if (!(s != ""))
                return;
            ch = s.ToCharArray();

            bool Detected_ok = false;
            int num_registr;
            for (num_registr = 0; num_registr < registrs.Count; num_registr++)
            {
                byte[] b_return = new byte[ch.Length];
                for (int t = 0; t < ch.Length; t++)
                    b_return[t] = (byte)ch[t];

                registrs[num_registr].Source = b_return;
                Detected_ok = registrs[num_registr].Detected;
                if (Detected_ok)
                    break;

            }
            // NumRegister is 0 both when no recorder matches and when the first one matches. On no
            // match, PribType and PribSN keep their prior values.
            prop_bat["NumRegister"] = 0;
            if (Detected_ok)
            {
                prop_bat["NumRegister"] = num_registr;
                prop_bat["PribType1"] = registrs[num_registr].First_pribor;
                prop_bat["PribType2"] = registrs[num_registr].Second_pribor;

                // Device serials are high byte first, unlike the calibration values: bytes 0x01
                // and 0x02 give 1 * 256 + 2 = 258.
                prop_bat["PribSN1"] = ((byte)ch[2] * 256 + (byte)ch[3]);
                prop_bat["PribSN2"] = ((byte)ch[4] * 256 + (byte)ch[5]);
            }


        }

        /// <summary>
        /// Raises TestEvent with the given arrays and lengths; nothing happens when no handler is
        /// attached.
        /// </summary>
        public void test_ev(ushort[] kb1, ushort[] kb2, ref string[] names1, ref string[] values1, ref string[] names2, ref string[] values2, int l1, int l2)
        {
            if (TestEvent != null)
                TestEvent( this,  new TestEventArgs(kb1, kb2, names1, values1, names2, values2,l1, l2));
        }
        
        public void set_flag_param(string name_of_flag,  bool value)
        {
            fl_of_param[name_of_flag] = value;
        }
        /// <summary>
        /// A name that was never set returns false, because the dictionary's KeyNotFoundException
        /// is caught.
        /// </summary>
        public bool get_flag_param(string name_of_flag)
        {
            try
            {
                return fl_of_param[name_of_flag];
            }
            catch
            {
                return false;
            }
            
        }

        public bool ActiveThr
        {
            get { return active_th; }
            set {  }
        }
        /// <summary>
        /// Reading returns the clock value last stored by the worker loop in time mode, or
        /// default(DateTime) before any read.
        /// </summary>
        public DateTime Modul_Time
        {
            
            get
            { 
                return modul_time[active_module];
            }
            set
            {
                // The value is converted to whole seconds since the Unix epoch (its Kind is
                // ignored) and turned into a double by Functions.LongTimeToTimeDoble. The eight
                // BitConverter bytes of that double, in machine byte order, are hex-encoded one
                // byte at a time after "settime ".
                long time = System.Convert.ToInt64((value - new DateTime(1970, 1, 1)).TotalSeconds);
                double LTime = Functions.LongTimeToTimeDoble(time);
                string T_HEX= "";
                byte[] leBytes = BitConverter.GetBytes( (double)LTime);
                for(int size=0; size < leBytes.Length;size++)
                    T_HEX += Functions.bytetohex(leBytes[size]);
                
                SendString_("settime " + T_HEX, active_module);
                // Waits a second before reading. A size of 0 reads the reply up to its first zero
                // byte, and only the exact reply "ok" counts as success.
                System.Threading.Thread.Sleep(1000);
                if("ok" ==  GetData_(active_module, 0))
                    System.Windows.Forms.MessageBox.Show("Время успешно синхронизированно");
                else
                    System.Windows.Forms.MessageBox.Show("Ошибка синхронизации");

            }
        }
        #endregion

        #region PRIVATE_FIELDS
        /// <summary>
        /// active_th is true from start until the worker completes. workTr keeps the loop running
        /// and is cleared by Stop or by a failed poll.
        /// </summary>
        private bool active_th = false;
        private bool workTr = false;
        /// <summary>
        /// set_ID rejects any module number that is not below this count.
        /// </summary>
        private int colM = 0; // количество модулей
        private bool activedll = false; // активированна ли сейчас dll
        /// <summary>
        /// Set by Pause and cleared by Continium; while it is true, the loop keeps sleeping between
        /// passes.
        /// </summary>
        private bool blocked = false;
        private Dictionary<string, bool> fl_of_param = new Dictionary<string,bool>();

        /// <summary>
        /// The module last selected through Set_module. It starts at 0, so a first request for
        /// module 0 makes no library call.
        /// </summary>
        private ushort n0;
        private System.ComponentModel.BackgroundWorker tr_BackgroundWorker;
        private DateTime[] modul_time;
        private ushort active_module;
        private byte[] type_of_interrogation;

        private Dictionary<int, IPribor> pribors;

        private List<IRegistr> registrs;

        private Dictionary<int, string> error_message;

        /// <summary>
        /// Holds the last status seen by er_mes, including calls made with events suppressed, so
        /// that RunWorkerCompleted can report it.
        /// </summary>
        private int error_code = 0;
        #endregion

        public Horiz_link_dll()
        {

        }
        public bool Connect(string path1)
        {
            int temp = open(path1);

            return er_mes(temp, true);
            
        }

        /// <summary>
        /// Copies the text into a zeroed 128-byte buffer, keeping only the low byte of each char.
        /// Text must be shorter than 128 characters to arrive zero-terminated; a longer one throws
        /// IndexOutOfRangeException in the copy loop.
        /// </summary>
        public   unsafe bool SendString_(string str, ushort ID)
        {

            if (set_ID(ID) == 0)
            {
                char[] ch = new char[128];
                ch = str.ToCharArray();
                byte[] b = new byte[128];
                for (int g = 0; g < str.Length; g++)
                    b[g] = (byte)ch[g];

                // fixed pins the array, so the native call gets a stable pointer to its first
                // byte.
                fixed (byte* ddd = &b[0])
                {
                    return er_mes(SendString(ddd), true);
                }
            }
            else
                return false;

        }
        public   bool SendData(char cmd_str, char data_buf, ushort ID)
        {

            if (set_ID(ID) == 0)
            {

                return er_mes(sendData(cmd_str, data_buf), true);
            }
            else
                return false;

        }
        /// <summary>
        /// Reads from whichever module is currently selected, without calling set_ID, into a
        /// 128-byte buffer. It collects bytes up to the first zero byte. s gets what was read, or
        /// an empty string when GetData returns nonzero, and that status is returned unchanged.
        /// </summary>
        public unsafe int GetString_in(ref string s)
        {
            ushort _size = 0;
            char[] ch = new char [128];

            int counter = 0;

            byte[] b = new byte[128];
            fixed (byte* db = &b[0])
            {
                string ss = "";
                int status = GetData(db, _size);

                if (status == 0)
                {

                    for (counter = 0; counter < (_size == 0 ? 128 : _size) && (_size != 0 || b[counter] != 0); counter++)
                    {
                        try
                        {
                            ss += System.Convert.ToString((char)b[counter]);
                            ch[counter] = (char)b[counter];
                        }
                        catch
                        {
                            break;
                        }
                    }
                }

                s = ss;
                return status;
            }
        }
        /// <summary>
        /// Reads the selected module's reply: SizeOfMessage bytes, or up to the first zero byte when
        /// it is 0. Returns 0 when read, 1 when the module cannot be selected or the read fails.
        /// </summary>
        public unsafe int GetData_err(ushort ID, ushort SizeOfMessage, ref string s)
        {
            if (set_ID(ID) != 0)
                return 1;
            // The buffer holds at least 128 bytes, so a size of 0 still leaves room for a
            // zero-terminated reply; a larger size gets an exact-length buffer.
            byte[] b = new byte[Math.Max((int)SizeOfMessage, 128)];
            fixed (byte* db = &b[0])
            {
                if (!er_mes(GetData(db, SizeOfMessage), true))
                    return 1;
            }
            string ss = "";
            // Example: SizeOfMessage 4 copies exactly four bytes even if some are zero, while
            // SizeOfMessage 0 turns the bytes 'o', 'k', 0 into "ok".
            for (int i = 0; i < (SizeOfMessage == 0 ? b.Length : SizeOfMessage) && (SizeOfMessage != 0 || b[i] != 0); i++)
                ss += (char)b[i];
            s = ss;
            return 0;
        }
        /// <summary>
        /// Returns an empty string on any failure, so callers compare the result with "" to detect
        /// errors.
        /// </summary>
        public string GetData_(ushort ID, ushort SizeOfMessage)
        {
            string Answer = "";
            GetData_err(ID,  SizeOfMessage, ref  Answer);
            return   Answer;
        }
        /// <summary>
        /// Sends cmd and reads the reply into p. Returns 1 when the send or the read fails. Returns
        /// 0 when a fixed-length reply of Count bytes was read, or, with Count 0, when the reply is
        /// exactly "ok". Any other zero-terminated reply gives 2.
        /// </summary>
        public byte SG_reg(string cmd, ushort Count, ref string p, ushort numModul)
        {
            int k = 0;
            int res;

            for (k = 0; k < 1; k++)
           {


               bool send = SendString_(cmd, numModul);

               if (!send)
                    return 1;


                // IndexOf > 0 matches only when "chk" is not at the very start of the command;
                // such commands get 200 ms before the read instead of 100.
                if (cmd.IndexOf("chk") > 0)
                {
                    // если это чекинг, то сделаем задержку, чтобы сперва регистратор успел начать запись, иначе он будет готов к записи сразу-же
                    System.Threading.Thread.Sleep(100);
                }

                System.Threading.Thread.Sleep(100);

                res =  GetData_err(numModul,  Count, ref  p);


                if (res == 1)
                    return 1;

                if (res == 0) 
                {
                    if(Count != 0) 
                        return 0;
                    if(p == "ok")
                        return 0;
                }
            }
            return 2;
        }

        #region EVENTS
        public delegate void ErrorEventHandler(object sender, seltenia.ErrorEventArgs e);
        public event ErrorEventHandler ErrorEvent;

        public delegate void TestEventHandler(object sender, seltenia.TestEventArgs e);
        public event TestEventHandler TestEvent;

        /// <summary>
        /// Every status passes through here. It sleeps 10 ms, stores the code in error_code and
        /// returns true only for 0. For other codes it looks up a text in error_message. If the
        /// code is missing, or the dictionary was never assigned, the exception is swallowed and
        /// the text stays as the number plus ": " (code 5 with no entry gives "5: ").
        /// </summary>
        bool er_mes(int code_error, bool will_do_event)
        {

            System.Threading.Thread.Sleep(10);
            error_code = code_error;
            
            if(code_error == 0)
                return true;

            string s = System.Convert.ToString(code_error) + ": ";

            try
            {
                s = error_message[code_error];
            }
            catch
            { }

            if(will_do_event)
                DoErrorEvent(s);

            return false;

        }

        /// <summary>
        /// Public, so other code can report errors through the same event; it does nothing without
        /// subscribers.
        /// </summary>
        public  void DoErrorEvent(string Text_Error)
	    {
  
		    if (ErrorEvent != null)
			    ErrorEvent(this, new seltenia.ErrorEventArgs(Text_Error));
	    }
	    #endregion

        /// <summary>
        /// The arrays are sized before the worker is started, so the first pass of the loop sees
        /// them.
        /// </summary>
        public void start(int colMod, bool starnow)
        {
            // Calling start again replaces every array. That discards earlier readings, resets
            // every mode to power (0) and every clock to default(DateTime).
            colM = colMod;
            U_ = new float[colM];
            U1_ = new ushort[colM];
            I_ = new float[colM];
            pitOn = new bool[colM];
            time = new uint[colM];
            status_ = new ushort[colM];
            type_of_interrogation = new byte[colM];
            modul_time = new DateTime[colM];

            // active_th is set even when starnow is false, so the Type_of_Interrogation setter
            // will not start a worker afterwards.
            active_th = true;

            if (starnow)
            {
                workTr = true;
                // Each call with starnow true creates a new BackgroundWorker. It runs mainTR on a
                // thread-pool thread, and RunWorkerCompleted fires when the loop exits.
                tr_BackgroundWorker = new System.ComponentModel.BackgroundWorker();
                tr_BackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(tr_BackgroundWorker_DoWork);
                tr_BackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(tr_BackgroundWorker_RunWorkerCompleted);
                tr_BackgroundWorker.RunWorkerAsync();
            } 
            
        }

        private void tr_BackgroundWorker_RunWorkerCompleted(object sender,System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Reports the last status recorded during the loop, including failures polled with
            // events suppressed. It then clears active_th so the Type_of_Interrogation setter can
            // start the loop again.
            if (error_code != 0)
                er_mes(error_code, true);
            active_th = false;
        }

        private void tr_BackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            mainTR();
        }

        /// <summary>
        /// Polls the active module until workTr is cleared. In power mode (0) it reads the status
        /// and then the readings into that module's slots; &amp;&amp; skips the readings when the
        /// status call fails, and either failure clears workTr and ends the loop. In time mode (1)
        /// it asks for the module clock and decodes a 12-byte reply into modul_time; an empty reply
        /// returns at once.
        /// </summary>
        private void mainTR()
        {
            while (workTr)
            {
                try
                {
                    // activedll marks the span in which the loop uses the library; Stop and Pause
                    // wait for it to drop.
                    activedll = true;
                    switch (type_of_interrogation[active_module])
                    {
                        case 0:
                            // Status errors are not raised here; they stay in error_code for
                            // RunWorkerCompleted.
                            workTr = Get_status_(ref U1_[active_module], ref status_[active_module], active_module, false) && Get_UI_(ref U_[active_module], ref I_[active_module], active_module);
                            System.Threading.Thread.Sleep(50);
                            break;
                        case 1:
                            SendString_("gettime", active_module);
                            System.Threading.Thread.Sleep(50);
                            string answer = GetData_(active_module, 12);
                            // Returning from inside try still runs finally, so activedll is
                            // cleared and any pause is honoured before the worker completes.
                            if (answer == "")
                                return;
                            char[] time_chars = answer.ToCharArray();
                            modul_time[active_module] = Functions.bytestodate(time_chars);
                            System.Threading.Thread.Sleep(50);
                            break;
                    }
                }
                finally
                {
                    activedll = false;
                    // At least 100 ms pass between iterations. While blocked is set, the loop
                    // keeps sleeping in 100 ms steps and resumes after Continium.
                    do
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                    while (blocked);
                }
            }
        }

        /// <summary>
        /// Asks the loop to end after its current pass and blocks the caller until the loop is
        /// outside its library access. It returns at once if the loop is idle, so the worker may
        /// still be sleeping when Stop returns.
        /// </summary>
        public void Stop()
        {
            workTr = false;
            while (activedll)
            {
                System.Threading.Thread.Sleep(100);
            }
        }
        /// <summary>
        /// Sets blocked so the loop halts after its current pass, then waits in 100 ms steps, up to
        /// delay, for activedll to clear. Returns true when the loop was idle in time or was not
        /// running, and false on timeout. Example: delay 250 with the loop busy throughout gives n
        /// = 3, and 300 &lt; 250 is false; an idle loop gives n = 0, and 0 &lt; 250 is true.
        /// blocked stays set in both cases until Continium.
        /// </summary>
        public bool Pause(int delay)
        {
            if (!workTr)
                return true;

            blocked = true;

            byte n = 0;
            while (activedll && delay > 100 * n)
            {
                n++;
                System.Threading.Thread.Sleep(100);
            }

            return n * 100 < delay;
        }

        /// <summary>
        /// Clears blocked; the loop resumes after its current 100 ms sleep.
        /// </summary>
        public void Continium()
        {
            blocked = false;
        }

        /// <summary>
        /// Returns 0 when module n is already selected or Set_module succeeds. n0 changes only on
        /// success, so a failed selection is retried on the next call. A number not below colM (any
        /// number before start, when colM is 0) shows a message box and returns 40 without raising
        /// ErrorEvent.
        /// </summary>
        private int set_ID(ushort n)
        {
            int er;
            // With colM 3, modules 0..2 pass, and n = 3 fails because 3 <= 2 is false.
            if (n <= colM - 1)
            {
                if (n0 != n)
                {
                    er = Set_module(n);
                    if (er == 0)
                        n0 = n;
                    er_mes(er, true);
                    // After a real switch, 50 ms pass before the next library call; repeated
                    // requests for the same module skip both the call and the wait.
                    System.Threading.Thread.Sleep(50); 
                    return er;
                }
                else
                    return 0;
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Not init this ID");
                return 40;
            }
        }
        /// <summary>
        /// counter is left unchanged when the module cannot be selected. After a library call it
        /// receives the reported value, even when the call fails.
        /// </summary>
        public unsafe bool get_FIFO_counter(ref ushort counter, ushort ID, bool will_do_event)
        {
            if (set_ID(ID) != 0) return false;

            ushort c;
            ushort* cnt = &c;
            bool resultt = er_mes(Get_FIFO_counter(cnt), will_do_event);
            counter = c;
            return resultt;
        }
        public   bool Clear_FIFO_(ushort ID)
        {

            if (set_ID(ID) == 0)
            {
                return er_mes(Clear_FIFO(), true);
            }
            else
                return false;
        }
        public   bool Set_U_(ushort u, ushort ID)
        {
            return er_mes(Set_U(u), true);
        }
        public   unsafe bool Get_UI_(ref float U, ref float I, ushort ID)
        {
            if (set_ID(ID) == 0)
            {
                ushort _U;
                ushort _I;
                ushort* _u = &_U;
                ushort* _i = &_I;
                int res = Get_UI(_u, _i);
                bool resultt = er_mes(res, true);
                U = (float)((float)_U * 5.34 / 1023.0 * 61.0 / 10.0);
                I = (float)((float)_I * 5.34 * 500.0 / 1023.0);
                System.Threading.Thread.Sleep(30);
                return resultt;
            }
            else
                return false;
        }
        public   bool Switch_power_(ushort on_off, ushort ID)
        {
            if (set_ID(ID) == 0)
            {
                return er_mes(Switch_power(on_off), true);
            }
            else
                return false;
        }
        public   bool Switch_discharge_(ushort off_on, ushort ID)
        {

            if (set_ID(ID) == 0)
            {
                return er_mes(Switch_discharge(off_on), true);
            }
            else
                return false;
        }
        /// <summary>
        /// dac_value and status are written after any successful selection, even when the status
        /// call itself fails; the method then waits 30 ms before returning.
        /// </summary>
        public   unsafe bool Get_status_(ref ushort dac_value, ref ushort status, ushort ID, bool will_do_event)
        {

            if (set_ID(ID) != 0) return false;
       
            ushort _dac_value;
            ushort _status;
            ushort* _d = &_dac_value;
            ushort* _s = &_status;
            bool result = er_mes(Get_status(_d, _s), will_do_event);
            dac_value = _dac_value;
            status = _status;
            System.Threading.Thread.Sleep(30);
            return result;
        }
        public   unsafe bool Test_echo_(ushort x, ref ushort x1, ushort ID)
        {

            if (set_ID(ID) == 0)
            {

                // x1 starts at 0 before the call; the echoed value replaces it.
                ushort _x1 = 0;
                ushort* _x = &_x1;
                int res = Test_echo(x, _x);
                bool result = er_mes(res, true);
                x1 = _x1;
                return result;
            }
            else
                return false;
        }
        public unsafe bool Get_charge_time_counter_(ref uint counter, ushort ID, bool will_do_event)
        {
            if (set_ID(ID) != 0) return false;

            uint cnt;
            uint* c = &cnt;
            bool result = er_mes(Get_charge_time_counter(c), will_do_event);
            counter = cnt;

            return result;
        }
        public   bool Start_charge_(ushort ID)
        {

            if (set_ID(ID) == 0)
            {
                return er_mes(Start_charge(), true);
            }
            else
                return false;
        }
        public   bool End_charge_(ushort ID)
        {
            if (set_ID(ID) == 0)
            {
                return er_mes(End_charge(), true);
            }
            else
                return false;
        }
        public   bool Clear_end_charge_flag_(ushort ID)
        {

            if (set_ID(ID) == 0)
            {
                return er_mes(Clear_end_charge_flag(), true);
            }
            else
                return false;
        }


        /// <summary>
        /// Requests page num and reads it back; returns "" when the request cannot be sent. With
        /// use_fifo, the FIFO count is polled every delay/10 ms until it reaches size, the counter
        /// read fails, or more than delay ms have been waited. size is then set to the last count,
        /// and the read takes that many bytes; a final count of 0 makes the read stop at the first
        /// zero byte instead. Without use_fifo, it waits delay ms and reads size bytes.
        /// </summary>
        public string readpage(int num, ref ushort size, bool use_fifo, int delay, ushort NumModul)
        {

            if (SendString_("readpage " + System.Convert.ToString(num), NumModul))
            {
               if (use_fifo)
                {
                    int i = 0;
                    ushort fifosize = 0;
                    



                    // ждём, пока в буфере наберётся нужное число байт за заданное время,
                    // если не дождались - выходим с тем, что есть.
                    while(fifosize < size)
                    {
                        if(get_FIFO_counter(ref fifosize, NumModul, true))
                        {
                            // Example: delay 500 gives 50 ms steps. i > 500 first holds at i =
                            // 550, after eleven sleeps and twelve counter reads.
                            if(i > delay)
                                break;

                            System.Threading.Thread.Sleep(delay / 10);
                            i+=delay / 10;
                        }
                        else
                            break;
                    }

                    size = fifosize;
                }
                else
                    System.Threading.Thread.Sleep(delay);
               
                string s = GetData_(NumModul, size);

                return s;
            }
            else
                return "";

            

    

        }
        
    }
}
