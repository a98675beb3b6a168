namespace Brideno.Plugins
{
    using global::ZedGraph;
    using System;
    using System.Drawing;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Plugin to work with knives profile measurement device - Profilemer.
    /// </summary>
    public class ProfilemerPlugin : BasePlugin
    {
        /// <summary>
        /// Main plugin form
        /// </summary>
        private ProfilemerPluginForm MainForm;

        public override void OLD_Initalize()
        {
            base.OLD_Initalize();

            // Create plugin config
            PluginConfig config;

            try
            {
                // A config that is missing or fails to load falls back to defaults, so a broken
                // file never stops initialisation. Those defaults are written back to the file at
                // the next stop or calibration save.
                if (File.Exists(OLD_ConfigFileName))
                    // Load config from file
                    config = PluginConfig.FromFile(OLD_ConfigFileName, typeof(ProfilemerConfig));
                else
                    // Create new plugin config
                    config = new ProfilemerConfig();
            }
            catch (Exception ex)
            {
                // Report erorr
                MessageBox.Show("Erorr occured in " + this.OLD_ConfigFileName + " plugin initialization: " + ex.Message);
                // Create new plugin config
                config = new ProfilemerConfig();
            }
            // Save plugin config
            Config = config;
        }

        public ProfilemerPlugin()
        // Constructor
        {
            // Set plugin name
            this.Name = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(138146);
        }

        /// <summary>
        /// Main graph control object from plugin form
        /// </summary>
        private ZedGraphControl GraphControl => MainForm.GraphControl;

        private GraphPane GPane
        // Return main grapth pane object
        {
            get
            {
                return GraphControl.GraphPane;
            }
        }

        public override void OLD_PrepareForm()
        {
            // Create form
            MainForm = new ProfilemerPluginForm();
            // Set plugin form
            OLD_MainForm = MainForm;

            // Subcribe for clear button event
            MainForm.ClearClb += new EventHandler<EventArgs>(MainFormClearClb);
            // Subcribe for save button event
            MainForm.SaveClb += new EventHandler<EventArgs>(MainFormSaveClb);

            // Create data point list
            Data = new PointPairList();
            // Add new curce for graph
            ProfileCurve = (LineItem)GPane.AddCurve(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(12486), Data, Color.Red);

            // Deisable clb use radio button
            MainForm.UseClb_radioButton.Enabled = cfg.ClbPresent;
            // Update use clb radio button
            MainForm.UseClb = cfg.ClbPresent ? cfg.UseClb : false;

            // Show main plugin form
            MainForm.Show();

            base.OLD_PrepareForm();
        }

        public override void OLD_OnStart(PluginParams prm)
        // Start
        {
            base.OLD_OnStart(prm);

            try
            {
                // Reset erorr
                ErorOccured = false;

                // Prepare form
                OLD_PrepareForm();
            }
            catch (Exception e)
            {
                // Erorr
                ErorOccured = true;

                MessageBox.Show("Erorr occured in " + this.Name + " plugin start: " + e.Message, HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(138236));
            }
        }

        public override void OLD_OnStop(PluginParams prm)
        // Stop
        {
            if (MainForm != null)
            {
                // Save plugin config
                cfg.UseClb = MainForm.UseClb;
            }
            // Save plugin config
            cfg.Save(this.OLD_ConfigFileName);

            base.OLD_OnStop(prm);
        }

        private void MainFormClearClb(object sender, EventArgs e)
        // CLB was cleaned
        {
            cfg.ClearClb();
        }

        private void MainFormSaveClb(object sender, EventArgs e)
        // CLB save asked
        {
            // Alter plugin config
            cfg.MakeClb(MainForm.Zone1Size, MainForm.Zone2Size);

            // Deisable clb use radio button
            MainForm.UseClb_radioButton.Enabled = cfg.ClbPresent;

            // Save plugin config
            Config.Save(this.OLD_ConfigFileName);
        }

        /// <summary>
        /// Plugin configuration
        /// </summary>
        public ProfilemerConfig cfg
        // Return plugin config (casted from plugin base config)
        {
            get
            {
                return (ProfilemerConfig)Config;
            }
        }

        public override void OLD_OnTimer(PluginParams prm)
        // Plugin timer event
        {
            base.OLD_OnTimer(prm);

            // Request redraw
            OLD_OnRedraw(prm);
        }

        // Seq of data from Profilemer
        private PointPairList Data;
        // Curve
        private LineItem ProfileCurve;

        private unsafe void MemCopy(float[] src, IntPtr dest, int length)
        // Copy memory
        {
            // A zero pointer is reported and nothing is written. The loop copies src.Length
            // floats, not length, so the target must hold the whole array.
            if (dest.ToInt32() == 0)
            {
                // Null pointer
                MessageBox.Show(this.MainForm, HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(138260));
                return;
            }

            float* dst = (float*)dest.ToPointer();

            for (int i = 0; i < src.Length; i++)
                dst[i] = src[i];
        }

        private float[] GetPriborData(IntPtr data)
        // Get data from profilemer pointer
        {
            // The profile is always read as the first 24 ints of the shared block.
            int[] Buffer = new int[24];

            // Copy pribour data to buffer
            Marshal.Copy(data, Buffer, 0, 24);

            // Parse data to profilemer class
            return cfg.MakePriborData(Buffer, 0, UseClbData);
        }

        // Use calibration when parsing profilemer data
        private bool UseClbData;

        public override void OLD_OnRedraw(PluginParams prm)
        // Requested plugin redraw
        {
            // Redraw only in main thread
            if (Thread.CurrentThread.ManagedThreadId != GUI_ThreadNumber)
                return;

            // Plugin has erorr
            if (ErorOccured)
                return;

            // Once the form is closed this sets the error flag, so the message box shows once and
            // later redraws return early.
            if (MainForm == null || MainForm.IsDisposed)
            {
                // Plugin error
                ErorOccured = true;
                MessageBox.Show(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(138306), HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(138236));
                return;
            }

            try
            {
                // Make array of data to parce
                int[] DataArr = new int[52];

                // Copy data to plugin buffer array
                Marshal.Copy(prm.ModB, DataArr, 0, 52);

                // Index 48 falls past the 24 raw profile values; it is only shown in the curve
                // label.
                int LastValue = DataArr[48];

                int NumberOfPoints;
                NumberOfPoints = 24;

                // Get knifes profile data
                UseClbData = MainForm.UseClb;
                float[] Values = GetPriborData(prm.ModB);

                // Paint value
                double[] ValuesX;
                double[] ValuesY;
                ValuesX = new double[NumberOfPoints];
                ValuesY = new double[NumberOfPoints];
                for (int x = 0; x < NumberOfPoints; x++)
                {
                    float Value = Values[x];
                    // Spreads the 24 samples evenly round a full circle, 2π/24 apart (15° per
                    // step), so sample 6 lands at 90° and each value is used as the radius.
                    double Angle = 3.141592653589793d / (float)NumberOfPoints * (float)x * 2d;
                    ValuesX[x] = Value * Math.Cos(Angle);
                    ValuesY[x] = Value * Math.Sin(Angle);
                }

                // Index 50 of the same 52-int block is passed to the form as the device status.
                MainForm.PriborStatus = DataArr[50];

                // Calibration samples are gathered on every redraw while a zone button is held, so
                // the number of samples depends on how long the timer runs in that state.
                if (MainForm.ButtonsState == ClbButonsState.Button1)
                    // Add zone1 clb data
                    cfg.AddClbData(DataArr, 0);
                else if (MainForm.ButtonsState == ClbButonsState.Button2)
                    // Add zone2 clb data
                    cfg.AddClbData(DataArr, 1);

                // Set last label
                ProfileCurve.Label.Text = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(12486) + LastValue.ToString();

                Data.Clear();

                // Add data
                Data.Add(ValuesX, ValuesY);
                // Repeats the first point after the 24 samples so the drawn polygon closes back on
                // its start; without it the line stops one step short of the circle.
                Data.Add(ValuesX[0], ValuesY[0]);

                // Axis beautifier
                GPane.XAxis.Scale.Min = GPane.YAxis.Scale.Min;
                GPane.XAxis.Scale.Max = GPane.YAxis.Scale.Max;

                GraphControl.AxisChange();
                GraphControl.Invalidate();
            }
            catch (Exception e)
            {
                // Erorr
                ErorOccured = true;

                MessageBox.Show(OLD_MainForm, HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(138360) + e.Message, this.Name);
            }
        }

        public override void OLD_OnFrameReceived(PluginParams prm)
        // Frame from profilemer received
        {
            try
            {
                // Offset of output buffer (in values)
                int OutputOffset = 1000;

                // Make array of data to parce
                float[] Data;
                Data = GetPriborData(prm.ModB);

                int[] DataArr = new int[24];

                // Copy to int
                for (int x = 0, loopTo = Data.Length - 1; x <= loopTo; x++)
                    DataArr[x] = (int)Data[x];

                // Write parsed data back to the shared buffer
                IntPtr Source = prm.ModB;
                // The output starts 1000 four-byte values past the start of the shared block, byte
                // offset 4000. Going through ToInt64 keeps the full address in 64-bit processes.
                IntPtr Target = (IntPtr)(Source.ToInt64() + OutputOffset * 4);
                // Writes exactly 24 ints, so the converted data is expected to hold no more than
                // 24 values, the same count as the raw block read in GetPriborData.
                Marshal.Copy(DataArr, 0, Target, 24);
            }
            catch
            {
                MessageBox.Show(OLD_MainForm, HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(138422), this.Name);
            }
        }

    }
}
