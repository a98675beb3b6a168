using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>A method taking one int, invoked on a control's thread (SetAnswerStatus).</summary>
    public delegate void VoidInt(int value);

    public static class ControlInvokeExtensions
    {
        /// <summary>Runs the method on the control's thread (directly when already there).</summary>
        public static void MethodInvoker(this Control control, Delegate method, params object[] args)
        {
            if (control.InvokeRequired)
                control.Invoke(method, args);
            else
                method.DynamicInvoke(args);
        }

        public static void MethodInvoker(this Control control, Action method)
        {
            MethodInvoker(control, (Delegate)method);
        }
    }

    /// <summary>The window host of the spectrometer plug-ins' forms: it shows the form it is given.</summary>
    public class OutForm
    {
        static readonly OutForm instance = new OutForm();

        public static OutForm GetInstance()
        {
            return instance;
        }

        public void NewPluginForm(Form form)
        {
            form.Show();
        }
    }

    /// <summary>A spectrometer's table window; the open one is GetInstance().</summary>
    public class SpecTblForm : Form
    {
        static SpecTblForm current;

        public SpecTblForm()
        {
            current = this;
        }

        public static SpecTblForm GetInstance()
        {
            return current != null && !current.IsDisposed ? current : null;
        }

        /// <summary>The station the table is taken at.</summary>
        public int StationNumber { get; set; }
    }

    /// <summary>СГК-1024's table window.</summary>
    public class SGK_1024TblForm : SpecTblForm
    {
        /// <summary>How the tool is polled (0 and 1: the label of the parameter set follows the settings).</summary>
        public int InterfaceType { get; set; }
    }

    /// <summary>
    /// СГК-1024's parameter window: it edits the parameters of the form it is given (the
    /// sensitivity threshold and the accumulation time) and puts them back on OK.
    /// </summary>
    public class SGK_1024PrmSetForm : Form
    {
        public SGK_1024PrmSetForm(SGK_1024PluginForm form)
        {
            Text = form.Text;
            var usil = new NumericUpDown { Dock = DockStyle.Top, Minimum = form.Usil_numericUpDown.Minimum, Maximum = form.Usil_numericUpDown.Maximum, Value = form.Usil_numericUpDown.Value };
            var acc = new NumericUpDown { Dock = DockStyle.Top, Minimum = form.AccTime_specComand.Minimum, Maximum = form.AccTime_specComand.Maximum, Value = form.AccTime_specComand.Value };
            var ok = new Button { Dock = DockStyle.Bottom, Text = "OK" };
            ok.Click += (s, e) =>
            {
                form.Usil_numericUpDown.Value = usil.Value;
                form.AccTime_specComand.Value = acc.Value;
                Close();
            };
            Controls.AddRange(new Control[] { acc, usil, ok });
        }
    }

    /// <summary>A slide server; Connected switches it on and off.</summary>
    public class Srv
    {
        public bool Connected { get; set; }
    }

    /// <summary>The slide servers, by number.</summary>
    public class SldSrvList
    {
        readonly List<Srv> servers = new List<Srv>();

        public Srv GetSrv(int n)
        {
            return n >= 0 && n < servers.Count ? servers[n] : null;
        }
    }

    /// <summary>The spectrum analyser's task manager: its slide servers and the sensitivity threshold it hands on.</summary>
    public class AnalyzerTaskManager
    {
        static readonly AnalyzerTaskManager mngr = new AnalyzerTaskManager();

        public static AnalyzerTaskManager GetMngr()
        {
            return mngr;
        }

        public SldSrvList SldSrv { get; } = new SldSrvList();

        /// <summary>Raised with the new sensitivity threshold.</summary>
        public event VoidInt ChangeProgress;

        public void InvokeChangeProgress(int value)
        {
            ChangeProgress?.Invoke(value);
        }
    }
}
