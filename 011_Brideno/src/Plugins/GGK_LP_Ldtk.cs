using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Alarms;
using Brideno.ClbFiles;
using Brideno.Plugins.KaskadAsmUviversal;
using Brideno.Registration;
using GarteDex;
using Ikm;
using Kadr.Protocol;
using Kaskad.GGK.LP.Control;
using Kaskad.Protocols;
using Kaskad.ReportProvider;
using Kaskad.Storage;
using LWD_UI;



namespace Brideno.Plugins
{
    /// <summary>
    /// Density tool plug-in. It prepares tool settings, builds the command sent to the tool and
    /// allocates buffers for the native calculation library.
    /// </summary>
    public class GGK_LP_Ldtk : KaskadDllBase
    {
        // ULDM implementation for LDT (active)
        private int _ULDMRLDLLLogarithmicPowerCount;
        private int _ULDMRLDLLLogarithmicMemory;
        private float[] _ULDM_UTZ_F;
        private float[] _ULDM_RxsRec_F;
        private float[] _ULDM_RxsTrans_F;
        private float[] _ULDM_RxpRec_F;
        private float[] _ULDM_RxpTrans_F;
        private ushort[] _ULDM_ChannelLogarithmic;
        private bool _ULDM_Balancing;
        private DateTime _ULDM_StabTime;
        private Dictionary<string, double> _ULDM_DictChannels;
        private StringBuilder _ULDM_rowStatistic;
        private int _ULDM_CounterRequireRent;
        // ГГК-СП control (обновляем формы, управляем временем)
        private static KaskadAsmUviversal.Kaskad_GGK_LP_Control _ggkControl;



        private ushort[] _rxbuffer;
        private DateTime _lastChangeApps;
        private int _countError;
        private int _oldLOS;
        private int _periodSendPri;
        private bool _waitCommandAnswer;

        /// <summary>
        /// Адрес ИМ
        /// </summary>
        public override int ToolAdress
        {
            // The tool address is always 0. It is also passed to the control with each data
            // record.
            get { return 0; }
        }

        /// <summary>
        /// Новые данные
        /// </summary>
        /// <param name="data">конечные данные</param>
        /// <param name="raw">исходящие данные</param>
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            
        }

        /// <summary>
        /// Новые сырые данные
        /// </summary>
        /// <param name="raw">исходящие данные</param>
        public override void RegDataReceived(RegData raw)
        {
        }

        private float CalculateSweakIndex()
        {
            return 0;
        }

        /// <summary>
        /// Имя модуля
        /// </summary>
        public string ModuleName
        {
            get { return "ГК-К ГГК-ЛП Ldt-k"; }
        }

