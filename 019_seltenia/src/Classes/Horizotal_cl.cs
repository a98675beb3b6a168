/*
 * Hosts the horizontal window and its plugins. show checks the count and bit-file path, loads the
 * IPribor and IRegistr implementations found in the startup folder's .dll files, and builds one
 * horizontal_form that later calls reuse, modal or not. A WinForms timer drives a test mode that
 * raises OnDataEvent every second with a running counter while enabled.
 */
using System;
using System.Collections.Generic;
using seltenia.Classes;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using seltenia.Classes.Inter;

namespace seltenia.Classes
{
    public class Horizotal_cl
    {
        #region PRIVATE_FIELDS
        /// <summary>
        /// A WinForms Timer, so Tick runs on the UI thread that owns the message loop.
        /// </summary>
        Timer TestTimer = new Timer();
        /// <summary>
        /// Counter sent in x[0] of each test event; as a ushort it wraps to 0 after 65535.
        /// </summary>
        ushort er = 0;



        Dictionary<int, IPribor> Pribors = new Dictionary<int, IPribor>();

        List<IRegistr> Registrs = new List<IRegistr>();

        private horizontal_form form;
        /// <summary>
        /// count and folderpath are handed to the form; show refuses to create it when count is 0
        /// or the path is empty.
        /// </summary>
        private byte count = 3;
        private string folderpath = "horiz.bit";
        private bool visible;

        #endregion
        public Horizotal_cl()
        {
            


        }
        #region EVENTS
        public delegate void TestEventHandler(object sender, seltenia.TestEventArgs e);
        public event TestEventHandler TestEvent;


        public delegate void OnDataEventHandler(object sender, seltenia.OnDataEventArgs e);
        public event OnDataEventHandler OnDataEvent;

        /// <summary>
        /// Raises only when someone is subscribed, and only then does the counter advance. Each
        /// event carries ten-element arrays of which only x[0] is filled.
        /// </summary>
        private void TestTimer_Tick(object sender, EventArgs e)
        {
            if (OnDataEvent != null)
            {
                er++;
                ushort[] x = new ushort[10];
                ushort[] z = new ushort[10];
                string[] w = new string[10];
                string[] c = new string[10];
                string[] v = new string[10];
                string[] d = new string[10];

                x[0] = er;
                
                OnDataEvent(this, new OnDataEventArgs(x, z, w, c, v, d, 10, 10));

            }
        }
        #endregion

        public byte Count
        {
            get { return count; }
            set { count = value; }
        }
        public string FolderPath
        {
            get { return folderpath; }
            set { folderpath = value; }
        }


        /// <summary>
        /// Repeated calls keep a single Tick handler, so the event is raised once
        /// per tick.
        /// </summary>
        public bool StartTest(bool OpenWindow)
        {
            try
            {
                
                TestTimer.Tick -= new EventHandler(TestTimer_Tick);
                TestTimer.Tick += new EventHandler(TestTimer_Tick);
                TestTimer.Interval = 1000;
                TestTimer.Enabled = true;
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Disabling stops further ticks but leaves the handler attached; StartTest keeps a single
        /// handler on restart.
        /// </summary>
        public bool StopTest(bool CloseWindow)
        {
            try
            {
                TestTimer.Enabled = false;

                return true;
            }
            catch { return false; }
        }

        public bool VisibleTest
        {
            get { return visible; }
            set { visible = value; }
        }




        public void show(bool modal)
        {
            // The form is built only on the first call, and later calls reuse it. Changes to Count
            // or FolderPath made afterwards therefore do not reach it, and plugins are loaded only
            // this once.
            if (form == null)
            {
                if (folderpath == "")
                {
                    MessageBox.Show("Not set path");
                    return;
                }
                if (count == 0)
                {
                    MessageBox.Show("Not set count");
                    return;
                }


                LoadPlugins(); 

                form = new horizontal_form(count, folderpath, Registrs, Pribors);
            }

            if (modal)
            {
                form.ShowDialog();
            }

            else
            {
                form.Show();
            }
        }

        public void Dispose()
        {
            if (form != null)
            {
                form.Dispose();
            }
        }

        /// <summary>
        /// When show has not yet created the form, the call does nothing, because the resulting
        /// exception is caught.
        /// </summary>
        public void close(bool Dispose)
        {
            try
            {
                form.Close();
                if (Dispose)
                {
                    form.Dispose();
                }
            }
            catch { }
        }

        /// <summary>
        /// Scans every .dll file in the application folder. A file that is not a loadable .NET
        /// assembly, or a type whose creation throws, ends processing of that file only. Each type
        /// implementing IPribor is stored under its PribType, replacing any earlier one with the
        /// same value. Each type implementing IRegistr is appended to Registrs.
        /// </summary>
        private void LoadPlugins()
        {
            string path = Application.StartupPath;
            string[] asm_names = System.IO.Directory.GetFiles(path, "*.dll");
            for (int i = 0; i < asm_names.Length; i++)
            {
                string path1 = asm_names[i];
                try
                {
                    Assembly a = Assembly.LoadFile(path1);
                    Type[] tt = a.GetTypes();
                    for (int j = 0; j < tt.Length; j++)
                    {

                        Type t = tt[j];
                        Type[] interfs = t.GetInterfaces();
                        for (int uu = 0; uu < interfs.Length; uu++)
                        {
                            Type z = interfs[uu];


                            // Type.GetType with a bare name searches the calling assembly and
                            // mscorlib. break stops the interface scan, so a type implementing
                            // both interfaces is used only as whichever one GetInterfaces lists
                            // first.
                            if (z.Equals(Type.GetType("seltenia.Classes.Inter.IPribor")))
                            {
                                IPribor ob = (IPribor)Activator.CreateInstance(t);
                                Pribors[(int)ob.PribType] = ob;
                                break;
                            }
                            else if (z.Equals(Type.GetType("seltenia.Classes.Inter.IRegistr")))
                            {
                                IRegistr ob = (IRegistr)Activator.CreateInstance(t);
                                Registrs.Add(ob);
                                break;
                            }

                        }

                    }
                }
                catch { }

            }

        }
    }
}
