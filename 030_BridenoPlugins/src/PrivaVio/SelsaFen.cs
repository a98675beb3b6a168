using System.IO;
using System.Linq;
using Brideno;
using Brideno.Registration;

namespace PrivaVio
{
    public abstract partial class SelsaFen
    {
        internal static ushort GetUShort(object a)
        {
            // The argument must be a BinaryReader, otherwise the cast throws InvalidCastException;
            // it consumes 2 bytes.
            return ((BinaryReader)a).ReadUInt16();
        }

        internal static void SetCounter(object a, int b)
        {
            ((RegData)a).Counter = b;
        }

        internal static void AddStepData(object a, object b)
        {
            ((OneStepRecord)a).AddData((RegistredData)b);
        }

        internal static void CalculateStepChanels(object a, object b, object c)
        {
            ((OneStepRecord)a).CalculateChanels((PriborConfig)b, (Planshet)c);
        }

        /// <summary>
        /// Тело сообщения о состоянии памяти приборы
        /// </summary>
        public class MemReadHeader32
        {
            /// <summary>
            /// Адрес в памяти прибора
            /// </summary>
            public uint Adr { get; set; }

            /// <summary>
            /// Количество данных в байтах
            /// </summary>
            public ushort Size { get; set; }

            /// <summary>
            /// Данные считанные с памяти
            /// </summary>
            public byte[] Data { get; set; }

            /// <summary>
            /// Создание заголовка сообщения о считываемой памяти
            /// </summary>
            /// <param name="adr">Адрес в памяти</param>
            /// <param name="size">Размер данных</param>
            public MemReadHeader32(uint adr, ushort size)
            {
                // Data stays null here until a reply is parsed or it is set by the caller.
                Adr = adr;
                Size = size;
            }

            /// <summary>
            /// Создание заголовка из потока памяти
            /// </summary>
            /// <param name="s">Поток памяти</param>
            public MemReadHeader32(Stream s)
            {
                // The reader is not disposed, so the caller's stream stays open and is left
                // positioned just past the data block.
                BinaryReader rd = new BinaryReader(s);
                Adr = rd.ReadUInt32();
                Size = rd.ReadUInt16();
                // Reads exactly Size bytes after the 6-byte header; if the stream ends early,
                // ReadBytes returns a shorter array, so Data.Length may be less than Size.
                Data = rd.ReadBytes(Size);
            }

            /// <summary>
            /// Преобразование заголовка в поток данных
            /// </summary>
            /// <returns></returns>
            public byte[] ToHeaderData()
            {
                MemoryStream stream = new MemoryStream();
                BinaryWriter wrt = new BinaryWriter(stream);
                // Layout is Adr as 4 bytes then Size as 2 bytes, both little-endian, matching the
                // order read by the stream constructor.
                wrt.Write(Adr);
                wrt.Write(Size);
                // Only the 6 header bytes are produced and Data is never written; for example, Adr
                // 0x100 and Size 64 give 00 01 00 00 40 00.
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Зашитый в прибор запрос
        /// </summary>
        public class HorizInitTCPAns
        {
            /// <summary>
            /// IP-адресс прибора
            /// </summary>
            public string IpAddr { get; set; }

            /// <summary>
            /// Номер порта для работы с ВК
            /// </summary>
            public int ComPort { get; set; }

            /// <summary>
            /// Номер порта для работы с ПО
            /// </summary>
            public int MainPort { get; set; }

            public HorizInitTCPAns()
            {
            }
        }
    }
}
