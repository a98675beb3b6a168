/*
 * Exposes this module's commands to the host and keeps the acquisition settings chosen through
 * them. GetCommands returns a command with code 36 and a flash-mode command. Sending the
 * flash-mode command builds three sub-commands (threshold, duration and write type) and shows them
 * in a modal form. Their send handlers store the chosen values in shared fields. The threshold and
 * duration handlers also pass count and period/count to the active assembly. Separate classes
 * parse dated point blocks from a binary reader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Brideno.Registration;

namespace Brideno.Plugins.Drameno76
{
    public class DramenoM_AKC : Drameno76Module
    {
        int count;
        /// <summary>
        /// Registration period in milliseconds. Time_OnSend multiplies the chosen seconds by 1000,
        /// and the duration command shows period/1000, so the default 4000 preselects the 4-second
        /// entry.
        /// </summary>
        int period;

        /// <summary>
        /// Chosen write type. It becomes the default of the write-type command the next time the
        /// form opens.
        /// </summary>
        int amp;

        public DramenoM_AKC() : base()
        {
            count = 2;
            period = 4000;
            amp = 1;
        }
        public override List<Drameno76Command> GetCommands()
        {
            var commands = new List<Drameno76Command>();
            var cm = new Drameno76Command() { Name = "Номер отсчетов", Adress = CurrentAdress, Code = 36 };
            cm.Values = new Dictionary<string, int>();
            // Keys are the strings "1" to "7", each mapped to the integer with the same digits.
            for (int i = 1; i <= 7; i++)
            {
                cm.Values.Add(i.ToString(), i);
            }
            commands.Add(cm);
            // Sets no address or code. Its whole effect comes from the OnSend handler attached
            // next.
            Drameno76Command cmFlash = new Drameno76Command() { Name = "Режим записи на флеш", DisableOnStartRegistring = true };
            cmFlash.OnSend += CmFlash_OnSend;
            commands.Add(cmFlash);
            return commands;

        }        
        private void CmFlash_OnSend(object sender, Drameno76CommandEventArgd e)
        {
            // The sub-commands are rebuilt on every send, taking their defaults from the current
            // fields, so the form reopens with the last selections.
            var wrType = new Drameno76Command()
            {
                Name = "Тип записи", Values = new Dictionary<string, int> { { "Каждый код", 0 }, { "Каждое измерение", 1 } },
                Adress = CurrentAdress,
                Code = 37,
                DefaultValue = amp,
            };
            wrType.OnSend += WrType_OnSend;
            var noise = new Drameno76Command()
            {
                Values = new Dictionary<string, int>() { { "1 мкВ", 2 }, { "5 мкВ", 4 }, { "10 мкВ", 5 } },
                Name = "Порог",
                Adress = CurrentAdress,
                Code = 34,
                DefaultValue = count,
            };
            noise.OnSend += Noise_OnSend;
            var time = new Drameno76Command()
            {
                Name = "Время регистрация",
                Adress = CurrentAdress,
                Code = 33,
                DefaultValue = period / 1000,
                Values = new Dictionary<string, int>() { { string.Format("{0} c", 1), 1 }, { string.Format("{0} c", 2), 2 }, { string.Format("{0} c", 4), 4 }, { string.Format("{0} c", 8), 8 } }
            };
            time.OnSend += Time_OnSend;
            DramenoM76_AK_ModeForm form = new DramenoM76_AK_ModeForm(new List<Drameno76Command> { noise, time, wrType });
            // ShowDialog blocks until the form closes. Values reach the fields only through the
            // OnSend handlers attached above.
            form.ShowDialog();

        }

        private void Noise_OnSend(object sender, Drameno76CommandEventArgd e)
        {
            var cm= sender as Drameno76Command;
            if (cm == null)
                return;
            // The dictionary lookup throws if the sent key is absent. Example: with period 4000,
            // choosing the entry valued 5 passes 4000/5 = 800 by integer division.
            count = cm.Values[e.Value];
            var asm = Drameno76Asm.Active;
            if (asm != null)
            {
                asm.PreparePlanshetForAc(count, period/count);
            }
        }

        private void WrType_OnSend(object sender, Drameno76CommandEventArgd e)
        {
            Drameno76Command cm = sender as Drameno76Command;
            if (cm != null)
                amp = cm.Values[e.Value];
        }

        private void Time_OnSend(object sender, Drameno76CommandEventArgd e)
        {
            Drameno76Command cm = sender as Drameno76Command;
            if (cm == null)
                return;
            period = cm.Values[e.Value];
            // Example: choosing 8 sets period to 8000, and with count 2 the assembly receives
            // 8000/2 = 4000.
            period *= 1000;
            var asm = Drameno76Asm.Active;
            if (asm != null)
            {
                asm.PreparePlanshetForAc(count, period/count);
            }
        }  
        protected override void WriteConsts(ConstantsCollection col)
        {
            var br = new System.IO.BinaryReader(new MemoryStream(HardFlash.ClbrFlash));
            // Skips the two-byte field that precedes the date in the flash data.
            br.ReadUInt16();
            DateTime dt = ReadDate(br);
            SetCnt(col, "ПЛАТА АЦП_ет", new string[0], new double[0], dt);
        }
    }

    public abstract class CmPoints
    {
        public DateTime Date { get; set; }

        public ushort Count { get; set; }

        public List<float[]> Points { get; set; }

        protected CmPoints()
        {
            Points = new List<float[]>();
        }
        /// <summary>
        /// Consumes four bytes: day, month, then a little-endian two-byte year. An impossible date,
        /// such as day 0, returns DateTime.MinValue instead of throwing, and the four bytes stay
        /// consumed.
        /// </summary>
        protected DateTime ReadDate (System.IO.BinaryReader br)
        {
            byte day= br.ReadByte();
            byte month = br.ReadByte();
            ushort year= br.ReadUInt16();
            try
            {
                return new DateTime(year, month, day);
            }
            catch
            {
                return default (DateTime);
            }
        }
    }

    public class CmCmPoints : CmPoints
    {
        /// <summary>
        /// Reads a fixed 406-byte layout: a 4-byte date, a 2-byte count, then always 10 records,
        /// each of 12 skipped bytes plus seven floats, whatever Count holds. Points are appended,
        /// so repeated reads accumulate.
        /// </summary>
        public void Read(System.IO.BinaryReader br)
        {
            Date = ReadDate(br);
            Count = br.ReadUInt16();
            for (int j = 0; j < 10; j++)
            {
                br.ReadBytes(12);

                var x = br.ReadSingle();
                var y = br.ReadSingle();
                var z = br.ReadSingle();
                var Ax = br.ReadSingle();
                var Ay = br.ReadSingle();
                var Az = br.ReadSingle();
                var Aa = br.ReadSingle();
                Points.Add(new float[] { x, y, z, Ax, Ay, Az, Aa });
            }
        }
    }


}
