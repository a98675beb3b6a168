/*
 * Declares a plugin that imports five stdcall functions from a native calibration library and
 * pairs each with an overridable virtual wrapper, while registration start, calibration flagging
 * and the channel callback have empty bodies. Activate forwards its arguments to the base class
 * unchanged. GetSidePanelControl is the only member that branches: it builds and links a form only
 * when Deb is true. The static sidePanel field is shared by every instance, unlike the
 * per-instance numeric, string and statistics fields.
 */
using System.Collections.Generic;
using Brideno;
using Brideno.Control;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    #region Base classes

    public class Pelnovel60_2T : BasePlugin
    {
        #region Variables and constants

        #region Fields

        private double teta;

        private double phi;

        private double alpha;

        private double gamma;

        private double gTotal;

        private double mTotal;

        private double dip;

        private double voltage;

        private string clbPath;

        private double[] voltages;

        private Dictionary<string, Stat> stats;

        private double minValue;

        private double maxValue;

        private int counter;

        protected string ChSuf;

        private int moduleNumber;

        protected string ModuleName;

        private bool clbLoaded;

        /// <summary>
        /// Because it is static, one value is shared by every Pelnovel60_2T instance and by every
        /// instance of a derived plugin.
        /// </summary>
        private static PelnovelSTControl sidePanel;

        #endregion

        #region Methods

        /// <summary>
        /// StdCall means the callee clears the stack; the path is marshalled as an ANSI BSTR, a
        /// length-prefixed single-byte string.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("Calc60Lib2.dll", EntryPoint = "LoadClb", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern bool LoadClb(ushort p0, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.AnsiBStr)] string p1);

        [System.Runtime.InteropServices.DllImport("Calc60Lib2.dll", EntryPoint = "CalcVoltage", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private unsafe static extern bool CalcVoltage(int p0, double* p1);

        [System.Runtime.InteropServices.DllImport("Calc60Lib2.dll", EntryPoint = "Calc60Data2Tmp", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private unsafe static extern bool Calc60Data2Tmp(int p0, int p1, int p2, int p3, int p4, int p5, int p6, int p7, double* p8, double* p9, double* p10, double* p11, double* p12, double* p13);

        /// <summary>
        /// Takes the same eight integer inputs as Calc60Data2Tmp but seven double pointers instead
        /// of six, so the caller must supply one extra writable double.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("Calc60Lib2.dll", EntryPoint = "Calc60Data2TmpN", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private unsafe static extern bool Calc60Data2TmpN(int p0, int p1, int p2, int p3, int p4, int p5, int p6, int p7, double* p8, double* p9, double* p10, double* p11, double* p12, double* p13, double* p14);

        [System.Runtime.InteropServices.DllImport("Calc60Lib2.dll", EntryPoint = "Loaded", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern bool Loaded();

        #region DLL wrapper

        /// <summary>
        /// The base wrappers return true and leave every pointed-to double unchanged, so output
        /// variables passed to them keep the values they held before the call.
        /// </summary>
        protected virtual bool Load_Clb(ushort num, string path) { return true; }

        protected virtual unsafe bool Calc_Voltage(int u, double* uu) { return true; }

        protected virtual unsafe bool Calc_60Data2Tmp(int ax, int ay, int az, int fx, int fy, int fz, int tmp1, int tmp2, double* Teta, double* Phi, double* Alpha, double* Gamma, double* G, double* M) { return true; }

        protected virtual unsafe bool Calc_60Data2TmpN(int ax, int ay, int az, int fx, int fy, int fz, int tmp1, int tmp2, double* Teta, double* Phi, double* Alpha, double* Gamma, double* G, double* M, double* N) { return true; }

        protected virtual bool _Loaded() { return true; }

        #endregion

        #region Стадии регистрации

        /// <summary>
        /// Инициализация
        /// </summary>
        public override void StartRegistring()
        {

        }

        /// <summary>
        /// Запись параметров кодоразделительной СТ
        /// </summary>
        protected virtual void SetClbloaded(string num)
        {

        }

        #endregion

        #region Расчет данных

        /// <summary>
        /// Returns 0.0 for every name and value; neither the stats dictionary nor the minValue and
        /// maxValue fields are consulted.
        /// </summary>
        private double ReadCoefficient(string name, double value)
        {
            return default(double);
        }

        /// <summary>
        /// Отсчёты каналов
        /// </summary>
        /// <param name="data">Расчётные данные</param>
        /// <param name="raw">Срезы АЦП</param>
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {

        }
        #endregion        
               
        #endregion

        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
        }

        public override object GetSidePanelControl()
        {
            // When Deb is anything other than true, no form is built and null is returned, so
            // callers must handle a missing side panel.
            if (Deb == true)
            {
                Form1 _Form1 = new Form1();
                // The new form is given a reference to this plugin through Ass.plug before it is
                // returned, so the form and the plugin refer to each other.
                _Form1.Ass.plug = this;
                return _Form1;
            }
            else
            {
                return null;
            }
        }        
        
        #endregion
    }

    #endregion
}
