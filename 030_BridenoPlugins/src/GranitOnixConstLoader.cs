/*
 * Adds one menu command that asks for a folder and imports calibration constants from binary files
 * in it. Files are sorted into three groups by name pattern, and each group has a fixed table of
 * items. For each file, every item seeks to its own byte offset, reads doubles (or derives
 * coefficients), and then SetConst writes them into a .const collection keyed by the serial number
 * taken from the file name. Each item keeps its Consts and ConstNames from Load until SetConst
 * reads them, so Load must run first. A text report of each file is written into the chosen
 * folder.
 */
using Brideno;
using Brideno.Registration;
using System;
using System.IO;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public partial class GranitOnixConstLoader : BasePlugin
    {
        /// <summary>
        /// Single menu entry; PluginMenuClick matches clicks against this instance by reference.
        /// </summary>
        private PluginMenu menu;

        /// <summary>
        /// One readable block in a file: a curve name, a start offset, and the names and values
        /// that Load fills in.
        /// </summary>
        public abstract class ConstLoadItemBase
        {
            private string curveName;
            public string CurveName { get => curveName; set => curveName = value; }
            
            private string[] constNames;
            public string[] ConstNames { get => constNames; set => constNames = value; }

            private double[] consts;
            public double[] Consts { get => consts; set => consts = value; }

            private int offset;
            public int Offset { get => offset; set => offset = value; }

            private int count;
            public int Count { get => count; set => count = value; }

            protected ConstLoadItemBase()
            {
                // The two default names fit two-value items built with null names; SetConst throws
                // if the name and value counts differ.
                constNames = new string[] { "a0", "a1" };
            }
           
            public abstract void Load(FileStream fs);
        }

        public class ConstLoadItemP : ConstLoadItemBase
        {
            public ConstLoadItemP(string name, int offset)
            {
                CurveName = name;
                Offset = offset;
                Count = 8;
            }
            
            private double sq(double a)
            {
                return Math.Sqrt(a);
            }

            /// <summary>
            /// Layout from Offset: ten doubles (80 bytes) that are read only to advance the stream,
            /// then five 16-byte float records, 160 bytes in all.
            /// </summary>
            public override void Load(FileStream fs)
            {
                fs.Position = Offset;
                // The reader is not disposed, because disposing a BinaryReader closes the
                // underlying FileStream, which the next item in the loop still needs.
                BinaryReader br = new BinaryReader(fs);
                double[] dd = new double[10];

                for (int i = 0; i < dd.Length; i++)
                {
                    dd[i] = br.ReadDouble();
                }

                // Slot 0 stays null; the records are indexed 1 to 5, and every formula below uses
                // only those slots.
                Item[] items = new Item[6];
                for (int i = 1; i < items.Length; i++)
                {
                    items[i] = new Item(br);
                }

                // Two-point fits in D, for example D1=0, D2=10, U1=1, U2=3, U3=2, U4=5 gives
                // uSlope=0.2, uIntercept=1, uCrossSlope=(1-3-2+5)/10=0.1 and
                // uCrossOffset=5-3-0.1*10=1. The Ddiv lines repeat this with Ddiv in place of U.
                // Equal D1 and D2 divide by zero and give infinity or NaN, not an exception.
                double uCrossSlope = (items[1].U - items[2].U - items[3].U + items[4].U) / (items[2].D - items[1].D);
                double uCrossOffset = items[4].U - items[2].U - uCrossSlope * items[2].D;
                double uSlope = (items[1].U - items[2].U) / (items[1].D - items[2].D);
                double uIntercept = items[1].U - uSlope * items[1].D;
                double divCrossSlope = (items[1].Ddiv - items[2].Ddiv - items[3].Ddiv + items[4].Ddiv) / (items[2].D - items[1].D);
                double divCrossOffset = items[4].Ddiv - items[2].Ddiv - divCrossSlope * items[2].D;
                double divSlope = (items[1].Ddiv - items[2].Ddiv) / (items[1].D - items[2].D);
                double divIntercept = items[1].Ddiv - divSlope * items[1].D;

                double quadA = 0;
                double quadB = 0;
                double quadC = 0;

                Item last = items[5];
                // The quadratic term is fitted only when all four fields of record 5 are nonzero;
                // otherwise quadA, quadB and quadC stay 0.
                if (last.T != 0 && last.U != 0 && last.D != 0 && last.Ddiv != 0)
                {
                    double termB = divCrossOffset * uSlope + divCrossSlope * uIntercept - divSlope * uCrossOffset;
                    double termA = divSlope * uCrossSlope - divCrossSlope * uSlope;
                    double termC = divIntercept * uCrossOffset - uIntercept * divCrossOffset;
                    double linear = uCrossSlope * last.Ddiv - divCrossSlope * last.U + termB;
                    // Smaller-sign root of the quadratic built from the fitted lines. A negative
                    // discriminant makes Math.Sqrt return NaN, and termA = 0 divides by zero.
                    // Either result flows into all three coefficients without throwing.
                    double root = (linear - sq(linear * linear - 4 * termA * (termC + divCrossOffset * last.U - uCrossOffset * last.Ddiv))) / (2 * termA);

                    // The three coefficients define quadA*U^2+quadB*U+quadC, which is zero at U1
                    // and at U4 and equals root minus D5 at U5. Expanding the polynomial at U5
                    // gives exactly this denominator multiplied by quadB.
                    quadB = (root - last.D) / ((items[1].U * items[1].U - last.U * last.U) / (items[4].U + items[1].U) - items[1].U + last.U);
                    quadA = -quadB / (items[4].U + items[1].U);
                    quadC = -quadA * items[4].U * items[4].U - quadB * items[4].U;
                }

                // Names and values are paired by position: "iStart" receives uCrossSlope, "T1"
                // receives quadC, and so on. Both arrays have eleven entries, so the length check
                // in SetConst passes.
                ConstNames = new string[]
                {
                    "iStart", "iStop", "iStep", "a", "b", "c", "d", "e", "a1", "a0", "T1"
                };
                Consts = new double[]
                {
                    uCrossSlope, uCrossOffset, uSlope, uIntercept, divCrossSlope, divCrossOffset, divSlope, divIntercept, quadA, quadB, quadC
                };
            }

            /// <summary>
            /// One 16-byte record of four single-precision floats in the order D, T, Ddiv, U, each
            /// widened to double.
            /// </summary>
            private class Item
            {
                public double D { get; set; }
                public double T { get; set; }
                public double Ddiv { get; set; }
                public double U { get; set; }

                public Item(BinaryReader br)
                {
                    D = br.ReadSingle();
                    T = br.ReadSingle();
                    Ddiv = br.ReadSingle();
                    U = br.ReadSingle();
                }

                public override string ToString()
                {
                    return string.Format("D={0} T={1} Ddiv={2} U={3}", D, T, Ddiv, U);
                }
            }
        }

        public partial class ConstLoadItem : ConstLoadItemBase
        {
            public ConstLoadItem(string name, int offset, int count, string[] constNames)
            {
                CurveName = name;
                Offset = offset;
                Count = count;
                if (constNames != null)
                    ConstNames = constNames;
            }

            /// <summary>
            /// Reads Count consecutive little-endian doubles starting at Offset, for example 16
            /// bytes when Count is 2. A file that is too short throws EndOfStreamException, which
            /// LoadChannelsGroup catches for this item only.
            /// </summary>
            public override void Load(FileStream fs)
            {
                fs.Position = Offset;
                BinaryReader br = new BinaryReader(fs);
                Consts = new double[Count];
                for (int i = 0; i < Count; i++)
                {
                    double di = br.ReadDouble();
                    Consts[i] = di;
                }
            }
        }

        public GranitOnixConstLoader()
        {
            menu = new PluginMenu();
            menu.Caption = "Загрузить постоянные";
            menu.Category = PluginMenuCategory.Format;
            // Block offsets step by 260 bytes from 304. The same item objects are reused for every
            // file, and each Load overwrites Consts.
            constLoadItems = new ConstLoadItemBase[]
            {
                new ConstLoadItemP("Сила и температура по P КДИУ. И. И. Иванов (По методике ФГУП \"Институт\" М. 2008 г)",304),
                new ConstLoadItem("Коэффициент тяги базового образца",564,2,null),
                new ConstLoadItem("Удельный импульс тяги базового образца",824,2,null),
                new ConstLoadItem("Удельный расход топлива базового образца",1084,2,null),
                new ConstLoadItem("Расход воздуха через двигатель",1344,2,null),
                new ConstLoadItem("Расход топлива двигателя",1604,2,null)
            };
            // This group skips offset 1084 and reads 1864. It shares the empty prefix with
            // constLoadItems, so both groups write to the same .const file.
            caleConstLoadItems = new ConstLoadItemBase[]
            {
                new ConstLoadItemP("Сила и температура по P КДИУ",304),
                new ConstLoadItem("Потери с утечками воздуха за кольцом",564,2,null),
                new ConstLoadItem("Потери с протечками воздуха в салазковый шарнир",824,2,null),
                new ConstLoadItem("Расход топлива",1604,2,null),
                new ConstLoadItem("Расход воздуха через двигатель",1864,2,null)
            };


            // Written under the prefix "Корректирующие", so this group goes to its own .const
            // file.
            sensConstLoadItems = new ConstLoadItemBase[]
            {
                new ConstLoadItem("Zp*Kсг",304,2,null),
                new ConstLoadItem("Центральная тяга",564,2,null),
                new ConstLoadItem("Bk*KG",824,2,null),
                new ConstLoadItem("Расстояние до оты",1084,2,null)
            };
        }

        public override PluginMenu[] GetPluginMenus()
        {
            return new PluginMenu[] { menu };
        }

        /// <summary>
        /// Loads the collection for this prefix, or creates one bound to the file name, and stores
        /// a new curve for serial sn. A name with a leading '-' stores the negated value under the
        /// name without dashes, so "-a1" with 2.5 becomes a1 = -2.5. The report lists the names and
        /// values as read, before negation.
        /// </summary>
        protected void SetConst(string toolName, string name, string sn, double[] consts, string[] cntNames,System.Text.StringBuilder report)
        {
            string fn = RegPaths.ConstPath + toolName + ".const";

            // Throws before any file is read or changed.
            if (cntNames.Length != consts.Length)
                throw new Exception("Количество постоянных не совпадает! " + name);

            Brideno.Registration.ConstantsCollection cc;            

            if (File.Exists(fn))
                cc = ConstantsCollection.FromFile(fn);
            else
            {
                cc = new Registration.ConstantsCollection();
                cc.FileName = fn;
            }

            Registration.CurveConstants curve = new Registration.CurveConstants(name);
            for (int i = 0; i < cntNames.Length; i++)
            {
                string constName = cntNames[i].Trim();

                double value = consts[i];
                if (constName.StartsWith("-"))
                {
                    constName = constName.TrimStart('-');
                    value = -1 * value;
                }

                curve.Collection.Add(new Registration.Constant(constName, value));
            }

            cc.SetCurveConstants(sn, curve);
            report.AppendLine("Не удалось сохранить каналы " + name + "  " + sn + ":");

            for (int g = 0; g < cntNames.Length; g++)
            {
                report.AppendLine(String.Format("{0}:{1}",cntNames[g],consts[g]));
            }

            // If Save throws, the exception reaches the per-item catch in LoadChannelsGroup, and
            // its message goes into the report after the lines above.
            cc.Save();
        }

        private ConstLoadItemBase[] caleConstLoadItems;
        private ConstLoadItemBase[] sensConstLoadItems;
        private ConstLoadItemBase[] constLoadItems;

        /// <summary>
        /// Runs the three groups in order and then writes the report. LoadChannelsGroup catches its
        /// own errors, but an exception from Directory.GetFiles escapes before the report is
        /// written. The finally block closes the progress window only if Show reported that it
        /// opened one.
        /// </summary>
        private void LoadConsts(string fileName)
        {
            bool shown = Progress.Show("Программа загрузки постоянных", false);
            try
            {
                System.Text.StringBuilder report = new System.Text.StringBuilder();

                // A pattern matches any file name containing the substring, so a file matching two
                // patterns is processed by both groups.
                LoadChannelsGroup(Directory.GetFiles(fileName, "*ИУ*"), "", caleConstLoadItems, report);

                LoadChannelsGroup(Directory.GetFiles(fileName, "*Корректирующие*"), "Корректирующие", sensConstLoadItems, report);

                LoadChannelsGroup(Directory.GetFiles(fileName, "*Агрессивные*"), "", constLoadItems, report);

                File.WriteAllText(Path.Combine(fileName, "Отчет.txt"), report.ToString());
            }
            finally
            {
                if (shown)
                    Progress.Close();
            }
        }

        /// <summary>
        /// A file is used only when its name splits on '№' into exactly two non-empty parts and the
        /// second parses as a nonzero integer. "Агрессивные №1234" gives serial 1234, while "X
        /// №1234.bin" fails because of the extension. Skipped files leave no trace in the report.
        /// </summary>
        private void LoadChannelsGroup(string[] constFileNames, string prefix,ConstLoadItemBase[] constLoadItems, System.Text.StringBuilder report)
        {
            string[] strs;
            int i;
            int offset;

            try
            {
                Progress.SetInfoText(prefix);
                decimal decCount = decimal.Zero;
              
                for (i = 0; i < constFileNames.Length; ++i)
                {
                    string s = constFileNames[i];

                    // The counter is posted before it increments, so progress shows the number of
                    // files already finished.
                    Progress.SetValue(decCount++, constFileNames.Length);
                    strs = Path.GetFileName(s).Split(new char[] { '№' }, StringSplitOptions.RemoveEmptyEntries);
                    offset =0;

                    if (strs.Length == 2 && int.TryParse(strs[1].Trim(), out offset) && offset != 0)
                    {
                        report.AppendLine(s);
                        Progress.SetInfoText(String.Format("{0} {1}", prefix, offset));

                        // All items share one stream. Each Load sets Position itself, so items
                        // read independently of their order in the array.
                        using (FileStream fs = File.OpenRead(s))
                        {
                            BinaryReader br = new BinaryReader(fs);

                            foreach (ConstLoadItemBase item in constLoadItems)
                            {
                                // A failing item adds its message to the report, and the remaining
                                // items and files still run.
                                try
                                {
                                    item.Load(fs);
                                    SetConst(prefix, item.CurveName, offset.ToString(), item.Consts, item.ConstNames, report);
                                    report.AppendLine();
                                }
                                catch (Exception ex)
                                {
                                    report.AppendLine(ex.Message);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                report.AppendLine(ex.Message);
            }
        }

        /// <summary>
        /// Ignores menus that are not its own; cancelling the dialog does nothing.
        /// </summary>
        public override void PluginMenuClick(PluginMenu m)
        {
            if (m == this.menu)
            {
                FolderBrowserDialog fbd = new FolderBrowserDialog();
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    LoadConsts(fbd.SelectedPath);
                }
            }
        }
    }
}
