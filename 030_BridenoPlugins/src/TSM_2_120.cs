/*
 * Drives a profilograph plugin in two modes, full or reduced, chosen by the activation argument.
 * After a registrator connects, it rebuilds the planshet's roads and curves from one of two
 * assembly choices, saves both, and notifies the interface. During registration it switches the
 * shared side panel's registering state and sets the time-registration mode. It also repacks each
 * incoming data block so that selected samples sit from index 5000 onward.
 */
using Brideno;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.IO;

namespace Brideno.Plugins
{
    /// <summary>
    /// Плагин реализующий работу с профилографом 2-120
    /// </summary>
    public class TSM_2_120 : BasePlugin
    {
        /// <summary>
        /// Static cache filled on the first read of Config and shared by all instances.
        /// </summary>
        private static TSM_2_120_Config _config;

        /// <summary>
        /// Static side panel shared by all instances; cleared on disconnect and recreated when null
        /// or disposed.
        /// </summary>
        private static TSM_2_120Control _control;

        /// <summary>
        /// Путь к файлу конфигурации плагина
        /// </summary>
        private static string ConfigFileName
        {
            get
            {
                return RegPaths.UserDeviceSettingsPath + TSMRegLists.List[TSMRegLists.TsmPaths.PluginSettingsPath];
            }
        }

        /// <summary>
        /// Файл конфигурации плагина
        /// </summary>
        public static TSM_2_120_Config Config
        {
            get
            {
                // Loads only once; a missing file or any exception while loading leaves the
                // default config in place.
                if (_config == null)
                {
                    _config = new TSM_2_120_Config();

                    try
                    {
                        String f = ConfigFileName;

                        if (File.Exists(f))
                        {
                            _config = PluginConfig.FromFile(f, typeof(TSM_2_120_Config)) as TSM_2_120_Config;
                        }

                    }
                    catch
                    {
                    }
                }

                // Reassigned on every read, so FileName follows the current settings path.
                _config.FileName = ConfigFileName;

                return _config;
            }
        }

        /// <summary>
        /// Полный режим предоставлени данных
        /// </summary>
        public static bool FullMode { get; set; }

        public TSM_2_120()
        {
        }



        /// <summary>
        /// Выполняется перед началом регистрации
        /// </summary>
        public override void StartRegistring()
        {
            // The panel is touched only while it exists and is not disposed; the time mode is set
            // whatever the panel state.
            if (_control != null)
            {
                if (!_control.IsDisposed)
                {
                    _control.SetRegistring(true);
                }

            }


            ((Reg3Config)Reg3Config.Instance).RegByTimeMode = FullMode ? RegByTimeMode.Auto : RegByTimeMode.AutoOneFile;
        }

        /// <summary>
        /// Выполняется после завершения регистрации
        /// </summary>
        public override void StopRegistring()
        {
            if (_control != null)
            {
                if (!_control.IsDisposed)
                {
                    _control.SetRegistring(false);
                }
            }
        }

        /// <summary>
        /// Выбор диапазонов
        /// </summary>
        public void SelectMode()
        {
            // Path is the planshet file's directory combined with its assembly file name, plus a
            // suffix from the path list.
            String f = Path.Combine(Path.GetDirectoryName(Planshet.FileName), ((Planshet)Planshet).AssemblyFile) + TSMRegLists.List[TSMRegLists.TsmPaths.MainAsmPath];

            if (!File.Exists(f))
            {
                return;
            }

            Asm osm = Brideno.XmlSerrializedObject.FromFile<Asm>(f);

            // Needs exactly two choices: index 0 serves full mode and index 1 reduced mode; any
            // other count leaves the planshet unchanged.
            if (osm.Available.Count != 2)
            {
                return;
            }

            osm.Selected.Clear();
            osm.Selected.Add(osm.Available[FullMode ? 0 : 1]);

            // Roads and curves are replaced wholesale by those of the newly built planshet, not
            // merged.
            Planshet inp = (Planshet)osm.CreatePlanshet();

            ((List<Road>)((Planshet)Planshet).Roads).Clear();
            ((List<Curve>)Planshet.Curves).Clear();

            ((List<Road>)((Planshet)Planshet).Roads).AddRange(inp.Roads);

            ((List<Curve>)Planshet.Curves).AddRange(inp.Curves);

            Planshet.Save();
            osm.Save();

            // Передаём в интерфейс список выбранных каналов(и сочетаний)
            ((BasePlugin)this).SendClearAllData();
            ((BasePlugin)this).SendNewPlanshet((Planshet)Planshet);
        }

        public override object GetAcControl(object param)
        {
            // Each call builds a new gains control, replacing the public AcControl reference.
            AcControl = new TSM_2_120_Gains_Control();

            if (FullMode)
            {
                AcControl.SetFullMode();
            }


            return AcControl;
        }

        public TSM_2_120_Gains_Control AcControl;

        public override void Activate(string argument, Planshet plt, Brideno.PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);

            // Only "full", in any letter case and with surrounding spaces, selects full mode; the
            // flag takes effect on connect or side panel creation.
            _fullArgument = Argument.Trim().ToLower() == "full";
        }

        public override void RegistratorConnected()
        {
            // Set before SelectMode, which uses FullMode to pick the choice index.
            FullMode = _fullArgument;
            SelectMode();
        }

        public override void RegistratorDisconnected()
        {
           _control = null;
        }

        public override void RegDataReceived(RegData raw)
        {
            // Blocks are 1024 samples apart, and 1000 samples are taken from offset 64 in each.
            // Block 2 gives indices 2112 to 3111. Full mode reads blocks 2 and 3, so 2000 samples
            // land at 5000 to 6999. Reduced mode reads blocks 0 to 3, so 4000 samples land at 5000
            // to 8999.
            ushort[] rawb = new ushort[10000];

            ((RegData)raw).DataB.CopyTo(rawb, 0);

            var jjjk = 64;
            List<ushort> chnlb = new List<ushort>();

            for (Int32 outerb = FullMode ? 2 : 0; outerb < 4; outerb++)
            {
                for (var i = 0; i < 1000; i++)
                {
                    chnlb.Add(rawb[i + jjjk + outerb * 1024]);
                }
            }

            for (int i =0; i<chnlb.Count; i++)
            {
                rawb[i + 5000] = chnlb[i] ;
            }

            ((RegData)raw).DataB = rawb;

            return;
        }

        public override object GetSidePanelControl()
        {
            FullMode = _fullArgument;

            // Reuses a live panel and only rebinds it to this instance.
            if (_control == null || _control.IsDisposed)
            {
                _control = new TSM_2_120Control(this);
            }
            else
            {
                _control.TSM_2_120 = this;
            }

            _control.Tag = "reg_by_TSM_2-120_flag";
            return _control;
        }

        bool _fullArgument;
    }
}
