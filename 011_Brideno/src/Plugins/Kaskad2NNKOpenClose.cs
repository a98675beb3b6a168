namespace Brideno.Plugins
{
    /// <summary>
    /// Each code is the Kaskad2GGKPOpenClose_28 code shifted up one byte. Open and close also set
    /// bit 0, for example 0x20 &lt;&lt; 8 | 0x01 = 0x2001. Channels are hex strings, and the motor
    /// channel text "0x8000" has the same value as MotorOffCode.
    /// </summary>
    public class Kaskad2NNKOpenClose : Kaskad2GGKPOpenClose
    {
        #region Код управления

        /// <summary>
        /// Код закрытия
        /// </summary>
        public override int CloseCode { get { return 0x2001; } }
        /// <summary>
        /// Код открытия
        /// </summary>
        public override int OpenCode { get { return 0x1001; } }
        /// <summary>
        /// Код включения мотора
        /// </summary>
        public override int MotorOnCode { get { return 0x4000; } }
        /// <summary>
        /// Код выключения мотора
        /// </summary>
        public override int MotorOffCode { get { return 0x8000; } }


        #endregion
        #region Каналы управления

        /// <summary>
        /// Канал ошибки
        /// </summary>
        public override string ErrCh { get { return "0x08"; } }
        /// <summary>
        /// Канал мотора
        /// </summary>
        public override string MotorCh { get { return "0x8000"; } }
        /// <summary>
        /// Канал состояния уровня
        /// </summary>
        public override string LevStateCh { get { return "0x0F00"; } }

        #endregion
    }
}
