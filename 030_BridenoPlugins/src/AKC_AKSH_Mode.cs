/*
 * Holds five mode settings, packs them into a three-word command through ToCmd, and turns them
 * into text through per-field lookups. The lookups are static, so they can also take codes from
 * outside an instance.
 */
using Brideno;

namespace Brideno.Plugins
{
    public class AKC_AKSH_Mode
    {
        /// <summary>
        /// Each limit matches the last case of its lookup: Izl up to 1, Per up to 4, Fr up to 15.
        /// The setters do not check them.
        /// </summary>
        public const int MaxKU = 3, MaxIzl = 1, MaxPer = 4, MaxF = 15;

        public int Izl { get; set; } = 0;
        public int Ku1 { get; set; } = 0;
        public int Ku2 { get; set; } = 0;
        public int Per { get; set; } = 0;
        public int Fr { get; set; } = 0;

        /// <summary>
        /// Packs two fields into each int, high byte first, and puts Fr alone in the high byte of
        /// the third. For example, Izl=1, Ku1=2, Ku2=3, Per=4 and Fr=15 give 0x0102, 0x0304 and
        /// 0x0F00. No value is masked, so this layout holds only while every field fits in eight
        /// bits.
        /// </summary>
        public int[] ToCmd()
        {
            return new int[]
            {
                (Izl << 8) | Ku1,
                (Ku2 << 8) | Per,
                Fr << 8
            };
        }

        /// <summary>
        /// A code outside the listed cases gives an empty string, not an exception. The Per and Fr
        /// lookups work the same way.
        /// </summary>
        public static string IzlToString(int izl)
        {
            switch (izl)
            {
                case 0x00: return "Черный экран";
                case 0x01: return "Изображение в яркости";
                default:   return "";
            }
        }

        public static string PerToString(int per)
        {
            switch (per)
            {
                case 0x00: return "Сканирование остановлено. Все ТСУ выключены.";
                case 0x01: return "Сканирование. Работают всенаправленные антенны, ФАР выключена";
                case 0x02: return "Сканирование. ФАР работает в пределах ОС";
                case 0x03: return "Сканирование. ФАР работает в пределах 360";
                case 0x04: return "Сканирование с корректируемой ФАР";
                default:   return "";
            }
        }

        public static string FrToString(int fr)
        {
            switch (fr)
            {
                case 0x00: return "Последний FrX";
                case 0x01: return "30о (непрерывная работа)";
                case 0x02: return "60о";
                case 0x03: return "60о (2)";
                case 0x04: return "60о (3)";
                case 0x05: return "60о (4)";
                case 0x06: return "120о";
                case 0x07: return "120о (2)";
                case 0x08: return "120о (3)";
                case 0x09: return "120о (4)";
                case 0x0A: return "120о (5)";
                case 0x0B: return "120о (6)";
                case 0x0C: return "120о (7)";
                case 0x0D: return "120о (8)";
                case 0x0E: return "240о";
                case 0x0F: return "360о";
                default:   return "";
            }
        }

        public override string ToString()
        {
            return string.Format(
                "Изл={0} Ку1={1} Ку2={2} Пер={3} Фр={4}",
                IzlToString(Izl), Ku1, Ku2, PerToString(Per), FrToString(Fr)
            );
        }

        /// <summary>
        /// Leaves out Per and Fr and shows only the image text and both Ku values.
        /// </summary>
        public string ToShortString()
        {
            return string.Format("И{0} К{1}:{2}", IzlToString(Izl), Ku1, Ku2);
        }
    }
}
