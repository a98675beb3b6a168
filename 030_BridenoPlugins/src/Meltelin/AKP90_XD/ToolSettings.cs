/*
 * Holds tool parameters as bytes and 16-bit values, with a readable text dump and a binary round
 * trip. SerializeToByteArray writes the fields in declaration order through BinaryWriter, with
 * UInt16 values little-endian, then four zero bytes. DeserializeFromByteArray reads the same order
 * but ignores anything after the last field. The two methods stay compatible only while both keep
 * the same field order and sizes.
 */
using System;
using System.IO;
using System.Linq;

namespace Brideno.Plugins.Meltelin.AKP90_XD
{
    public class ToolSettings
    {
        public byte КодРежимаРаботы { get; set; }
        public byte КодРежимаСтекинга { get; set; }
        public byte КодРежимаРаботыПриёмников { get; set; }
        public byte КодРежимаИзлучения { get; set; }
        /// <summary>
        /// Must stay exactly 2 bytes long. Write(byte[]) emits the whole array, so any other length
        /// shifts every later field, while deserialization always reads 2.
        /// </summary>
        public byte[] Резерв { get; set; } = new byte[2];
        public byte ШагДискретизацииМоно { get; set; }
        public byte ШагДискретизацииДип { get; set; }
        /// <summary>
        /// Written by BinaryWriter as two little-endian bytes, e.g. 300 becomes 0x2C 0x01.
        /// </summary>
        public UInt16 КоличествоСохраняемыхОтсчетовМоно { get; set; }
        public UInt16 КоличествоСохраняемыхОтсчетовДип { get; set; }
        public byte КоличествоОтсчетовПропускаемыхПослеЗапускаИзлучателяМоно { get; set; }
        public byte КоличествоОтсчетовПропускаемыхПослеЗапускаИзлучателяДип { get; set; }
        public byte КодКоэффициентаУсиленияРегулируемогоКаскадаМоно { get; set; }
        public byte КодКоэффициентаУсиленияРегулируемогоКаскадаДип { get; set; }
        public UInt16 ШиринаИмпульсаИзлученияМоно { get; set; }
        public UInt16 ШиринаИмпульсаИзлученияДип { get; set; }

