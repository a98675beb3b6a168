/*
 * Holds the plugin's settings as plain properties and, in SendComand, packs them into seven
 * integer words passed to Registrator.SendParam in a fixed order. Every word after the first
 * carries one byte of data in bits 8–15 and an odd tag in the low byte (1, 3, 5, 7, 9, 11).
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using System.IO.MemoryMappedFiles;

namespace Brideno.Plugins
{
    public class CSP_3INGKS_Config : PluginConfig //#kt конфигурация плагина 
    {
        internal static CSP_3INGKS_Config _instance;

        private bool _gKSTest;
        public bool GKSTest
        {
            get
            {
                return _gKSTest;
            }
            set
            {
                _gKSTest = value;
            }
        }

        /// <summary>
        /// Defaults to 5, which SendComand sends as 5 * 40 = 200.
        /// </summary>
        private int _time = 5;
        public int Time
        {
            get
            {
                return _time;
            }
            set
            {
                _time = value;
            }
        }

        private int _gksGain;
        public int GksGain
        {
            get
            {
                return _gksGain;
            }
            set
            {
                _gksGain = value;
            }
        }

        private bool _iSGKS_Test;
        public bool ISGKS_Test
        {
            get
            {
                return _iSGKS_Test;
            }
            set
            {
                _iSGKS_Test = value;
            }
        }

        private bool _iSNGKS_Generator;
        public bool ISNGKS_Generator
        {
            get
            {
                return _iSNGKS_Generator;
            }
            set
            {
                _iSNGKS_Generator = value;
            }
        }

        private int _iSNGKS_Koef;
        public int ISNGKS_Koef
        {
            get
            {
                return _iSNGKS_Koef;
            }
            set
            {
                _iSNGKS_Koef = value;
            }
        }

        private int _iSNGKS_Porog;
        public int ISNGKS_Porog
        {
            get
            {
                return _iSNGKS_Porog;
            }
            set
            {
                _iSNGKS_Porog = value;
            }
        }

        private int _iSNGKS_Dalay;
        public int ISNGKS_Dalay
        {
            get
            {
                return _iSNGKS_Dalay;
            }
            set
            {
                _iSNGKS_Dalay = value;
            }
        }


        /// <summary>
        /// The first word is Time * 40 with no tag; the six tagged words follow it.
        /// </summary>
        public void SendComand()
        {
            int x;

            Registrator.SendParam((Time * 40), 0, 0);

            // Puts the low byte of the gain in bits 0–7 and the test flag in bit 8, e.g. gain 300
            // gives 44, and with GKSTest true x = 44 | 256 = 300.
            x = (GksGain & 255) | ((GKSTest ? 1 : 0) << 8);
            // Sends bits 0–7 of x under tag 1: 44 << 8 | 1 = 11265 in the example above.
            Registrator.SendParam((x & 255) << 8 | 1, 0, 0);
            // Sends bits 8–15 of x under tag 3, so the test flag ends up here: 1 << 8 | 3 = 259.
            Registrator.SendParam((x >> 8 & 255) << 8 | 3, 0, 0);

            // Bit 1 holds ISGKS_Test and bit 0 holds ISNGKS_Generator; with both true x = 3, which
            // is sent as 3 << 8 | 5 = 773.
            x = (int)(((ISGKS_Test ? 1 : 0) << 1) + (ISNGKS_Generator ? 1 : 0));
            Registrator.SendParam(x << 8 | 5, 0, 0);

            int a = (int)(ISNGKS_Koef);
            int d = (int)(ISNGKS_Dalay);
            int u = (int)(ISNGKS_Porog);

            // Only the low 8 bits of each value are kept, so values outside 0–255 wrap, e.g. 260
            // becomes 4 and -1 becomes 255.
            Registrator.SendParam((a & 255) << 8 | 7, 0, 0);
            Registrator.SendParam((u & 255) << 8 | 9, 0, 0);
            Registrator.SendParam((d & 255) << 8 | 11, 0, 0);
        }
    }
}
