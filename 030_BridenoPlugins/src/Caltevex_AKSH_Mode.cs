/*
 * Holds two integer selectors and derives from them a size value and a set of label strings.
 * FreqMode picks the label array that Names builds, and SizeIndex picks the value that Size
 * returns. Neither setter checks its input, so any int is stored and the getters fall back to
 * defaults.
 */
namespace Brideno.Plugins
{
    public class Caltevex_AKSH_Mode
    {
        private int freqMode;

        private int sizeIndex;

        public int FreqMode
        {
            get
            {
                return freqMode;
            }
            set
            {
                freqMode = value;
            }
        }

        public int SizeIndex
        {
            get
            {
                return sizeIndex;
            }
            set
            {
                sizeIndex = value;
            }
        }

        public int Size
        {
            get
            {
                int selectedSizeIndex = SizeIndex;
                // Index 0 gives 512 and 1 gives 1024; any other value, such as -1 or 5, falls
                // through to 512.
                if (selectedSizeIndex == 0)
                {
                    return 512;
                }
                if (selectedSizeIndex == 1)
                {
                    return 1024;
                }
                return 512;
            }
        }

        public string[] Names
        {
            get
            {
                // FreqMode 0 and 1 each give four labels, and every other value, such as 2 or -3,
                // gives the eight-label array. Each get builds a new array, so a caller's changes
                // don't affect later calls.
                if (FreqMode == 0)
                {
                    return new string[4]
                    {
                        "ОВЧ-В",
                        "ОВЧ-С",
                        "ОВЧ-Н",
                        "ОВЧ-К"
                    };
                }
                if (FreqMode == 1)
                {
                    return new string[4]
                    {
                        "ВЧ-В",
                        "ВЧ-С",
                        "ВЧ-Н",
                        "ВЧ-К"
                    };
                }
                return new string[8]
                {
                    "ТВ1",
                    "ДМВ",
                    "ТВ2",
                    "УВ-а",
                    "УВ-б",
                    "УВ-в",
                    "УВ-с",
                    "УВ-д"
                };
            }
        }

        public Caltevex_AKSH_Mode()
        {
        }
    }
}