        /// <summary>
        /// Produces one field per line separated by '\n', with no trailing newline; Резерв is left
        /// out.
        /// </summary>
        public override string ToString()
        {
            return $"Код режима работы: {КодРежимаРаботы}\n" +
                $"Код режима стекинга: {КодРежимаСтекинга}\n" +
                $"Код режима работы приёмников: {КодРежимаРаботыПриёмников}\n" +
                $"Код режима излучения: {КодРежимаИзлучения}\n" +
                $"Шаг дискретизации моно, мкс: {ШагДискретизацииМоно}\n" +
                $"Шаг дискретизации дип, мкс: {ШагДискретизацииДип}\n" +
                $"Количество сохраняемых отсчетов, моно: {КоличествоСохраняемыхОтсчетовМоно}\n" +
                $"Количество сохраняемых отсчетов, дип: {КоличествоСохраняемыхОтсчетовДип}\n" +
                $"Количество отсчетов, пропускаемых после запуска, моно: {КоличествоОтсчетовПропускаемыхПослеЗапускаИзлучателяМоно}\n" +
                $"Количество отсчетов, пропускаемых после запуска, дип: {КоличествоОтсчетовПропускаемыхПослеЗапускаИзлучателяДип}\n" +
                $"Код коэффициента усиления регулируемого каскада моно: {КодКоэффициентаУсиленияРегулируемогоКаскадаМоно}\n" +
                $"Код коэффициента усиления регулируемого каскада дип: {КодКоэффициентаУсиленияРегулируемогоКаскадаДип}\n" +
                $"Ширина импульса излучения моно, мкс: {ШиринаИмпульсаИзлученияМоно}\n" +
                $"Ширина импульса излучения дип, мкс: {ШиринаИмпульсаИзлученияДип}";
        }
        /// <summary>
        /// Total length with a 2-byte Резерв is 24: 4 mode bytes, 2 reserve, 2 step bytes, 4 for
        /// the sample counts, 4 skip/gain bytes, 4 for the pulse widths, plus 4 padding bytes.
        /// </summary>
        public byte[] SerializeToByteArray()
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                {
                    binaryWriter.Write(КодРежимаРаботы);
                    binaryWriter.Write(КодРежимаСтекинга);
                    binaryWriter.Write(КодРежимаРаботыПриёмников);
                    binaryWriter.Write(КодРежимаИзлучения);
                    binaryWriter.Write(Резерв);
                    binaryWriter.Write(ШагДискретизацииМоно);
                    binaryWriter.Write(ШагДискретизацииДип);
                    binaryWriter.Write(КоличествоСохраняемыхОтсчетовМоно);
                    binaryWriter.Write(КоличествоСохраняемыхОтсчетовДип);
                    binaryWriter.Write(КоличествоОтсчетовПропускаемыхПослеЗапускаИзлучателяМоно);
                    binaryWriter.Write(КоличествоОтсчетовПропускаемыхПослеЗапускаИзлучателяДип);
                    binaryWriter.Write(КодКоэффициентаУсиленияРегулируемогоКаскадаМоно);
                    binaryWriter.Write(КодКоэффициентаУсиленияРегулируемогоКаскадаДип);
                    binaryWriter.Write(ШиринаИмпульсаИзлученияМоно);
                    binaryWriter.Write(ШиринаИмпульсаИзлученияДип);
                    // Trailing padding bytes that DeserializeFromByteArray never reads back.
                    binaryWriter.Write(new byte[4]);

                    // BinaryWriter passes each primitive value straight to the stream, so the
                    // array is complete here without an explicit flush.
                    return memoryStream.ToArray();
                }
            }
        }

        /// <summary>
        /// Consumes the first 20 bytes; the 4 padding bytes and anything longer are ignored. Input
        /// shorter than 20 bytes makes ReadByte or ReadUInt16 throw EndOfStreamException, and null
        /// data throws from the MemoryStream constructor.
        /// </summary>
        public static ToolSettings DeserializeFromByteArray(byte[] data)
        {
            using (MemoryStream memoryStream = new MemoryStream(data))
            {
                using (BinaryReader binaryReader = new BinaryReader(memoryStream))
                {
                    // Initializer assignments run in textual order, and this order is what keeps
                    // each read aligned with the serialized layout. Moving a line here breaks the
                    // round trip.
                    ToolSettings result = new ToolSettings
                    {
                        КодРежимаРаботы = binaryReader.ReadByte(),
                        КодРежимаСтекинга = binaryReader.ReadByte(),
                        КодРежимаРаботыПриёмников = binaryReader.ReadByte(),
                        КодРежимаИзлучения = binaryReader.ReadByte(),
                        Резерв = binaryReader.ReadBytes(2),
                        ШагДискретизацииМоно = binaryReader.ReadByte(),
                        ШагДискретизацииДип = binaryReader.ReadByte(),
                        КоличествоСохраняемыхОтсчетовМоно = binaryReader.ReadUInt16(),
                        КоличествоСохраняемыхОтсчетовДип = binaryReader.ReadUInt16(),
                        КоличествоОтсчетовПропускаемыхПослеЗапускаИзлучателяМоно = binaryReader.ReadByte(),
                        КоличествоОтсчетовПропускаемыхПослеЗапускаИзлучателяДип = binaryReader.ReadByte(),
                        КодКоэффициентаУсиленияРегулируемогоКаскадаМоно = binaryReader.ReadByte(),
                        КодКоэффициентаУсиленияРегулируемогоКаскадаДип = binaryReader.ReadByte(),
                        ШиринаИмпульсаИзлученияМоно = binaryReader.ReadUInt16(),
                        ШиринаИмпульсаИзлученияДип = binaryReader.ReadUInt16(),
                    };

                    return result;
                }
            }
        }
    }
}
