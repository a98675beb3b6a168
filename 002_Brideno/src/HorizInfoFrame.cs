/*
 * Decodes one register frame into scaled readings and device status, and pushes selected readings
 * into a named channel map. The frame only wraps a RegData object: every property reads or writes
 * its DataA words in place, so changing a word through one property is seen at once by the others.
 * Words 17 to 19 and 22 hold the calibration gains and their on/off flag, and they decide how the
 * current, battery voltage, temperature and surface voltage getters scale their raw counts.
 */
using System;
using System.IO;

namespace Brideno
{
    public class HorizInfoFrame
    {
        /// <summary>
        /// Wraps raw in a frame and copies the readings into data.Chanels by key, overwriting any
        /// existing values. ShockByZ and MaxShock are taken straight from the last two words of
        /// DataB, not DataA, so DataB needs at least two elements.
        /// </summary>
        public static void SetRegChannels(RegistredData data, RegData raw)
        {
            var frame = new HorizInfoFrame(raw);


            data.Chanels["Temperature"] = frame.Reg_T;
            data.Chanels["Shock"] = frame.Reg_ShockMax;
            data.Chanels["Usurf"] = frame.Reg_Usurf;
            data.Chanels["Rsul"] = frame.Reg_Err;
            data.Chanels["Amperage"] = frame.Reg_I;
            data.Chanels["ShockByZ"] = raw.DataB[raw.DataB.Length - 2];
            data.Chanels["MaxShock"] = raw.DataB[raw.DataB.Length - 1];
            data.Chanels["Ubat"] = frame.Reg_Ubat;

            data.Chanels["ShockX"] = frame.Reg_Ax;
            data.Chanels["ShockY"] = frame.Reg_Ay;
        }

        /// <summary>
        /// Reinterprets the 32 bits of an int as a float by writing and reading them back through
        /// one shared MemoryStream. Both the writer and the reader use little-endian order, so the
        /// bit pattern is kept unchanged.
        /// </summary>
        private static float Int32_To_Float(int a)
        {
            BinaryReader br = new BinaryReader(new MemoryStream());
            BinaryWriter bw = new BinaryWriter(br.BaseStream);
            bw.Write(a);
            bw.BaseStream.Position = 0;
            return br.ReadSingle();
        }
        private static int Float_To_Int32(float a)
        {
            BinaryReader br = new BinaryReader(new MemoryStream());
            BinaryWriter bw = new BinaryWriter(br.BaseStream);
            bw.Write(a);
            bw.BaseStream.Position = 0;
            return br.ReadInt32();
        }
        public HorizInfoFrame()
        {
            // Both arrays get 64 words, which covers every DataA index these properties use (up to
            // 22).
            RegData = new RegData(new ushort[(64)], new ushort[(64)]);
        }
        public HorizInfoFrame( RegData rd)
        {
            RegData = rd;
        }
        /// <summary>
        /// The high byte holds the stage code that ChargeStatusV3, DischargeOn and
        /// ChargeInBatCheckMode read. The low bits are separate flags.
        /// </summary>
        public ushort Status
        {
            get
            {
                return RegData.DataA[10];
            }
            set { RegData.DataA[10] = value; }
        }
        public RegData RegData
        {
            get { return _regData; }
            set { _regData = value; }
        }

