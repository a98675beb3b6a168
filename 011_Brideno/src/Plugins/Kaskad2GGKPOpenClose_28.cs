namespace Brideno.Plugins
{
    /// <summary>
    /// Single-byte codes, one bit each: open 0x10, close 0x20, motor on 0x40, motor off 0x80.
    /// Channel names stay empty as inherited.
    /// </summary>
    public class Kaskad2GGKPOpenClose_28 : Kaskad2GGKPOpenClose
    {
        #region Код управления

        /// <summary>
        /// Код закрытия
        /// </summary>
        public override int CloseCode { get { return 0x20; } }
        /// <summary>
        /// Код открытия
        /// </summary>
        public override int OpenCode { get { return 0x10; } }
        /// <summary>
        /// Код включения мотора
        /// </summary>
        public override int MotorOnCode { get { return 0x40; } }
        /// <summary>
        /// Код выключения мотора
        /// </summary>
        public override int MotorOffCode { get { return 0x80; } }

        #endregion
    }
}
