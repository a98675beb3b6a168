/*
 * Declares a plugin derived from BasePlugin with fields for a processing module, a form timer, a
 * dialog, LIS reading and recording, result stamping and a vector command, and overrides the base
 * lifecycle, registration and recording callbacks. Every override has an empty body, so host calls
 * for start, stop, frames, timers, registration and recording return at once and change no state.
 * Both properties return null.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;

namespace Brideno.Plugins
{
    public class SGK_1024Plugin : BasePlugin
    {

#region Общие
        private SGK1024Processing     module   = null;
        private System.Windows.Forms.Timer    timer    = null;
        private SGK_1024PluginForm   dialog   = null;

        #region Запись результатов в файл

        private bool     isRecorder         = false;

        private string   date;
        private bool     isNewRecord        = false;
        private string   time;

        private LISReader lisRD;
        private List<LISRecord> spectrMeasures;
        private List<LISRecord> spectrMeasuresOnRecord;
        int countMeasures = 0;

        /// <summary>
        /// prms is the only field given an object at construction; the rest keep their defaults
        /// (null, false or 0).
        /// </summary>
        SGK1024Params    prms               = new SGK1024Params();

        #endregion

        #region Поддержка изменения параметров
        private bool init_vrb = false;
        #endregion

        #region Запись в ЛИС
        private LISRecorder lisWork = null;
        #endregion

        #region Векторная команда
        /// <summary>
        /// These public command fields default to no pending send, address 0x0ffe, Gektor command 0
        /// and Vulcan command 2, and no method in this class changes them.
        /// </summary>
        public bool NeedToSendCmd=false;
        public ushort CmdAdr = 0x0ffe;
        public ushort GektorCmd = 0x0;
        public ushort VulcanCmd = 2;
        #endregion


        #region Утилиты

        int timeOutTimer = 0;

        #endregion


#endregion

        public string ClbFile
        {
            // Always null, so callers get no calibration file name.
            get { return null; }
        }

        public SGK1024Config cfg
        {
            // Always null, so a caller must check before using the configuration.
            get { return null; }
        }

        public override void OLD_Initalize()
        {
        }

        public override void OLD_OnStart(PluginParams prm)
        {
        }

        public override void OLD_PrepareForm()
        {
        }

        public override void OLD_OnStop(PluginParams prm)
        {
        }

        public override void OLD_OnFrameReceived(PluginParams prm)
        {
        }

        public override void OLD_OnParamSet(object sender, SpecPrmSetEventArgs e)
        {
        }

        public override void OLD_OnStartSaving(PluginParams prm)
        {
        }

        public override void OLD_OnStopSaving(PluginParams prm)
        {
        }

        public override void OLD_OnDrawSpectr(PluginParams prm)
        {
        }

        public override void OLD_OnRedraw(PluginParams prm)
        {
        }

        public override void OLD_OnTimer(PluginParams prm)
        {
        }

        /// <summary>
        /// Inside this method the cfg parameter hides the cfg property, so the name refers to the
        /// argument.
        /// </summary>
        public override void Activate(string argument, Brideno.Registration.Planshet plt, PriborConfig cfg)
        {
        }

        public override void StartRegistring()
        {
        }

        public override void StopRegistring()
        {
        }

        public override void RegDataReceived(RegData raw)
        {
        }

        public override void CurvesCalculated(OneStepRecord data)
        {
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }

        public override void StartRecord()
        {
        }

        public override void StopRecord()
        {
        }
    }
}
