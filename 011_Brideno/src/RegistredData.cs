/*
 * Holds one serializable recorded sample: its time, speed, depth, a mark, a new-data flag and
 * string-keyed collections of double values, raw ushort arrays and float arrays. Depth is stored
 * only as whole centimetres in DepthCM, and DepthM reads and writes that same field in metres, so
 * the two values cannot disagree. All three dictionaries start out null and hold data only after a
 * caller assigns them.
 */
using System;
using System.Collections.Generic;

namespace Brideno
{
    [System.Serializable]
    public partial class RegistredData
    {
        DateTime _Time;
        public DateTime Time
        {
            get { return _Time; }
            set { _Time=value; }
        }

        double _Speed;
        public double Speed
        {
           get{ return _Speed; } 
           set { _Speed = value; } 
        }
        public bool HasNewData { get; set; }

        public RegistredData() { }
        public RegistredData(RegData rd, PriborConfig cfg, Registration.Planshet plt)
        {
         }

        /// <summary>
        /// Both dictionaries stay null until they are set through AcData or FloatArray. The getters
        /// return the stored instance itself, so every caller shares it and can change its
        /// contents.
        /// </summary>
        Dictionary<string, ushort[]> _AcData;
        Dictionary<string, float[]> _FloatArray;

        public Dictionary<string, ushort[]> AcData
        {
            get { return _AcData; }
            set { _AcData = value; }
        }

        public Dictionary<string, float[]> FloatArray
        {
            get { return _FloatArray; }
            set { _FloatArray = value; }
        }

        Dictionary<string, double> _Chanels;
        public Dictionary<string, double> Chanels
        {
            get { return _Chanels; }
            set { _Chanels = value; }
        }

        /// <summary>
        /// Computed from DepthCM on every read, so 1234 cm reads as 12.34 m. The setter multiplies
        /// by 100 and rounds midpoints to even, so 12.345 m stores 1234 cm and 12.355 m stores 1236
        /// cm. A result outside the int range throws OverflowException.
        /// </summary>
        public decimal DepthM
        {
            get
            {
                return (decimal)DepthCM / 100;
            }
            set
            {
                DepthCM=(int)Decimal.Round(value * 100);
            }
        }

        /// <summary>
        /// Holds the only stored copy of the depth.
        /// </summary>
        int _DepthCM;
        public int DepthCM
        {
            get
            {
                return _DepthCM;
            }
            set
            {
                _DepthCM = value;
            }
        }


        MMark _MM;
        public MMark MM
        {
            get { return _MM; }
            set { _MM=value; }
        }



        static ChanelSource GetChanel(string source)
        {
            return null;
            }

        private static int GetChanelNum(string source)
        {
            return 0; }


        public static  double Getvalue(PriborConfig cfg, ChanelInfo ch, RegData rd, Dictionary<string, double> channels)
        {
            return 0;
         }

        public static double ExtractValue(ChanelInfo ch, ushort[] ka, ushort[] kb, bool newData)
        {
          return 0;
        }

        private static void ThrowErrorMaskException(string mask)
        {
          }

        public static double ExtractValue(ushort[] data, int num, ChanelInfo ch)
        {
            return 0;
       }

        private static double SetSingn16(int val, ChannelInterpretationType t)
        {
            return 0;
         }

        private static double SetSingn16(UInt16 val, ChannelInterpretationType t)
        {
            return 0;
         }

        private static double SetSingn8(byte val, ChannelInterpretationType t)
        {
           return 0;
        }

        private static double SetSingn32(int val, ChannelInterpretationType t)
        {
           return 0;
       }
    }
}
