/*
 * Holds a set of horizontal-asymmetry measurement items, each with a profiler, its mode settings
 * and a sampled track, plus the chart resolution. The set is created from two tab-separated text
 * configs on first use, or deserialized from a per-protocol XML file. The binary form is written
 * by ToByteArray and read back by Read. UpdateItemsMethods must run before GetDeadEnds, because
 * GetDeadEnds only handles items whose three anchors it filled in. DrawAsm stacks one chart band
 * per item into a single image.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using Brideno.Registration;
using Brideno.Registration.LinearElements;
namespace Brideno.Registrators.Horiz
{
    public class HorizAsm : XmlSerrializedObject
    {
        /// <summary>
        /// 1 - Привязки графика к записям линеала
        /// </summary>
		private HorizAsmRes resolution;

        /// <summary>
        /// 3 - Результаты измерений.
        /// </summary>
		private List<HorizAsmItem> items;

        /// <summary>
        /// Reads the layout that ToByteArray writes. The item count is not stored, so it is
        /// inferred from DevReal: -1000 gives 79 items, any other value gives 26. With a 34-byte
        /// header of 2+16+16 bytes and 9 bytes per item, that is 745 or 268 bytes.
        /// </summary>
        public static HorizAsm Read(BinaryReader br)
        {
            HorizAsm result = new HorizAsm();
            result.Resolution = new HorizAsmRes();
            result.Resolution.XVis = br.ReadUInt16();
            result.Resolution.XReal = br.ReadDecimal();
            result.Resolution.DevReal = br.ReadDecimal();

            result.Items = new List<HorizAsmItem>();
            // The -1000 value matches what Load assigns for the first config file, so a file
            // produced that way reads back with 79 items.
            int count = result.Resolution.DevReal == -1000.0M ? 79 : 26;
            for (int c = 1; c <= count; ++c)
            {
                // The per-item field order is error byte, profiler id, then mode index, so the
                // error is read before the profiler even though it is assigned later.
                byte err = br.ReadByte();
                HorizAsmItem item = new HorizAsmItem();
                result.Items.Add(item);
                item.Profiler = br.ReadInt32();
                
                item.Err = (Profiler_Enum)err;
                DeviceSettings DeviceSettDefault = DeviceSettings.Default;
                // The mode index read here is the value ToByteArray writes from Settings.Index.
                item.Settings = DeviceSettDefault
                    .Profilers
                    .FirstOrDefault(x => x.DeviceID == item.Profiler)
                    .ModesSettings[br.ReadInt32()];
            }
            return result;
        }

        /// <summary>
        /// Writes the header and then, for each item, an error byte, an int profiler id and an int
        /// mode index, with no item count. Read relies on DevReal to know how many items follow.
        /// </summary>
        public byte[] ToByteArray()
        {
            MemoryStream result = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(result);
            writer.Write((ushort)Resolution.XVis);
            writer.Write((decimal)Resolution.XReal);
            writer.Write((decimal)Resolution.DevReal);
            foreach (HorizAsmItem item in Items)
            {
                writer.Write((byte)item.Err);
                writer.Write((int)item.Profiler);
                writer.Write((int)item.Settings.Index);
            }
            return result.ToArray();
        }

        /// <summary>
        /// If no file exists for the current protocol, it builds the items from both text configs,
        /// saves them and returns without computing anchors. Otherwise it deserializes the file and
        /// recomputes the anchors.
        /// </summary>
        public static HorizAsm Load()
        {
            string path = FilePath;
            HorizAsm Asm;
            if (!File.Exists(path))
            {
                Asm = new HorizAsm();
                Asm.Resolution = new HorizAsmRes();
                Asm.Items = new List<HorizAsmItem>();
                string[] cfgList = new string[]{ "HorAsmCFG_79m_500ms", "HorAsmCFG_26m_500ms" };

                // Both configs write into the same Resolution and append to the same Items list,
                // so the DevReal from the second config is the one that is kept.
                for (int g = 0; g < cfgList.Length; g++)
                {
                    Txt cfgTxt = Txt.Load(cfgList[g]);
                    if (cfgTxt.Items.Count == 1)
                        throw new ApplicationException("не удалось прочитать файл настроек графика");
                    Asm.Resolution.XVis = 32;
                    Asm.Resolution.DevReal = g == 0 ? -1000.0M : -332.43M;
                    // When the first line equals this fixed text, two lines are skipped at the
                    // start and two at the end. Otherwise only the first line is skipped.
                    int GG = cfgTxt.Items[0] == "Здесь нужно создать проект: с помощью 5MK создайте проект для этого АСМ параметрами такими же, как в местной инструкции" ? 2 : 0;
                    for (int i = 1 + GG; i <= cfgTxt.Items.Count - 1 - GG; ++i)
                    {
                        // An empty line ends the data rows early.
                        if (string.IsNullOrEmpty(cfgTxt.Items[i]))
                        {
                            break;
                        }
            
                        // Rows are tab-separated. Column 1 is the profiler id, column 2 the mode
                        // index and column 3 the real X span.
                        string[] cells = cfgTxt.Items[i].Split(new char[] { (char)9 });
                        if (i == 1)
                        {
                            Asm.Resolution.XReal = decimal.Parse(cells[3]);
                        }

                        HorizAsmItem item = new HorizAsmItem();
                        item.Profiler = int.Parse(cells[1]);
                        item.Settings = DeviceSettings.Default
                            .Profilers.First(x => x.DeviceID == item.Profiler)
                            .ModesSettings[int.Parse(cells[2])];
                        Asm.Items.Add(item);
                    }
                }

                // Save writes to the same path that FilePath returns, so the next Load takes the
                // deserialize branch.
                Asm.Save();
                return Asm;
            }

            Asm = (HorizAsm)XmlSerrializedObject.Load(path, typeof(HorizAsm));

            Asm.UpdateItemsMethods();
            return Asm;
        }

        public void Save()
        {
            // The path is per protocol: the HorizAsm folder, then the current protocol id, then
            // the .HorizAsm extension.
            string savePath = DefaultDir + "\\" + Protocol.Current.Id + ".HorizAsm";

            XmlSerrializedObject.Save(this, savePath);
        }

        private static string FilePath
        {
            get
            {
                // A throwaway instance is created only because DefaultDir is an instance property
                // and this getter is static.
                return new HorizAsm().DefaultDir + "\\" + Protocol.Current.Id + ".HorizAsm";
            }
        }

        /// <summary>
        /// For each item, the external core chooses begin, end and centre anchors. It picks them
        /// from the profile's straight-line curves, using the item's TotalLen samples. The results
        /// go into MethodAsm slots 0, 1 and 2, which GetDeadEnds relies on.
        /// </summary>
        public void UpdateItemsMethods()
        {
            // Автоматическое определение привязок хода.
            foreach (HorizAsmItem item in Items)
            {
                IGCore Hcore;     
                Hcore = new IGCore();  
                IGCoreAuxSetting AuxSettings = new IGCoreAuxSetting();       
                AuxSettings.FCurveCount = int.MaxValue;        
                // Candidate anchors are the straight-line curves, with positions rebased so that
                // the protocol start point becomes zero.
                AuxSettings.FCurves = Protocol.Current.Profile.Profile.Curves.Cast<Brideno.Registration.Curve>().Where(c => HorizResult.Load(c).Method == HorizMethod_Enum.StraitLine)
                    .Select(c => new HorizAsmMethod { RecPoint = c.RecPoint - Protocol.Current.StartPoint.Rec, Name = c.Name }).ToArray();             
                // The item length is divided by 1000, and a missing length becomes 0.
                AuxSettings.LineLength = item.Length.GetValueOrDefault() / 1000;
                AuxSettings.TotalLenStart = item.TotalLen;

                // The config and binary setup are reloaded for every item, because each core
                // instance is new.
                Hcore.LoadConfig("IGCfg.xml");
                Hcore.LoadIKBinary("IKConfig.mcr");
                Hcore.Calculate(item.Items.Select(i => i.TotalLen).ToArray(), AuxSettings);              
                item.MethodAsm = new HorizAsmMethod[] { new HorizAsmMethod(), new HorizAsmMethod(), new HorizAsmMethod() };
                item.MethodAsm[0] = (HorizAsmMethod)AuxSettings.BeginMethodInfo;
                item.MethodAsm[1] = (HorizAsmMethod)AuxSettings.EndMethodInfo;
                item.MethodAsm[2] = (HorizAsmMethod)AuxSettings.CenterMethodInfo;
            }
        }

        public Image DrawAsm(string current)
        {
            Cyber20PV.XPoint[] points = Resolution.ToPoints();
            // The canvas is XVis pixels wide and 512 high, and each item gets a 120-pixel band.
            Image result = new Bitmap(Resolution.XVis, 512);
            using (Graphics gr = Graphics.FromImage(result))
            {
                gr.SmoothingMode = SmoothingMode.None;
                gr.Clear(Color.White);
            }

            foreach (HorizAsmItem item in Items)
            {
                bool isCurrent = item.Settings.Tab.Title == current;
                // The item whose tab title equals current is drawn as the current one.
                Image r = item.Settings.Graph.DrawAsm(item.Items, points, HorizResult.Load(Document.Current.Root).Curves, isCurrent, TotalLengthM, 0);
                // White is made transparent so the band does not hide what is already drawn.
                r.MakeTransparent(Color.White);
                using (Graphics gr = Graphics.FromImage(result))
                {
                    // Bands are stacked bottom-up in list order. With 4 items, item 0 sits at
                    // y=360 and item 3 at y=0.
                    gr.DrawImage(r, 0, (Items.Count - Items.IndexOf(item) - 1) * 120, result.Width, 120);
                }
            }

            using (Graphics gr = Graphics.FromImage(result))
            {
                gr.SmoothingMode = SmoothingMode.None;
                // A 2-pixel black vertical line is drawn along the left edge after all bands.
                gr.DrawLine(new Pen(Color.Black, 2), 0, 0, 0, 512);
            }

            return result;
        }

        public HorizAsmRes Resolution
		{
			get
			{
				return resolution;
			}
			set
			{
				resolution = value;
			}
		}

        public List<HorizAsmItem> Items
		{
			get
			{
				return items;
			}
			set
			{
				items = value;
			}
		}

        /// <summary>
        /// Returns labelled start, end and middle positions for each item that has all three
        /// anchors, and stores the start and end on the item. linkOffset carries a shift from one
        /// item into the next, so the order of Items matters. Dictionary.Add throws if two items
        /// produce the same label.
        /// </summary>
        public Dictionary<string, decimal> GetDeadEnds()
        {
            Dictionary<string, decimal> ret = new Dictionary<string, decimal>();
            decimal offset = 0, linkOffset = 0;
            foreach (HorizAsmItem item in Items)
            {
                if (item.MethodAsm != null && item.MethodAsm[0] != null && item.MethodAsm[1] != null && item.MethodAsm[2] != null)
                {
                    // Example with linkOffset 0: first=10 and begin=15 give m=-5, so mOffset=-5
                    // and x=5. First=20, begin=15 and center=30 give m=5, mOffset=10 and x=30.
                    decimal m = item.Items[0].TotalLen - item.MethodAsm[0].RecPoint + linkOffset;
                    decimal centerLen = (decimal)item.MethodAsm[2].RecPoint - item.Items[0].TotalLen;
                    decimal mOffset = centerLen;

                    if (m <= 0)
                    {
                        mOffset = -(item.MethodAsm[0].RecPoint - item.Items[0].TotalLen);
                    }

                    decimal offRet = 0;
                    offRet = item.MethodAsm[2].RecPoint - (decimal)item.Items[0].TotalLen + mOffset;
                    decimal x = item.Items[0].TotalLen + mOffset;
                    // This is negative when the end anchor lies past the last sample, after the
                    // carried shift is applied.
                    decimal end = item.Items.Last().TotalLen - item.MethodAsm[1].RecPoint + linkOffset;

                    if (end < 0)
                    {
                        end = item.Items.Last().TotalLen;
                        // In that case, the end becomes the first sample where IJ1J4J5J8 changes,
                        // or the last sample if it never changes.
                        for (int i = 1; i < item.Items.Count; ++i)
                        {
                            if (item.Items[i - 1].IJ1J4J5J8 != item.Items[i].IJ1J4J5J8)
                            {
                                end = item.Items[i].TotalLen;
                                break;
                            }
                        }
                    }
                    else
                    {
                        end = item.MethodAsm[1].RecPoint + item.MethodAsm[2].RecPoint - item.MethodAsm[2].RecPoint - item.Items[0].TotalLen;
                    }

                    x -= linkOffset;
                    end -= linkOffset;
                    offset += offRet;
                    // An item whose start ends up past its end is skipped. It still adds to
                    // offset, but it leaves linkOffset unchanged.
                    if (x > end)
                        continue;

                    item.StartPoint = new XPoint();
                    item.StartPoint.Rec = x;
                    item.EndPoint = new XPoint();
                    item.EndPoint.Rec = end;

                    if (item.MethodAsm[0] != null)
                        ret.Add("Начало хода в [" + item.MethodAsm[0].Name + "]", x);
                    if (item.MethodAsm[1] != null)
                        ret.Add("Конец хода в [" + item.MethodAsm[1].Name + "]", end);
                    if (item.MethodAsm[2] != null)
                        ret.Add("Середина в [" + item.MethodAsm[2].Name + "]", x + (end - x) / 2);
                    
                    if (item.MethodAsm[0] != null)
                    {
                        // Sets the shift that the next item uses: begin anchor minus first sample,
                        // plus the running offset.
                        linkOffset = item.MethodAsm[0].RecPoint - item.Items[0].TotalLen + offset;
                    }
                }
            }

            return ret;
        }

        public override string FileFilter
        {
            get 
            {
                return "Результат измерительной ИТМ (*.HorizAsm)|*.HorizAsm";
            }
        }

        public override string DefaultDir
        {
            get
            {
                // Results are kept in a HorizAsm subfolder of the base directory.
                return base.DefaultDir + @"\" +"HorizAsm";
            }
        }

        public override XmlSerrializedObject CreateNew()
        {
            return new HorizAsm();
        }

        public override string EditorCaption
        {
            get
            {
                return "Просмотр результатов измерений в горизонтальной асимметрии";
            }
        }

        public decimal TotalLengthM
        {
            get 
            {
                // Takes the spans of straight-line curves that have both a start and an end point.
                // It returns the longest span, or 0 when there is none.
                IEnumerable<decimal> measures = from curve in Protocol.Current.Profile.Profile.Curves.Cast<Brideno.Registration.Curve>() 
                                                where HorizResult.Load(curve).Method == HorizMethod_Enum.StraitLine 
                                                where curve.StartPoint != null && curve.EndPoint != null
                                                select (curve.EndPoint.Rec - curve.StartPoint.Rec);
                if (measures.Count() == 0)
                    return 0;
                return measures.Max();
            }
        }
    }
}
