using Brideno;
using Brideno.Registration;
using System.IO;

namespace Brideno.Plugins
{
    /// <summary>
    /// Flash-based device variant; the shared handling of records and disconnects comes from
    /// DramenoFlashBase.
    /// </summary>
    public class Drameno_AC44 : DramenoFlashBase
    {
        #region Properties

        /// <summary>
        /// Zero here matches the base class default.
        /// </summary>
        public override int ErrChNum
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns null, so callers that show the device name must allow for a missing value.
        /// </summary>
        public override string DevName
        {
            get
            {
                return null;
            }
        }
        #endregion

        #region Methods
        //----------------------------------------------------------------------------------------------
        /// <summary>
        /// Обработка приходящих данных от регистратора
        /// </summary>
        /// <param name="raw"></param>
        public override void RegDataReceived(RegData raw)
        {
        }
        //----------------------------
        private ushort[] ParseHardVersion(ushort[] data)
        {
            // Returns null rather than an array; callers must check for it before indexing.
            return null;
        }
        //----------------------------
        /// <summary>
        /// Процедура назначения принятому массиву данных серийного номера
        /// </summary>
        /// <param name="raw"></param>
        protected override void SetNumToDataB(RegData raw)
        {
        }
        //--------
        /// <summary>
        /// обработчик ответа от устройства...
        /// </summary>
        protected override void ReadClbData(BinaryReader br, ConstantsCollection col)
        {
        }
        //--------
        protected override bool ISData(RegData rd)
        {
            // Accepts every record as data without inspecting it.
            return true;
        }

        protected override bool IsClb(RegData rd)
        {
            // Accepts every record as calibration without inspecting it.
            return true;
        }

        protected override void FillClb(ushort[] d)
        {

        }
        #endregion
    }
}
