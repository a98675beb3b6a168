/*
 * Ign_43 plugs into IgnBase by overriding its hooks. Channel calculation and registration start
 * and stop only call the base versions, while the offsets, spec size, checksum bounds, frame size
 * and per-frame parsing return null, zero or do nothing. The class also keeps an IgnTime request
 * template and a static CRC-16 CCITT calculator.
 */
using IGN43Lib;
using System.Windows.Forms;
using ModemLib;
using System.Xml.Serialization;

namespace Brideno.Plugins
{
    //===========================
    // Данные протокола и порядок байтов во фрейме
    // перевернут:
    // Протокол: 21
    // Файл:	 12 (DataFormat 3)

    public partial class Ign_43 : IgnBase
    {
        Form Param2Dlg = null;

        protected IGN43Lib.IGN43OutData CompResult;

        /// <summary>
        /// Шаблон для запроса часового пояса
        /// </summary>
        IgnTime TimeInputRequestTmpl = new IgnTime();

        public Ign_43()
        {
        }


        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            base.ChannelsCalculated(data, raw);
        }

        public override void StartRegistring()
        {
            base.StartRegistring();
        }

        public override void StopRegistring()
        {
            base.StopRegistring();
        }

        public override int[] Offsets { get { return null; } }

        public override int SpecSize
        {
            get { return 0; }
        }

        /// <summary>
        /// Static, so all Ign_43 instances share one calculator seeded with the NonZero1 initial
        /// value.
        /// </summary>
        static Crc16Ccitt Crc16Standart = new Crc16Ccitt(InitialCrcValue.NonZero1);


        /// <summary>
        /// Returns zero, the same as SumEnd.
        /// </summary>
        protected override int SumStart
        {
            get { return 0; }
        }

        protected override int SumEnd
        {
            get { return 0; }
        } //  без чек-суммы))


        /// <summary>
        /// Returns null here, as do GetFonData and GetDataTime.
        /// </summary>
        protected override IgnBase.z30z60 GetSpecs(RegData raw, int offset) { return null; }

        protected override IgnBase.fonData GetFonData(RegData raw, int offset) { return null; }

        protected override string GetDataTime(RegData raw, int offset) { return null; }

        /// <summary>
        /// Declared virtual rather than override, so subclasses can redefine it.
        /// </summary>
        public virtual int FrameSize { get { return 0; } } // размер сообщения с учетом байтов старта и чек-суммы

        protected override void AddFrame(RegData raw, int offset) { }
    }
}
