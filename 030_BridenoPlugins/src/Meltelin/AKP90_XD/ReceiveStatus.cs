/*
 * Holds the command count, word count and error code taken from words 1, 2 and 3 of a word array.
 * Word 0 is ignored, so the array needs at least four entries.
 */
using System;

namespace Brideno.Plugins.Meltelin.AKP90_XD
{
    public class ReceiveStatus
    {
        public ReceiveStatus()
        {
        }

        public ReceiveStatus(ushort[] dataB)
        {
            CmdCount = dataB[1];
            WordsCount = dataB[2];
            Err = dataB[3];
        }

        public int CmdCount { get; set; }
        public int WordsCount { get; set; }
        public int Err { get; set; }
        public string ErrStr
        {
            get
            {
                // Only the exact codes 0, 1, 2, 4 and 8 have text. Any other value, such as 6,
                // shows as "? (6)".
                switch (Err)
                {
                    case 0:
                        return "OK";

                    case 1:
                        return "Нет ответа";

                    case 2:
                        return "Ответ неполный";

                    case 4:
                        return "Ошибка crc,";

                    case 8:
                        return "Ошибка четности Манчестера";

                    default:
                        return String.Format("? ({0})", Err);
                }
            }
        }
    }
}
