/*
 * A registration plugin that keeps a set of readers, created once the registrator connects, and
 * uses them to sort incoming records and to fill channels. IsClb writes each record's DataB to
 * bytes and asks every reader whether they are flash or metr data; any other record counts as
 * data. Readers with flash loaded add their number to the splash text and a value to the channels.
 * LoadClb applies constants only from readers that have both flash and metr loaded.
 */
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using System.IO;

namespace Brideno.Plugins
{
    public class Drameno_38_P_150 : DramenoFlashBase
    {
        /// <summary>
        /// Starts as an empty array, so every loop over Readers does nothing until CreateReaders
        /// runs.
        /// </summary>
        protected Drameno38Reader[] Readers = new Drameno38Reader[0];

        public override void StartRegistring()
        {
            base.StartRegistring();

            StringBuilder sb = new StringBuilder();
            foreach (var item in Readers)
            {
                sb.AppendLine(item.Report());
            }
        }

        public override string SplashMessage
        {
            get
            {
                string res = base.SplashMessage;

                foreach (var reader in Readers)
                {
                    if (!reader.FlashLoaded)
                        continue;
                    // Each reader with flash loaded adds a line of the form name=num.
                    res += "\r\n" + reader.Name + "=" + reader.Num;
                }

                return res;
            }
        }

       

        protected virtual void CreateReaders()
        {
            Readers = new Drameno38Reader[] { new Drameno38P_150_Reader() };
            
        }

        public override void Activate(string argument, Brideno.Registration.Planshet plt, Brideno.PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
        }

        public override void RegistratorConnected()
        {
            base.RegistratorConnected();

            // Each connection builds a new array, so any loaded state held by earlier readers is
            // dropped.
            CreateReaders();
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            foreach (Drameno38Reader item in Readers)
            {
                if (!item.FlashLoaded)
                    continue;

                // Readers without loaded flash are skipped, so they leave the channels untouched.
                Utils.Set(data.Chanels, item.NumCh, item.NunInt);

            }
        }

        protected override void SetNumToDataB(RegData raw)
        {


        }

        protected override void ReadClbData(BinaryReader br, Brideno.Registration.ConstantsCollection col)
        {




        }

        protected override void LoadClb()
        {
            foreach (var item in Readers)
            {
                if (!item.FlashLoaded)
                    continue;

                // Constants need both parts, so a reader with only flash loaded is skipped.
                if (!item.MetrLoaded)
                    continue;

                item.SetConsts();
            }
        }

        public override string DevName
        {
            get { return ""; }
        }

        protected override void FillClb(ushort[] d)
        {
            
        }

        



        protected override bool ISData(RegData rd)
        {
            // With no readers, IsClb is false, so every record counts as data.
            return !IsClb(rd);
        }

        protected override bool IsClb(RegData rd)
        {
            using (var str=new MemoryStream())
            {
                var br=new BinaryWriter(str);
                // Readers test raw bytes, so the record is written into a memory stream first.
                rd.DataB.FastWrite(br); 
                var dat=str.ToArray();
                
                foreach (var item in Readers)
                {
                    // The first reader that matches either test ends the search.
                    if (item.IsFlash(dat))
                        return true;

                    if (item.ISMetr(dat))
                        return true;
                }
                
            }
            
            return false;
        }
    }
}
