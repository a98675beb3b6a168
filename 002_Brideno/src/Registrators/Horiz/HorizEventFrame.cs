/*
 * Decodes one event-journal record of 15 or 16 bytes. Its first bytes hold BCD date and time
 * fields and bytes 9–14 hold six raw data columns. GetStr formats one column as two-digit hex. For
 * column 0 and column 4 it appends a text description for known codes, and Col0–Col6 expose these
 * strings one column at a time.
 */
using System;
using System.Collections.Generic;

namespace Brideno.Registrators.Horiz
{
    public class HorizEventFrame
    {
        /// <summary>
        /// Reads the byte's hex digits as a decimal number, which decodes packed BCD: 0x25 becomes
        /// "25" and then 25. A byte with a digit A–F fails to parse and yields 0.
        /// </summary>
        private byte ToBCD(byte c)
        {
            string tmp = Convert.ToString(c, 16);
            byte res = 0;
            byte.TryParse(tmp, out res);
            return res;
        }

        public DateTime Time { get; set; }

        public byte[] Data { get; set; }


        /// <summary>
        /// The input must have at least 15 bytes for the column copy and at most 16, or CopyTo into
        /// the 16-byte buffer throws. Bytes 0–8 are decoded in place, so the caller's array is
        /// changed.
        /// </summary>
        public HorizEventFrame(byte[] data)
        {
            byte[] buf = new byte[16];
            data.CopyTo(buf, 0);

            for (int i = 0; i < 9; i++)
            {
                data[i] = ToBCD(data[i]);
            }

            // Byte 0 is the year after 2000, then byte 1 is the month, byte 3 the day, and bytes
            // 4–6 the hour, minute and second; bytes 4 and 5 of 0x09 and 0x30 give 09:30. Byte 2
            // is not used. An out-of-range field, such as month 0 from a failed parse, makes the
            // DateTime constructor throw ArgumentOutOfRangeException.
            Time = new DateTime(2000 + data[0], data[1], data[3], data[4], data[5], data[6]);

            // Bytes 9–14 are copied as they arrived and are not BCD-decoded.
            Data = new byte[6];

            for (int i = 0; i < 6; i++)
                Data[i] = data[i + 9];

        }

        public string Col0 => GetStr(0);
        public string Col1 => GetStr(1);
        public string Col2 => GetStr(2);
        public string Col3 => GetStr(3);
        public string Col4 => GetStr(4);
        public string Col5 => GetStr(5);
        /// <summary>
        /// Data holds six bytes, so Col6 is empty unless Data has a seventh byte.
        /// </summary>
        public string Col6 => Data.Length > 6 ? GetStr(6) : "";

        /// <summary>
        /// col must be a valid index into Data or the indexer throws. Columns other than 0 and 4,
        /// and codes without a case, get no description.
        /// </summary>
        public string GetStr(int col)
        {
            byte val = Data[col];
            string desc = "";
            switch (col)
            {

                case 0:
                    switch (val)
                    {
                        case 0:
                            desc = "Режим не определён";
                            break;
                        case 1:
                            desc = "Простой";
                            break;
                        case 2:
                            desc = "Работа с наземным модулем";
                            break;
                        case 3:
                            desc = "Ожидание регистрации";
                            break;
                        case 4:
                            desc = "Регистрация";
                            break;
                        case 5:
                            desc = "Заряд";
                            break;
                    }
                    break;
                case 4:
                    switch (val)
                    {
                        case 5:
                            desc = "Ошибка чтения основных данных карты MMC";
                            break;
                        case 6:
                            desc = "Ошибка чтения файла задания из карты памяти";
                            break;
                        case 7:
                            desc = "Не удалось создать файл регистрации (записать шапку)";
                            break;
                        case 8:
                            desc = "Не удалось сохранить изменения в шапке файла регистрации";
                            break;
                        case 9:
                            desc = "Не удалось считать шапку файла регистрации.";
                            break;
                        // These codes, like the other cases that only break, keep an empty
                        // description and print as hex alone.
                        case 10:
                        case 11:
                        case 12:
                        case 13:
                        case 14:
                        case 15:
                        case 16:
                            break;
                        case 17:
                            desc = "Ошибка конт. суммы при чтении калибровок из Flash";
                            break;
                        case 18:
                            desc = "Ошибка конт. суммы при чтении номера страницы журнала событий из FRAM";
                            break;
                        case 19:
                            desc = "Ошибка конт. суммы при чтении показаний счётчиков батарей из FRAM";
                            break;
                        case 20:
                        case 21:
                            break;
                        case 22:
                            desc = "Ошибка конт. суммы при чтении параметров прибора из FRAM";
                            break;
                        case 23:
                            desc = "Ошибка конт. суммы при чтении параметров файла регистрации из FRAM";
                            break;
                        case 24:
                            desc = "Ошибка CRC8 файла задания";
                            break;
                        case 25:
                            desc = "Ошибка конт. суммы при чтении параметров файла регистрации из резервной памяти FRAM";
                            break;
                        case 32:
                            desc = "Ошибка инициализации MMC карты";
                            break;
                        case 33:
                            desc = "Не удалось сохранить размер файла";
                            break;
                        case 34:
                            desc = "Длина блока не установилась";
                            break;
                        case 35:
                        case 36:
                            break;
                        case 37:
                            desc = "Превышение тока нагрузки";
                            break;
                        case 38:
                        case 39:
                        case 40:
                            break;
                        case 41:
                            desc = "Нахождение в режиме Заряда батарей более суток";
                            break;
                        case 42:
                            break;
                        case 43:
                            desc = "МС RTC (часы) не прошла проверку";
                            break;
                        case 44:
                            desc = "Определён режим Ожидания регистрации, но будильник не запрограммирован";
                            break;
                        case 45:
                            desc = "Прибор не ответил более чем на 3 запроса подряд";
                            break;
                        case 67:
                            desc = "Закончилось время регистрации";
                            break;
                        case 68:
                            desc = "Разрядилась батарея";
                            break;
                        case 69:
                            desc = "Появилось питание с поверхности";
                            break;
                    }

                    break;
            }

            // Pads to two uppercase hex digits, so value 5 in column 4 prints "05" followed by its
            // description, and 0x1F alone prints "1F".
            string data = Convert.ToString(val, 16).ToUpper();
            if (data.Length == 1)
                data = data.Insert(0, "0");

            if (desc.Length > 0)
                data += " " + desc;


            return data;
        }
    }
}