        RegData _regData;
        public decimal U
        {
            get { return ((ushort)(RegData.U)) / 100.0m; }
        }
        public decimal I
        {
            get { return ((ushort)(RegData.I)) / 10.0m; }
        }
        public int UDAC
        {
            // Only the low byte of word 9 is returned; the high byte is masked off.
            get { return (RegData.DataA[9] & 0xFF); }
        }
        public bool PowerOn
        {
            get { return ((Status & 0x1) == 0x1); }
        }
        public bool DischargeOn
        {
            // True only for stage code 2, the same code that ChargeStatusV3 maps to its discharge
            // text. The low flag byte is ignored.
            get {  return (Status >> 8 == 2); }
        }
        public bool ChargeOn
        {
            get { return ((Status >> 2 & 0x1) == 0x1); }
        }
        public bool ChargeFinished
        {
            get { return ((Status >> 3 & 0x1) == 0x1); }
        }
        public UInt32 ChargeTimeCounter
        {
            // Word 11 is the low half and word 12 the high half. For example, 0x0001 and 0x0002
            // give 0x00020001, which is 131073.
            get { return (RegData.DataA[11] | ((UInt32)RegData.DataA[12] << 16)); }
        }
        public UInt32 ChargeCapacity
        {
            get { return (RegData.DataA[13] | ((UInt32)RegData.DataA[14] << 16)); }
        }
        public UInt32 DisChargeCapacity
        {
            get { return (RegData.DataA[15] | ((UInt32)RegData.DataA[16] << 16)); }
        }
        public int Reg_RecNum
        {
            get { return (RegData.DataA[0]); }
        }
        public double Reg_Ax
        {
            // The cast to Int16 makes the word signed, so 0xFFFF reads as -1 and not 65535.
            get { return ((Int16)RegData.DataA[1]); }
        }
        public double Reg_Ay
        {
            get { return ((Int16)RegData.DataA[2]); }
        }
        public double Reg_ShockMax
        {
            get { return ((Int16)RegData.DataA[3]); }
        }
        public double Reg_I
        {
            get
            {
                ushort i = RegData.DataA[4];
                // Without calibration the raw count is read in tenths. With calibration it is
                // multiplied by the gain in word 17 and divided by 100, so a raw value of 500 with
                // Ai 200 gives 1000.
                if (NoClb) 
                    return (i) / 10.0;
                else 
                    return (double)i * Ai / 100.0;
            }
        }
        public double Reg_Ubat
        {
            get 
            {
                double u = RegData.DataA[5];
                if (NoClb) 
                    return (u) / 10.0;
                else 
                    return u * Aubat / 100000.0;
            }
        }
        public double Reg_T
        {
            get {
                double u = RegData.DataA[6];
                if (NoClb) 
                    return (u) / 10.0;
                else
                    return (u * 2.4 / 4095 - 0.776) / 0.00286;
            }
        }
        public double Reg_Usurf
        {
            get 
            {
                double u = RegData.DataA[7];
                if (NoClb) 
                    return (u) / 10.0;
                else 
                    return u * Ausurf / 100000.0;
            }
        }
        public int Reg_Err
        {
            get { return (RegData.DataA[8]); }
        }
        public int Ai
        {
            get { return (RegData.DataA[17]); }
            set 
            {
                // The setters keep only the low 16 bits of value, so a negative or oversized int
                // wraps around without any error.
                RegData.DataA[17] = (ushort)value;
            }
        }
        public int Aubat
        {
            get { return (RegData.DataA[18]); }
            set { RegData.DataA[18] = (ushort)value; }
        }
        public int Ausurf
        {
            get { return (RegData.DataA[19]); }
            set { RegData.DataA[19] = (ushort)value; }
        }
        public bool NoClb
        {
            // Only a stored value of exactly 1 reads as true. Any other nonzero word reads as
            // false.
            get { return (RegData.DataA[22] == 1); }
            set { RegData.DataA[22] = (ushort)((value) ? 1 : 0); }
        }
        public bool ChargeInBatCheckMode
        {
            get { return ((Status >> 8) == 1); }
        }
        public string ChargeStatusV3
        {
            get
            {
                // The high byte of Status picks the stage text for codes 0 to 14. Any other code
                // returns an empty string.
                switch (Status >> 8)
                {
                    case 0:
                        return "Инициализация";
                    case 1:
                        return "Контроль батареи";
                    case 2:
                        return "Разряд";
                    case 3:
                        return "Режим 1. Уставка 10 % Ic.";
                    case 4:
                        return "Режим 2. Уставка 90 % Ic.";
                    case 5:
                        return "Режим 3. Уставка от 750-ти до 500 мА, ток зарядных импульсов 70 % Ic.";
                    case 6:
                        return "Режим 4. Уставка 3, ток зарядных импульсов 30 % Ic.";
                    case 7:
                        return "Режим 4. Уставка 1, ток зарядных импульсов 30 % Ic.";
                    case 8:
                        return "Режим 5. Уставка 0, зарядный режим закончен, перезапуск через 30сек.";
                    case 9:
                        return "Режим 6. Уставка 0, перезапуск через 5 мин.";
                    case 10:
                        return "Режим 7. Уставка 0, перезапуск через 2 час.";
                    case 11:
                        return "Режим 7. Уставка 0, зарядный режим закончен.";
                    case 12:
                        return "Разряд закончен, зарядный режим закончен.";
                    case 13:
                        return "Разряд закончен, перезапуск через 30 сек.";
                    case 14:
                        return "Разряд закончен, 1 режим заряда.";
                    default:
                        return "";

                }
            }
        }
    }
}
