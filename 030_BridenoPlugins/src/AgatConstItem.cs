using System;

namespace Brideno.Plugins
{
    public class AgatConstItem
    {
        bool _Valid;
        /// <summary>
        /// задает и определяет был ли хоть раз считан адрес AdrCh
        /// </summary>
        public bool Valid { get => _Valid; set { _Valid = value;  } } 

        


        bool _Readed;
        /// <summary>
        /// задает и определяет был ли с момента предыдущего сброса флага с этим параметром прием данных
        /// </summary>
        public bool Readed { get => _Readed; set { _Readed = value;; } }

        double _ReaderValue = 0;
        /// <summary>
        /// значение полученное с прибора
        /// </summary>
        public double ReadedValue { get => _ReaderValue; set { _ReaderValue = value;  } }


        /// <summary>
        /// These stay null until that half is received and are kept between packets.
        /// </summary>
        uint? valhi = null;
        uint? vallo = null;

        /// <summary>
        /// из пакета полученного с прибора извлекает значчение для этой константы
        /// </summary>
        /// <param name="data"></param>
        public void ReadVaue(UInt16[] data)
        {
            // Packets too short to hold the tag or both value words are ignored silently.
            if (AdrCh >= data.Length)
                return;
            // A packet tagged Adr carries the low half and one tagged Adr+1 carries the high half.
            // Any other tag leaves this item unchanged.
            if (data[AdrCh] != Adr && data[AdrCh] != Adr + 1)
                return;
            if (ValueAdr + 1 >= data.Length)
                return;
            // The word at ValueAdr gives the low 16 bits and the next word the high 16 bits, each
            // passed through Swap first.
            uint val = Brideno.LIS.Swap(data[ValueAdr]) | ((uint)Brideno.LIS.Swap(data[ValueAdr + 1]) << 16);
            if (data[AdrCh] == Adr)
            {
                vallo = val;
            }
            else
            {
                valhi = val;
            }
            // A value is produced only once both halves have arrived at least once. After that,
            // each new half is joined with the last stored other half.
            if (vallo != null && valhi != null)
            {
                unsafe
                {
                    // The two 32-bit halves are joined into 64 bits, high half from the Adr+1
                    // packet, and the bits are taken as an IEEE double with no numeric conversion.
                    ulong x = ((ulong)valhi.Value << 32) | vallo.Value;
                    ReadedValue = *((double*)&x);
                    Readed = true; 
                    return;
                }
            }
        }

        /// <summary>
        /// адрес константы в файле параметров
        /// </summary>
        public int AdrCh { get => _AdrCh; set { _AdrCh = value; } } 
        private int _AdrCh;

        int _Adr;
        /// <summary>
        /// адрес константы контролера
        /// </summary>
        public int Adr { get => _Adr; set { _Adr = value;; } }

        private string _DeviceName;
        /// <summary>
        /// имя прибора на котором константу снимаем
        /// </summary>
        public string DeviceName { get => _DeviceName; set { _DeviceName = value; } }

        string _CurveName;
        /// <summary>
        /// имя кривой 
        /// </summary>
        public string CurveName { get => _CurveName; set => _CurveName = value;  }

        string _ConstName;

        /// <summary>
        /// имя константы в файле констант прибора
        /// </summary>
        public string ConstName { get => _ConstName; set { _ConstName = value;  } }

        int _ValueAdr;
        /// <summary>
        /// адрес значения в пакете
        /// </summary>
        public int ValueAdr { get => _ValueAdr; set { _ValueAdr = value;  } }

        string _Prefix;
        /// <summary>
        /// имя  столбца 
        /// </summary>
        public string Prefix { get => _Prefix; set { _Prefix = value; } }


        /// <summary>
        /// One line of the constants description file, space-separated: a number, the device,
        /// curve and constant names (quotes trimmed), then AdrCh, Adr and ValueAdr. A line that
        /// does not hold them all stays not Valid.
        /// </summary>
        public AgatConstItem(string line)
        {
            string[] tmp = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (tmp.Length < 7)
                return;
            DeviceName = tmp[1].Trim('"');
            CurveName = tmp[2].Trim('"');
            ConstName = tmp[3].Trim('"');
            Prefix = DeviceName + "_" + CurveName + "_" + ConstName + "_";
            int adrCh = 0, adr = 0, valueAdr = 0;
            Valid = int.TryParse(tmp[4], out adrCh) && int.TryParse(tmp[5], out adr) && int.TryParse(tmp[6], out valueAdr);
            AdrCh = adrCh;
            Adr = adr;
            ValueAdr = valueAdr;
        }

        public override string ToString()
        {
            string s = "";
            // The value is shown only after a full double has been assembled.
            if (Readed)
            {
                s += "val=" + ReadedValue.ToString();
            }
            s += DeviceName + " " + CurveName + " " + ConstName + " " + AdrCh + " A:" + Adr + " V:" + ValueAdr;
            return s;
        }
    }
}