        #region import from CalcLdt.dll
        /// <param name="index">индекс интервала</param>
        /// <param name="stationName">имя станции</param>
        /// <param name="Direction">систем. в-трое или др</param>
        /// <param name="_UTZ_F">вх. параметры для gamma</param>
        /// <param name="_RxsRec_F">вх. затухание</param>
        /// <param name="_RxpRec_F">вх. фаза</param>
        /// <returns>Код ошибки, 0-ОК</returns>
        [DllImport("CalcLdt.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int PreparationCalibrationDataLdtFromClbFile(int index, string stationName, int Direction, float* _UTZ_F, float* _RxsRec_F, float* _RxpRec_F);

        /// <summary>
        /// Расчёт показаний прибора Ldt-к
        /// </summary>
        /// <param name="index">Текущий индекс интервала или депта</param>
        /// <param name="ADDR_IND_F">The addr_ UND F.</param>
        /// <param name="_TIME_F">Блок-фрейма или интервала, с, float.</param>
        /// <param name="ThorT">THORT, оС, float</param>
        /// <param name="_UTZ_F">UTRZ, мВ, float</param>
        /// <param name="_RxsRec_F">Затухание приемных антенн Тx1-Rx2(21), ТX3-RX4(43), дБ, float </param>
        /// <param name="_RxpRec_F">фазы приемников 21, 43</param>
        /// <param name="_ULDM_ChannelLogarithmic">The _ ULDM_ channel logarithmic.</param>
        [DllImport("CalcLdt.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int CalculationFrameLdt(int index, ushort* ADDR_IND_F, float _TIME_F, float* ThorT, float* _UTZ_F, float* _RxsRec_F, float* _RxpRec_F, ushort* _ULDM_ChannelLogarithmic);

        /// <summary>
        /// Наполняет буфер буфер для отсылки в прибор
        /// </summary>
        /// <param name="index">Текущий индекс интервала или депта</param>
        /// <param name="speed">The speed.</param>
        /// <param name="periodSend">The period send.</param>
        /// <param name="dataTool">The data tool.</param>
        /// <param name="RX_REPLY_ReHS">The rx_ reply re hs.</param>
        [DllImport("CalcLdt.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe void ReturnCommandToTool(int index, float speed, float periodSend, float* dataTool, ushort* RX_REPLY_ReHS);

        /// <summary>
        /// Наполняет буфер буфер для отсылки в прибор для нового ПО
        /// </summary>
        /// <param name="index">Текущий индекс интервала или депта</param>
        /// <param name="speed">The speed.</param>
        /// <param name="periodSend">The period send.</param>
        /// <param name="dataTool">The data tool.</param>
        /// <param name="RX_REPLY_ReHS">The rx_ reply re hs.</param>
        [DllImport("CalcLdt_2013.dll", EntryPoint = "ReturnCommandToTool", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe void ReturnCommandToTool_2013(int index, float speed, float periodSend, float* dataTool, ushort* RX_REPLY_ReHS);

        /// <summary>
        /// The values run from 0 to 16 in declaration order, so inserting a member shifts every
        /// later index.
        /// </summary>
        private enum ComponentIndex
        {
            SLDT = 0,
            CLDT,
            STLD,
            RLDL,
            RSDL,
            ITDL,
            RLIT,
            TLIT,
            RDEN,
            TDEN,
            PEF,
            RHOB,
            ESLD,
            RDLI,
            RDLC,
            DCAL,
            TEML
        }

        #endregion

        private enum Component
        {
            ALDD = 0,
            LLDD,
            SLDD,
            MTRS,
            DVCS
        }

        /// <summary>
        /// Запуск регистратора.
        /// </summary>
        public override void StartRegistring()
        {
            // Настройки инструмента из планшета
            var appDir = Application.StartupPath + "\\";
            var configName = GlobalObjects.Plt.Device.Config;
            // The inner number is appended to the configuration name only when it is present, so
            // the settings path differs per device instance.
            if (GlobalObjects.Plt.Device.InnerNumber != null)
            {
                configName += GlobalObjects.Plt.Device.InnerNumber;
            }
            var fileName = ConfigFileName.Get(
                appDir, configName, GlobalObjects.CurrentTool.Name + ".tlset");
            UI_GGK_LP.USO = Protocols.Kaskad.ToolSettings.Read(fileName);
            // Missing tool settings only produce a message box; registration carries on with a
            // null USO.
            if (UI_GGK_LP.USO == null)
            {
                MessageBox.Show(MainForm, "Нет файла настроек прибора! \n" + fileName);
            }
            // Настройки ГГК-СП
            try
            {
                // Any failure to open or parse the parameter file lands in the catch below. The
                // prompt for the recorder string appears only after a successful load.
                string readBuf = new StreamReader(appDir + "GGK_LP_Parameters.ini").ReadToEnd();
                UI_GGK_LP.GGKSPParams = GGK_SPParams.Load(readBuf);
                MessageBox.Show(MainForm, "Введите строку регистратора");
            }
            catch (Exception miniException2)
            {
                MessageBox.Show(MainForm, "Ошибка чтения файла параметров инструмента \n"
                    + miniException2.Message);
            }

            // Frame periods double at each step: 500, 1000, 2000, 4000.
            float[] _Time_F = { 500f, 1000.0f, 2000.0f, 4000.0f };

            // Данные для передачи в прибор
            float[] DataSend_F = { CounterMuxPeriods, PulseUTRZ, Coeffs[6], Coeffs[7] };
            // The first word is the logging command. The second word is set just below: 0 for
            // calibration type 2, otherwise 0x100 (bit 8 set).
            ushort[] Mode_R_Com = { UI_GGK_LP.GISKPC_LOGGING_COMMAND, 0, 40, 6 };
            if (UI_GGK_LP.TypeCalibration == 2)
            {
                Mode_R_Com[1] = 0;
            }
            else
            {
                Mode_R_Com[1] = 0x100;
            }
            // This must run after the mode word is chosen, because the array is read at this call.
            ReturnToolRequestCommand(editCurrentStep, AskVoltageCounter, DataSend_F, Mode_R_Com);


            #region init LDT
            // Время старта математической обработки
            _ULDM_StabTime = DateTime.Now;
            _ULDM_DictChannels = new Dictionary<string, double>();
            // These values are reset on every start, so a restarted registration begins with empty
            // statistics and a fresh stabilisation time.
            _ULDMRLDLLLogarithmicPowerCount = 4;
            _ULDMRLDLLLogarithmicMemory = 0;
            // The receive-side arrays hold 3072 values, three times the 1024 of the transmit-side
            // arrays. They are handed to native code as raw float pointers.
            _ULDM_UTZ_F = new float[3072];
            _ULDM_RxsTrans_F = new float[1024];
            _ULDM_RxpRec_F = new float[3072];
            _ULDM_RxpTrans_F = new float[1024];
            _ULDM_RxsRec_F = new float[3072];
            _ULDM_ChannelLogarithmic = new ushort[256];
            _ULDM_rowStatistic = new StringBuilder();
            _ULDM_CounterRequireRent = 0;
            #endregion init LDT
        }

        public static void SendCmd(ushort cmd)
        {
            // This locks on the static control itself, so Activate must have created it first. A
            // null control makes the lock throw ArgumentNullException.
            lock (_ggkControl)
            {
                _ggkControl.OneTimeCmd = cmd;
            }
        }

        /// <summary>
        /// Получить Control
        /// </summary>
        /// <returns>Control</returns>
        public override object GetControl(object param)
        {
            // This creates a new control on every call; it is not the static instance used by
            // SendCmd and SkDataReceived.
            return new Kaskad_GGK_LP_Control(param);
        }

        public override void SkDataReceived(OneStepRecord data)
        {
            // The control can stay null if its creation in Activate failed. Data is then dropped
            // silently.
            if (_ggkControl != null)
            {
                _ggkControl.OnData(data, ToolAdress);
            }
        }

        private int PumpNumSensToRegistrator(string a)
        {
            int index = 2;
            return index;
        }

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);

            // Внедряем желание разместить контрол ГГК-СП
            try
            {
                // The control is static and shared by all instances of this plug-in. A failed
                // creation or cast leaves the previous value and is only written to the console.
                _ggkControl = (KaskadAsmUviversal.Kaskad_GGK_LP_Control)GetControl_Major(null);
            }
            catch (Exception e)
            {
                Console.WriteLine("GGK-SP: " + e.Message);
            }
        }
    }
}
