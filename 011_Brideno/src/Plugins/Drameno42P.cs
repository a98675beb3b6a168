using Brideno;
using Brideno.Registration;

namespace Brideno.Plugins
{
    /// <summary>
    /// Standalone plugin for the 4.2 device; it derives from BasePlugin directly, so none of the
    /// DramenoFlashBase handling applies to it.
    /// </summary>
    public class Drameno42P : BasePlugin
    {
        #region Fields

        /// <summary>
        /// Holds the raw calibration bytes and stays null until something assigns them.
        /// </summary>
        private byte[] clbData = null;
        private int iVersion = 0;
        private int clbVersion = 0;
        private int num = 0;

        /// <summary>
        /// While false, the software version is taken from the incoming data rather than from the
        /// hardware.
        /// </summary>
        private bool hardwarePrVersion = false;      // по умолчанию, версия ПО берется из данных
        /// <summary>
        /// While false, the calibration version is taken from the incoming data rather than from
        /// the hardware.
        /// </summary>
        private bool hardwareClbVersion = false;     // по умолчанию, версия градуировки берется из данных
        #endregion

        //***********************************************************************************
        public Drameno42P()
            : base()
        {
        }

        //***********************************************************************************
        public override void BeforeGetSerialNumbers()
        {
        }

        //***********************************************************************************
        public override void RegistratorDisconnected()
        {
        }

        //***********************************************************************************
        public override void RegDataReceived(RegData raw)
        {
        }

        //***********************************************************************************
        private void SetNumToDataB()
        {
        }

        //***********************************************************************************
        // Плагин "Кедр" 4.2 tv
        //***********************************************************************************

        #region Реализация абстрактных методов
        //-----------------------------------

        //----------------
        /// <summary>
        /// Функция для определения распознается ли прибор данным плагином
        /// </summary>
        /// <param name="rd">Данные, прочитанные от устройства</param>
        private bool IsDevice(RegData rd)
        {
            // Every record is accepted as this device; no check is made here.
            return true;
        }

        //----------------
        //----------------
        private bool IsClb(RegData rd)
        {
            // Every record is treated as calibration data; no check is made here.
            return true;
        }

        //-----------------------------------

        #endregion
        private void FillClb(ushort[] d)
        {

        }
        //----------------
        private void SetCnt(ConstantsCollection col, int offset, string curve, string[] cntNames, double[] vals)
        {

        }
    }
}
