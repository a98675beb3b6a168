using Brideno;

namespace Brideno.Plugins
{
    // ═══ ПЛАГИН: 7000 выборок на кадр ═══
    //
    // Этот плагин работает с сырыми данными (ushort) напрямую.
    // Формат DataB: служебный заголовок 32 значения + 7000 значений данных.
    public class ASGT_48: BasePlugin
    {
        private ushort[] Channels = new ushort[7000];
        private bool IgnoreChannelCountCheck = true;   // первый пакет после подключения
        private int prev_event, prev_tech;             // для отслеживания смены события

        public override void RegistratorConnected()
        {
            Channels = new ushort[7000];
            IgnoreChannelCountCheck = true;
        }

        public override void RegDataReceived(RegData raw)
        {
            ushort[] DataB = (ushort[])raw.DataB;

            // Frames of fewer than 7032 values are dropped unchanged. Indices 20, 30 and 31 and the
            // 7000 samples after the 32-value header must all exist.
            if (DataB.Length < 7032) return;   // неверный формат — данные не обрабатываются

            bool startFlag = DataB[20] == 1;
            int tech = (int)DataB[30];
            int evt = (int)DataB[31];
            bool frameBreak = false;
            // On the first packet after connection there is no previous tech value, so a frame
            // break cannot be detected.
            if (!IgnoreChannelCountCheck)
                frameBreak = (tech != prev_tech);
            IgnoreChannelCountCheck = false;
            // A new event clears the saved samples, unless tech also changed in the same packet.
            if ((prev_event != evt) && !frameBreak)
                Channels = new ushort[7000];
            prev_event = evt;
            prev_tech = tech;

            // Only frames with the start flag refresh the buffer. Every other frame is overwritten
            // with the last saved samples, or with zeros right after a reset.
            if (startFlag)
            {
                // Сохраняем данные кадра в буфер
                for (int i = 0; i < 7000; i++) Channels[i] = DataB[i + 32];
            }
            else
            {
                // Подставляем сохранённые данные в кадр
                for (int i = 0; i < 7000; i++) DataB[i + 32] = Channels[i];
            }
        }
    }
}
