using System;
using System.Windows.Forms;
using Brideno.Registration;
using IGN43WRAP;
using Brideno.CompDLL;
using Brideno.ConfigItems;
using VectorInclinometer_AHRS;

namespace Brideno.Plugins
{
    /// <summary>
    /// Плагин для работы с комплексом аппаратуры вертикального проектирования 5ИК-45.
    /// </summary>
    public class Lornelio_5IK : BasePlugin
    {
        /// <summary>
        /// Wrapper around the 5IK-45 projection device's inclinometer.
        /// </summary>
        private IK5Wrapper.IK5Wrapper Inclin5IK;
        private bool firstBase = true;
        /// <summary>
        /// Prefixes Z, P, C and T group pitch, roll and the third angle for each stage; null means
        /// no value taken yet.
        /// </summary>
        private float? ZPitch = null, ZRoll = null, ZAply = null;
        private float? PPitch = null, PRoll = null, PAply = null;
        private float? CPitch = null, CRoll = null, CAply = null;
        private float? TPitch = null, TRoll = null, TAply = null;
        /// <summary>
        /// Values of pitch and roll kept separately for the same four stages, also null until set.
        /// </summary>
        private float? noZPitch = null, noZRoll = null, noPPitch = null, noPRoll = null, noCPitch = null, noCRoll = null, noTPitch = null, noTRoll = null;
        private System.Text.StringBuilder sbAnglRac;
        private int numAnglRac = 0;

        /// <summary>
        /// Срабатывает при начале регистрации
        /// </summary>
        public override void StartRegistring()
        {
           
        }

        private void CalcAppendValue(float? value, string ch, RegistredData data)
        {
           
        }

        /// <summary>
        /// Native floating-point control-word setter from the C runtime; the mask selects which
        /// bits of value are applied.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("msvcr70.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int _controlfp(int value, uint mask);
        
        /// <summary>
        /// Срабатывает при вычислении показаний каналов
        /// </summary>
        /// <param name="data"></param>
        /// <param name="raw"></param>
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
           
            
        }

        /// <summary>
        /// Срабатывает перед началом записи данных
        /// </summary>
        public override void StartRecord()
        {
        }

        /// <summary>
        /// Срабатывает при остановке записи данных
        /// </summary>
        public override void StopRecord()
        {
        }

        /// <summary>
        /// Срабатывает при завершении работы плагина
        /// </summary>
        /// <param name="argument">Строка "disconnected", если сработало событие из-за отключения прибора</param>
        public override void Activate(string argument,Planshet plt,PriborConfig cfg)
        {
            // On a disconnect notification the tablet and configuration references are left
            // unchanged.
            if (String.Compare(argument, "disconnected") != 0)
            {

                this._plt = plt;
                // Keeps a copy of the configuration so that later changes to cfg do not affect
                // this plugin's settings.
                this.Cfg = cfg.Copy;
            }
        }

        /// <summary>
        /// Срабатывает, когда получаены новые необработанные данные от прибора
        /// </summary>
        /// <param name="raw"></param>
        public override void RegDataReceived(RegData raw)
        {
        }
    }
}
