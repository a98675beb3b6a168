/*
 * Defines a Kaskad open/close variant whose open, close and motor codes default to zero and whose
 * motor, level-state and error channel names default to an empty string. These values are virtual
 * or overridden so that derived classes supply device-specific ones. Every behavioural override
 * here (level and motor state, ISKZ and ISErr checks, channel calculation, open, close and cancel)
 * forwards unchanged to KaskadOpenClose.
 */
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Brideno.Plugins
{
    /// <summary>
    /// Derived classes replace the defaults: Kaskad2GGKPOpenClose_28 uses codes
    /// 0x20/0x10/0x40/0x80, and Kaskad2NNKOpenClose uses 0x2001/0x1001/0x4000/0x8000 with ErrCh
    /// "0x08".
    /// </summary>
    public class Kaskad2GGKPOpenClose : KaskadOpenClose
    {
        private RegistredData registredData;

        #region Код управления

        /// <summary>
        /// Код закрытия
        /// </summary>
        public override int CloseCode { get { return 0x00; } }
        /// <summary>
        /// Код открытия
        /// </summary>
        public override int OpenCode { get { return 0x00; } }

        #endregion
        #region Получение состояния

        /// <summary>
        /// Получает состояние уровня
        /// </summary>
        public override KaskadLevState GetLevState(RegistredData data) => base.GetLevState(data);
        #endregion
        #region Каналы управления

        /// <summary>
        /// Канал мотора
        /// </summary>
        public virtual string MotorCh  { get { return ""; } }
        /// <summary>
        /// Канал состояния уровня
        /// </summary>
        public virtual string LevStateCh  { get { return ""; } }
        /// <summary>
        /// Канал ошибки
        /// </summary>
        public virtual string ErrCh  { get { return ""; } }

        #endregion

        /// <summary>
        /// Like the other forwarding overrides, this leaves the result entirely to the base class.
        /// </summary>
        public override KaskadMotorState GetMotorState(RegistredData data) => base.GetMotorState(data);

        public override void ChannelsCalculated(RegistredData data, RegData raw) => base.ChannelsCalculated(data, raw);
        /// <summary>
        /// Код включения мотора
        /// </summary>
        public virtual int MotorOnCode { get { return 0x00; } }
        /// <summary>
        /// Код выключения мотора
        /// </summary>
        public virtual int MotorOffCode { get { return 0x00; } }
        public override bool ISKZ(RegistredData data) => base.ISKZ(data);

        public override bool ISErr(RegistredData data) => base.ISErr(data);

        /// <summary>
        /// Open, close and cancel add no steps of their own.
        /// </summary>
        public override void DoClose() => base.DoClose();

        public override void DoOpen() => base.DoOpen();

        public override void DoCancel() => base.DoCancel();
    }
}
