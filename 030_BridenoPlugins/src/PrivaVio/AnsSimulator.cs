/*
 * Answers device commands without hardware: Simulate waits, then switches on the command and
 * builds a reply byte array. Two static fields carry state between calls, so WRITE_REG_PARAMETER
 * and WRITE_RTC change what later READ_REG_PARAMETER and READ_RTC return for every caller. Other
 * commands get fixed synthetic payloads from the private builders, or zero-filled buffers.
 */
using Brideno;
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace PrivaVio
{
    public class AnsSimulator
    {
        /// <summary>Последнее значение, заданное через WRITE_RTC.</summary>
        private static byte[] _lastUtcRegisters2S = new byte[8];

        /// <summary>
        /// Holds default values until the first WRITE_REG_PARAMETER, so READ_REG_PARAMETER before any write
        /// returns those defaults.
        /// </summary>
        private static REG_PARAMETER _lastClockRegParam = new REG_PARAMETER();

        /// <summary>
        /// Симулятор посылки команд устройству
        /// </summary>
        /// <param name="cmd">Комманда</param>
        /// <param name="data">Передаваемые данные</param>
        /// <returns></returns>
        public static async Task<byte[]> Simulate(BsiCommand cmd, params byte[] data)
        {
            // Every command, ECHO included, is answered only after this 200 ms delay.
            await Task.Delay(200);
            switch (cmd)
            {
                // Эхо
                case BsiCommand.ECHO:
                    return data;
                //Приём/передача регулировочных парметров
                case BsiCommand.WRITE_REG_PARAMETER:
                    _lastClockRegParam = new REG_PARAMETER();
                    // The parsed start, end and step are kept for later reads; the reply pairs
                    // them with the current local time as ClockSetTime.
                    _lastClockRegParam.Read(new MemoryStream(data));
                    return new REG_PARAMETER_ANS()
                    { StartTime = _lastClockRegParam.StartTime, EndTime = _lastClockRegParam.EndTime, Step = _lastClockRegParam.Step, ClockSetTime = DateTime.Now }.ToArr();
                case BsiCommand.READ_REG_PARAMETER:
                    // Built from the stored parameters, so ClockSetTime is always the moment of
                    // this read.
                    REG_PARAMETER_ANS reg_param = new REG_PARAMETER_ANS();
                    reg_param.StartTime = _lastClockRegParam.StartTime;
                    reg_param.EndTime = _lastClockRegParam.EndTime;
                    reg_param.Step = _lastClockRegParam.Step;
                    reg_param.ClockSetTime = DateTime.Now;
                    return reg_param.ToArr();
                //Запрос серийного номера устройства
                case BsiCommand.READ_ID: return MakeFakeDeviceInfo();
                //Запрос на текущее время
                case BsiCommand.READ_RTC: return _lastUtcRegisters2S;
                //Установка текущего времени
                case BsiCommand.WRITE_RTC: { _lastUtcRegisters2S = data; return new byte[0]; }
                // Команды пуска учета и завершения учета соответственно
                case BsiCommand.RESET:
                    return new byte[0];
                case BsiCommand.READ_MEMORY_PARAMETER:
                    return MakeFakeMemoryParameter();
                //Запрос последнего зафиксированного результата измерений
                case BsiCommand.SEND_LAST_MEASURE_DATA_START_MEASURE:
                    {
                        // Byte i is (2i + 3) truncated to 8 bits: i = 0 gives 3, i = 1 gives 5, i
                        // = 127 gives 257, which wraps to 1.
                        byte[] RevertBytesTemp = new byte[2048];
                        for (int i = 0; i < RevertBytesTemp.Length; i++)
                            RevertBytesTemp[i] = (byte)((i * 2) + 3);
                        return RevertBytesTemp;
                    }
                case BsiCommand.REQ_READY:
                case BsiCommand.SFE_RESET:
                case BsiCommand.READ_STATISTIC:
                // These commands and any unlisted one get 1024 zero bytes.
                default:
                    return new byte[1024];
            }
        }

        private static byte[] MakeFakeMemoryParameter()
        {
            var ms = new MemoryStream();
            var writer = new BinaryWriter(ms);
            // BinaryWriter writes each ushort little-endian, giving 58 bytes that hold 0 through
            // 28.
            for (int i = 0; i < 29; i++)
                writer.Write((ushort)i);
            return ms.ToArray();
        }

        //Функция получения серийника
        static byte[] MakeFakeDeviceInfo()
        {
            var ms = new MemoryStream();
            // Field widths 4, 12, 8, 8, 4 and 220 add up to a 256-byte record.
            AddFixedStr(ms, "ПЕСИК ИЗ ПЕРЛОНКИ У2000", 0x04);
            AddFixedStr(ms, "Б19-123-ЖОП", 0x0c);
            AddFixedStr(ms, "V1", 0x08);
            AddFixedStr(ms, "2023", 0x08);
            AddFixedStr(ms, "0", 0x04);
            AddFixedStr(ms, "", 0xdc);
            return ms.ToArray();
        }

        private static void AddFixedStr(Stream ms, string a, int c)
        {
            // Cuts to c characters, then pads with spaces to exactly c: "V1" with c = 8 becomes
            // "V1" plus six spaces.
            if (a.Length > c) { a = a.Substring(0, c); }
            a = a.PadRight(c);
            var bytes = Encoding.GetEncoding(1251).GetBytes(a);
            // Code page 1251 maps each character to one byte, so a.Length equals the byte count
            // and exactly c bytes are written.
            ms.Write(bytes, 0, a.Length);
        }
    }
}
