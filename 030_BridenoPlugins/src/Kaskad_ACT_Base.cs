/*
 * Holds the device state shared by this family of plugins: the model name, the header type,
 * dead-time and gain settings, and five raw parameter words. The model name is first taken from
 * the "mnem" activation argument and can then be replaced by a dialog shown when the registrator
 * connects. For the two LORNELIO models, that same connect step asks for a header value and stores
 * the matching table key in HeaderType. A global command handler keeps the dead-time and gain
 * fields current, and SetTecChannels copies parameter words into a record's channels.
 */
namespace Brideno.Plugins
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Brideno;
    using Brideno.Dialogs;
    using Brideno.Registration;

    public partial class Kaskad_ACT_Base : BasePlugin
    {
        public static string Mnem = "LORNELIO ACT MC";
        /// <summary>
        /// Maps a header index to the value offered in the header dialog. Values are distinct per
        /// model, so a selected value maps back to exactly one index.
        /// </summary>
        private static Dictionary<int, int> _headerTypes = new Dictionary<int, int>();
        /// <summary>
        /// Static, so every plugin instance shares it. It stays 0 until a header is chosen for an
        /// MC or MC+ model.
        /// </summary>
        public static int HeaderType = 0;
        public static int DeadTimeWF = 0;
        public static int DeadTimeWFC = 0;
        public static int Gain;
        public float[] CLB = new float[128];
        private bool IsTecReady;
        private float Tec1;
        private float Tec2;
        private float Tec3;
        private float Tec4;
        /// <summary>
        /// Static and shared by all instances. CalcTecValues reads these words, not the array
        /// passed to SetTecChannels.
        /// </summary>
        protected static ushort[] TecParams = new ushort[5];

        private bool IsActMc
        {
            // Exact, case-sensitive match against Mnem, so the casing of the stored name decides
            // which model branch runs.
            get { return Mnem == "LORNELIO ACT MC"; }
        }

        private bool IsActMcPlus
        {
            get { return Mnem == "LORNELIO ACT MC+"; }
        }

        private bool IsActType1
        {
            get { return Mnem == "ACT type 1"; }
        }

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            // Without a "mnem" argument, Mnem keeps its current value, which starts as "LORNELIO
            // ACT MC".
            if (base.ArgParams.ContainsKey("mnem"))
            {
                Mnem = (base.ArgParams["mnem"].Trim()).ToUpper();
            }
        }

        /// <summary>
        /// The same two entry points are imported from three native libraries under distinct C#
        /// names, all with Cdecl. Callers must pass pinned buffers large enough for the native
        /// code.
        /// </summary>
        [DllImport("SRV_ACT6.dll", EntryPoint = "CalcClbKoef", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe int CalcClbKoef(string cPath, int ProbeNum, float* calicoef);

        [DllImport("SRV_ACT6.dll", EntryPoint = "DefineDeviRota", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe void DefineDeviRota(short* iRaw, float* calicoef, float* T, float* Devi, float* Rota, float* PeriodRota);
        [DllImport("SRV_ACT8.dll", EntryPoint = "CalcClbKoef", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe int CalcClbKoef_ACT8(string cPath, int ProbeNum, float* calicoef);

        [DllImport("SRV_ACT8.dll", EntryPoint = "DefineDeviRota", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe void DefineDeviRota_ACT8(short* iRaw, float* calicoef, float* T, float* Devi, float* Rota, float* PeriodRota);

        [DllImport("calkact4.dll", EntryPoint = "CalcClbKoef", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe int CalcClbKoef_ACT4(string cPath, int ProbeNum, float* calicoef);

        [DllImport("calkact4.dll", EntryPoint = "DefineDeviRota", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe void DefineDeviRota_ACT4(short* iRaw, float* calicoef, float* T, float* Devi, float* Rota, float* PeriodRota);

        public override void RegistratorConnected()
        {
            base.RegistratorConnected();
            // Subscribes to the static registrator event, so command values arrive without any
            // polling.
            Brideno.Registrator.GlobalRegComand += new EventHandler<RegCmdEventArgs>(this.Registrator_GlobalRegComand);
            string[] items = new string[] { "ACT type 1", "ACT type 2", "LORNELIO ACT MC", "LORNELIO ACT MC+" };
            OneItemSelectDlg dlg = new OneItemSelectDlg(items)
            {
                Text = "Тип прибора?",
                SelectedItem = UserSettings.GetString("KaskadReport", "LORNELIO ACT MC+")
            };
            // On cancel, Mnem and the saved setting stay as they were.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Mnem = dlg.SelectedItem.ToString();
                UserSettings.Set("KaskadReport", Mnem);
            }
            // The table is rebuilt on every connect. It is filled only for LORNELIO ACT MC and MC+,
            // so other models skip the header prompt and HeaderType stays unchanged.
            _headerTypes.Clear();
            if (!IsActMc)
            {
                if (IsActMcPlus)
                {
                    _headerTypes.Add(0, 56);
                    _headerTypes.Add(1, 74);
                    _headerTypes.Add(2, 85);
                    _headerTypes.Add(3, 145);
                }
            }
            else
            {
                _headerTypes.Add(0, 74);
                _headerTypes.Add(1, 85);
                _headerTypes.Add(2, 145);
            }
            if (IsActMc || IsActMcPlus)
            {
                // Values are boxed as objects for the dialog. The unboxing cast to int below
                // depends on this.
                dlg = new OneItemSelectDlg(_headerTypes.Values.Select(v => (object)v).ToArray())
                {
                    Text = "Тип шапки на Input_1"
                };
                // Cancelling here leaves HeaderType at its previous value.
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                int type = (int)dlg.SelectedItem;
                // Finds the key whose value equals the selection. For example, choosing 85 gives
                // HeaderType 2 for MC+ and 1 for MC.
                using (Dictionary<int, int>.KeyCollection.Enumerator enumerator = _headerTypes.Keys.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        int index = enumerator.Current;
                        if (_headerTypes[index] == type)
                        {
                            HeaderType = index;
                        }
                    }
                }
            }
        }

        private void Registrator_GlobalRegComand(object sender, RegCmdEventArgs e)
        {
            // Only commands whose Param is a PriborCommand are handled. Any other command is
            // ignored.
            Brideno.PriborCommand command = ((RegCommand)e.Command).Param as Brideno.PriborCommand;
            if (command != null)
            {
                // Each name is checked on its own, so a command updates at most the one field
                // whose name it matches.
                if (command.CommandName == "DeadTimeWF")
                {
                    DeadTimeWF = (int)command.Value;
                }
                if (command.CommandName == "DeadTimeWFC0")
                {
                    DeadTimeWFC = (int)command.Value;
                }
                if (command.CommandName == "Gain")
                {
                    Gain = (int)command.Value;
                }
            }
        }

        /// <summary>
        /// Writes tp[0] through tp[4] to five channels in a fixed order. When IsTecReady is set, it
        /// then overwrites TecParamReady with Tec1 and adds three more channels taken from the
        /// static words.
        /// </summary>
        protected void SetTecChannels(ushort[] tp, RegistredData data)
        {
            Utils.Set(data.Chanels, "TecParam1", tp[0]);
            Utils.Set(data.Chanels, "TecParam2", tp[1]);
            Utils.Set(data.Chanels, "TecParam3", tp[2]);
            Utils.Set(data.Chanels, "TecParamReady", tp[3]);
            Utils.Set(data.Chanels, "TecParamState", tp[4]);
            if (this.IsTecReady)
            {
                // For example, if TecParams holds {10, 20, 30, 1, 0}, TecParamReady becomes 1,
                // T_SiPM 10, E_PKE 20 and F 30.
                CalcTecValues();
                Utils.Set(data.Chanels, "TecParamReady", Tec1);
                Utils.Set(data.Chanels, "TecParamE_PKE", Tec3);
                Utils.Set(data.Chanels, "TecParamT_SiPM", Tec2);
                Utils.Set(data.Chanels, "TecParamF", Tec4);
            }
        }

        /// <summary>
        /// Takes the cooler values from the shared TecParams words: ready flag, then the three parameters.
        /// </summary>
        private void CalcTecValues()
        {
            Tec1 = TecParams[3];
            Tec2 = TecParams[0];
            Tec3 = TecParams[1];
            Tec4 = TecParams[2];
        }
    }
}
