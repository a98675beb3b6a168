/*
 * Defines a CRC-16 helper and the Agis_AK module, which supplies device commands and holds the
 * count and integration time those commands edit. GetCommands returns a mode command and a second
 * command whose send opens a dialog with two more commands. Sending either dialog command updates
 * count or integTime. If Drameno76Asm.Active exists, it then passes the count and integTime /
 * count to PreparePlanshetForAc. WriteConsts reads a date from the calibration flash and stores it
 * as a constant.
 */
using Brideno;
using Brideno.Plugins;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Ports;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Brideno.Plugins.Drameno76
{
    public abstract class DramenoM76CRC
    {
        /// <summary>
        /// MSB-first CRC-16 over the first nbytes of buf, using polynomial 0x8005, initial value 0
        /// and no final XOR. An nbytes larger than buf.Length throws. Example: the single byte 0x01
        /// gives 0x8005.
        /// </summary>
        public static ushort crc16(byte[] buf, int nbytes)
        {
            ushort crc = 0;
            for (int i = 0; i < nbytes; i++)
            {
                crc ^= (ushort)(buf[i] << 8);
                for (int j = 0; j < 8; j++)
                {
                    if ((crc & 0x8000) != 0)
                        crc = (ushort)(crc << 1 ^ 0x8005);
                    else
                        crc <<= 1;
                }
            }
            return crc;
        }
    }
    public class Agis_AK : Drameno76Module
    {
        /// <summary>
        /// Starts at 2 and is set from the 0x22 dialog choice (2, 4 or 5), so the divisions below
        /// see no zero.
        /// </summary>
        private int count;
        /// <summary>
        /// Holds the chosen millisecond value times 1000; starts at 4000.
        /// </summary>
        private int integTime;
        private int answerPosition;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<Drameno76Command> GetCommands()
        {
            List<Drameno76Command> list = new List<Drameno76Command>();

            Drameno76Command com = new Drameno76Command() { Name = "Режим работы", Adress = CurrentAdress, Code = 0x24, Values = new Dictionary<string, int>() { { "Без суммирования", 0 }, { "Режим1", 1 }, { "Режим2", 2 }, { "Режим3", 3 }, { "Режим4", 4 }, { "Режим5", 5 }, { "Режим6", 6 }, { "Режим7", 7 } } };
            list.Add(com);
            // Its OnSend handler builds and shows the dialog for the count and integration-time
            // commands.
            Drameno76Command прочитатьРеальноеЗначениеВремениИнтегрирования = new Drameno76Command() { Name = "Прочитать реальное значение времени интегрирования", DisableOnStartRegistring = true };
            прочитатьРеальноеЗначениеВремениИнтегрирования.OnSend += Прочитать_реальное_значение_времени_интегрирования_OnSend;


            list.Add(прочитатьРеальноеЗначениеВремениИнтегрирования);

            return list;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Прочитать_реальное_значение_времени_интегрирования_OnSend(object sender, Drameno76CommandEventArgd e)
        {
            Drameno76Command c1 = new Drameno76Command();
            c1.Name = "Вывести Калибровочные коэффициенты";
            c1.Adress = CurrentAdress;
            c1.Code = 0x22;
            c1.DefaultValue = count;
            c1.Values = new Dictionary<string, int>() { { "ГС0 (150 см^2 1/с)", 2 }, { "ГС1 (290 см^2 1/с)", 4 }, { "ГС2 (580 см^2 1/с)", 5 } };
            c1.OnSend += Режим_работы_OnSend;
            Drameno76Command com = null;
            Drameno76Command c = new Drameno76Command();
            c.Name = "Значение,пропорциональное времени интегрирования";
            c.Adress = CurrentAdress;
            c.Code = 0x21;
            // Turns the stored value back into the millisecond key; the default 4000 gives 4.
            c.DefaultValue = integTime / 1000;
            com = c;
            com.Values = new Dictionary<string, int>() { { string.Format("{0} мс", 1), 1 }, { string.Format("{0} мс", 2), 2 }, { string.Format("{0} мс", 4), 4 }, { string.Format("{0} мс", 8), 8 } };
            com.OnSend += Дополнительное_поле_OnSend;


            DramenoM76_AK_ModeForm f = new DramenoM76_AK_ModeForm(new List<Drameno76Command> { c1, com });
            // ShowDialog blocks until the form closes, and the two commands' OnSend handlers
            // update the fields.
            f.ShowDialog();


        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ВывестиРеальноеЗначениеВремениИнтегрированияOnSend(object sender, Drameno76CommandEventArgd e)
        {
            Drameno76Command com = sender as Drameno76Command;
            if (com == null) return;
            // e.Value is cast to string and used as a key; a label not in Values throws
            // KeyNotFoundException.
            answerPosition = com.Values[(string)e.Value];
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Дополнительное_поле_OnSend(object sender, Drameno76CommandEventArgd e)
        {
            Drameno76Command com = sender as Drameno76Command;
            if (com == null) return;
            // Choosing "8 мс" stores 8000; with count 2, PreparePlanshetForAc then receives 4000.
            integTime = com.Values[(string)e.Value] * 1000;
            var p = Drameno76Asm.Active;
            if (p == null) return;
            // This is integer division: integTime 4000 with count 5 gives 800.
            p.PreparePlanshetForAc(count, (int)(integTime / count));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Режим_работы_OnSend(object sender, Drameno76CommandEventArgd e)
        {
            Drameno76Command com = sender as Drameno76Command;
            if (com == null) return;
            // integTime is left unchanged, so the per-step time shrinks as count grows: 4000 with
            // count 4 gives 1000.
            count = com.Values[(string)e.Value];
            var p = Drameno76Asm.Active;
            if (p == null) return;
            p.PreparePlanshetForAc(count, (int)(integTime / count));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void WriteConsts(ConstantsCollection col)
        {
            var br = new BinaryReader(new MemoryStream(HardFlash.ClbrFlash));
            // Skips the leading UInt16 before the date that ReadDate parses.
            br.ReadUInt16();
            DateTime dt = ReadDate(br);

            // Stores the date as the "Год выпуска" constant, with empty string and number arrays.
            SetCnt(col, "Год выпуска", new string[0], new double[0], dt);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Agis_AK()
        {
            count = 2;
            integTime = 4000;
            answerPosition = 1;
        }
    }
}
