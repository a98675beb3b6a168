/*
 * Readers that describe two measuring parts and decode fields from a device buffer. The abstract
 * base holds a serial number, two flags and two byte buffers preset from embedded resources. It
 * offers helpers that read code page 1251 text, UTF-16 text and machine-order floating values at
 * an offset. Its default SetConsts writes fixed calibration coefficients into a constants
 * collection curve by curve. Both concrete readers build a name from the serial number and return
 * a channel count as text. They accept every buffer in ISMetr and override SetConsts with an empty
 * body, so calling SetConsts on them writes nothing.
 */
using System;
using System.Text;
using Brideno.Registration.RegistrationScript;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class Drameno38_TP : Drameno38Reader 
    {
        public override bool ISMetr(byte[] buf)
        {
            return true;
        }

        public override string Name
        {
            // String concatenation with an unset Num gives just the prefix, with no number.
            get { return "ИПС ТП, зав.№ " + Num; }
        }

        public override void SetConsts(ConstantsCollection col)
        {
            
        }

        public override string NumCh
        {
            get { return "3"; }
        }

         public Drameno38_TP()
        {
           
        }
    }

    /// <summary>
    /// Reader for the pressure part, reporting ten channels; like Drameno38_TP it accepts every buffer
    /// and overrides the coefficient load with nothing.
    /// </summary>
    public class Drameno38_GKT2 : Drameno38Reader
    {
        public override string Name
        {
            get { return "ИПС Давление, зав.№ " + Num; }
        }

        public override bool ISMetr(byte[] buf)
        {
            return true;
        }

        public override void SetConsts(ConstantsCollection col)
        {

        }

        public override string NumCh
        {
            get { return "10"; }
        }

        public Drameno38_GKT2()
        {

        }
    }
    public abstract class Drameno38Reader
    {
        /// <summary>
        /// Returns fixed text whatever the instance state.
        /// </summary>
        public string Report()
        {
            return "Версия файла метрологии 38К;\r\n" +
                    "Счетчиков метрологии 22";
        }
        public abstract string NumCh { get; }

        public abstract string Name
        {
            get;
        }

        public string Num
        {
            get { return num; }
            set { num = value; }
        }

        public bool FlashLoaded
        {
            get { return flashLoaded; }
            set { flashLoaded = value; }
        }
        public bool MetrLoaded
        {
            get { return metrLoaded; }
            set { metrLoaded = value; }
        }

        public byte[] DataFlash
        {
            get { return df; }
            set { df = value; }
        }

        public byte[] DataMetr
        {
            get { return dm; }
            set { dm = value; }
        }
        public abstract bool ISMetr(byte[] buf);
        public bool CheckCRC(byte[] buf)
        {
            return true;
        }
        string num;
        /// <summary>
        /// Both flags start true, and both buffers are filled from resources in the constructor.
        /// </summary>
        bool flashLoaded = true;
        bool metrLoaded = true;
        byte[] dm = null, df = null;

        public int NunInt
        {
            get 
            { 
                // Num is kept as text; int.Parse throws ArgumentNullException while Num is unset
                // and FormatException when Num is not an integer.
                return int.Parse(Num);
            }
        }

        protected void SetCnt(ConstantsCollection col, string curve, string[] cntNames, double[] vals)
        {
            // Pairs names and values by position, so cntNames[i] gets vals[i] under the given
            // curve. For "кк" this gives a0=396.9, a1=-0.0822 and a2=0.0000145. vals must be at
            // least as long as cntNames, or an IndexOutOfRangeException is thrown partway through;
            // extra values are ignored.
            int i = 0;
            foreach (var cnt in cntNames)
            {
               col.SetConstant(cnt, curve, vals[i]);
                i++;
            }
        }

        public void SetConsts()
        {
            // Virtual dispatch runs the subclass override, so for both concrete readers this call
            // writes nothing to the default collection.
            SetConsts(ConstantsCollection.GetDefault());
        }
        /// <summary>
        /// Curves кp1 and кp2 receive the same six A coefficients, as do кp3 with кp4 and кp5 with
        /// кp6. кt3 repeats кt1's four a values, followed by zeros.
        /// </summary>
        public virtual void SetConsts(ConstantsCollection col)
        {
            //block1 : кривая плотности
            SetCnt(col, "кд", new string[] { "A0", "A1", "A2", "Cu", "Kn" }, 
                new double[] { 0.569209547376403, 8.3704548441772E-05, 1.02072922985E-06, 3.5E-06, 0});
            SetCnt(col, "кк", new string[] {"a0", "a1", "a2"}, new double[] { 396.9, -0.0822, 0.0000145 });
            //p1,p2 - давление преобразователя с токовым интерфейсом, острый пар
            SetCnt(col, "кp1", new string[] {"A0", "A1", "A2", "A3", "A4", "A5", "Cu", "Kн"},
                new double[] {-8.06064227351714E-19,7.08543300926122E-15,-2.37922271598681E-11,3.40538249337634E-08,-0.0000217223319908197,6.2530876715082,0,0});
            SetCnt(col, "кp2", new string[] {"A0", "A1", "A2", "A3", "A4", "A5", "Bu", "Kн"},
                new double[] {-8.06064227351714E-19,7.08543300926122E-15,-2.37922271598681E-11,3.40538249337634E-08,-0.0000217223319908197,6.2530876715082,0,0});
            //p3,p4 - давление преобразователя с частотным интерфейсом
            
            SetCnt(col, "кp3", new string[] {"A0", "A1", "A2", "A3", "A4", "A5", "Bu", "Kн"},
                new double[] {-6.6350974101147E-22,4.81553236692454E-17,-1.34729040659672E-12,1.76857792682672E-08,-0.000113112991883235,7.23924175103943,0,0});
            SetCnt(col, "кp4", new string[] {"A0", "A1", "A2", "A3", "A4", "A5", "Bu", "Kн"},
                new double[] {-6.6350974101147E-22,4.81553236692454E-17,-1.34729040659672E-12,1.76857792682672E-08,-0.000113112991883235,7.23924175103943,0,0});
            //p5,p6 - давление преобразователя с частотным интерфейсом (насыщ пар)

            SetCnt(col, "кp5", new string[] {"A0", "A1", "A2", "A3", "A4", "A5", "Bu", "Kн"},
                new double[] {-1.70803903474719E-22,1.43052646668011E-17,-4.95564293051695E-13,8.08721176462781E-09,-6.38570594843596E-05,2.61711413165037,0,0});
            SetCnt(col, "кp6", new string[] {"A0", "A1", "A2", "A3", "A4", "A5", "Bu", "Kн"},
                new double[] {-1.70803903474719E-22,1.43052646668011E-17,-4.95564293051695E-13,8.08721176462781E-09,-6.38570594843596E-05,2.61711413165037,0,0});
            //t1-t3 - термометры
            SetCnt(col, "кt1", new string[] {"a0", "a1", "a2", "a3", "Ku", "Kн"},
                new double[] {1158.21866, 6.04905178, 0.0286513, -0.00218678,0,0});
            SetCnt(col, "кt2", new string[] {"a0", "a1", "a2", "a3", "Ku", "Kн"},
                new double[] {1151.87938, 5.25643025, 0.192196, -0.01294,0,0});
            SetCnt(col, "кt3", new string[] {"a0", "a1", "a2", "a3", "a4", "a5", "Ku", "Kн"},
             new double[] { 1158.21866, 6.04905178, 0.0286513, -0.00218678, 0, 0, 0, 0 });
            SetCnt(col, "кt4", new string[] {"a0", "a1", "a2", "a3", "a4", "a5", "Ku", "Kн"},
             new double[] { 1174.71025, 4.53470367, 1.11880096, - 0.146811515, 1.06118544, - 0.249813245, 0, 0 });
            SetCnt(col, "кt5", new string[] {"a0", "a1", "a2", "a3", "Ku", "Kн"},
             new double[] { 981.014, 6.483808, 0.01170413, 0, 0, 0 });
        }

        /// <summary>
        /// Protected, so only subclasses construct readers.
        /// </summary>
        protected Drameno38Reader()
        {
            dm = Resource.Blk31;
            df = Resource.block100;
        }

        public virtual int StartOffset
        {
            // Subclasses may override this offset; neither concrete reader does.
            get { return 66; }
        }

        public virtual bool IsFlash(byte[] buf)
        {
            return true;
        }
      
        public string ReadUnicodeString(byte[] buf, int offset, int sizeBytes)
        {
            // Encoding.Unicode is UTF-16 little-endian, and sizeBytes counts bytes, so 4 bytes
            // yield two characters.
            return Encoding.Unicode.GetString(buf, offset, sizeBytes);

        }
        public string ReadString(byte[] buf, int offset, int sizeBytes)
        {
            // Code page 1251 maps one byte to one character, so sizeBytes equals the string
            // length.
            return Encoding.GetEncoding(1251).GetString(buf, offset, sizeBytes);
        }

        public float ReadSingleKoef(byte[] buf, int offset)
        {
            // Reads four bytes starting at offset in machine byte order; offset plus 4 must fit
            // within buf.
            return (float)BitConverter.ToSingle(buf, offset);
        }
        public double ReadDoubleKoef(byte[] buf, int offset)
        {
            // Reads eight bytes starting at offset in machine byte order; offset plus 8 must fit
            // within buf.
            return BitConverter.ToDouble(buf, offset);
        }
    }
}
