namespace Registration3 {
    using Brideno;
    using Brideno.Registration;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    public abstract partial class TestActions {
        private static void ImportGdtData() {
            OpenFileDialog dialog = new OpenFileDialog();
            if(dialog.ShowDialog() != DialogResult.OK)
                return;
            // Each record is a key, then two blocks of 512 ushort values. Each block is 1024
            // bytes, and the first is read directly with ReadUInt16.
            MemoryStream mst = new MemoryStream((byte[])oiFbKxeUIEjv46RClvE(XkxN1XeVjxbo2pODWfV(dialog)));
            BinaryReader rdr = new BinaryReader(mst);
            GDTWriter firstWriter = new GDTWriter((string)YnoWQQnzxn3Bwa9US6u(46750), (string)YnoWQQnzxn3Bwa9US6u(46780));
            GDTWriter secondWriter = new GDTWriter((string)YnoWQQnzxn3Bwa9US6u(46794), (string)YnoWQQnzxn3Bwa9US6u(46824));
            int blockSize = 512;
            g6JMB8eHWtrwiowaht2(firstWriter);
            g6JMB8eHWtrwiowaht2(secondWriter);
            List<float> keys = new List<float>();
            List<int> firstValues = new List<int>();
            // A truncated last record makes a read throw. The catch below then stops the loop
            // before that record reaches either writer, because both blocks are fully read before
            // anything is passed on.
            while(IBLsO9TjdSnBKvW8G6w(mst) < kK44DETPp0AQAjECYVp(mst)) {
                try {
                    float key = OYkTTye5dSnnv9HOh2d(rdr);
                    ushort[] firstBlock = new ushort[blockSize];
                    ushort[] secondBlock = new ushort[blockSize];
                    for(int i = 0; i < blockSize; ++i)
                        firstBlock[i] = rdr.ReadUInt16();
                    for(int i = 0; i < blockSize; ++i)
                        secondBlock[i] = j2xvcne0FOQDFc7ixQV(rdr);
                    // Both blocks are handed to their writers before the key check, so a record
                    // with a repeated key is still written.
                    LGeNSkesFgMoFKfUylc(firstWriter, firstBlock);
                    LGeNSkesFgMoFKfUylc(secondWriter, secondBlock);
                    // The cast reinterprets the raw bits as signed, so 65535 becomes -1 and 32768
                    // becomes -32768.
                    short firstValue = (short)firstBlock[0];
                    firstValues.Add(firstValue);
                    if(keys.Contains(key))
                        zo8V3CemypXat1dFPuy(YnoWQQnzxn3Bwa9US6u(13334));
                    keys.Add(key);
                }
                catch {
                    // Shows the same message string as the duplicate-key call, then breaks. The
                    // writers are still finished below with whatever records came before.
                    MessageBox.Show((string)YnoWQQnzxn3Bwa9US6u(13334));
                    break;
                }
            }
            // These run after the loop whether it ended normally or through the catch.
            AjoI1neuwCeyj0L8QtM(firstWriter);
            AjoI1neuwCeyj0L8QtM(secondWriter);
            WVKbEsenmbDsq7fmmDX(firstWriter);
            secondWriter.WriteParamData();
        }

        public static void PopulateCurveConstants() {
            Brideno.Registration.Planshet pl = (Brideno.Registration.Planshet)RlXZmbTieEiAmpBZn6A();
            // Curve names are built from i, so only numbers 1 to 60 are visited. A curve missing
            // from the list is skipped without changes.
            for(int i = 1; i <= 60; ++i) {
                string curveName = (string)ECkLgMT270rdovCydKx(YnoWQQnzxn3Bwa9US6u(46838), i.ToString());
                LineCurve lc = pl.LineCurves.FirstOrDefault(a => a.Description == curveName);
                if(lc == null)
                    continue;

                // Groups curves by ten. For example, 1 to 10 give 1, 11 to 20 give 2, and 60 gives
                // 6.
                int curveCounter = (i - 1) / 10 + 1;
                xXomZxeTIdbHRLmww1X(lc, curveCounter);
                lc.ConstantSourse = (string)YnoWQQnzxn3Bwa9US6u(46846);
                UjQ03Nee2dG4AHlwIss(lc, YnoWQQnzxn3Bwa9US6u(46868));
                string label = string.Concat((string)YnoWQQnzxn3Bwa9US6u(46876), i.ToString());
                lc.AdditionalExpressions = new string[] { (string)YnoWQQnzxn3Bwa9US6u(46882), Resources2.Strings.FqYXV7RdmY(46962) };
                // Clearing first means a rerun replaces the six constants instead of appending
                // another set.
                HDwoPxe6WVWOKBDc0BA(lc, u0kUwETVjmH29b3ZpiA(YnoWQQnzxn3Bwa9US6u(47042), label, YnoWQQnzxn3Bwa9US6u(47048)));
                ((CurveConstants)XVPYQdeqAkluuZE7hdK(lc)).Collection.Clear();
                ((CurveConstants)XVPYQdeqAkluuZE7hdK(lc)).Collection.Add(new Constant(Resources2.Strings.FqYXV7RdmY(47140), 100d));
                ((CurveConstants)XVPYQdeqAkluuZE7hdK(lc)).Collection.Add(new Constant((string)YnoWQQnzxn3Bwa9US6u(47156), 280d));
                ((CurveConstants)XVPYQdeqAkluuZE7hdK(lc)).Collection.Add(new Constant((string)YnoWQQnzxn3Bwa9US6u(47174), 110d));
                lc.Constants.Collection.Add(new Constant((string)YnoWQQnzxn3Bwa9US6u(47190), 290d));
                lc.Constants.Collection.Add(new Constant((string)YnoWQQnzxn3Bwa9US6u(47208), 100d));
                ((CurveConstants)XVPYQdeqAkluuZE7hdK(lc)).Collection.Add(new Constant((string)YnoWQQnzxn3Bwa9US6u(47220), 280d));
                NdKpwDeyVQtQjQeYCa7(lc, gkCFXqe4v3H69Yy9VtH(lc));
            }
            // Called once, after every curve has been updated.
            QddcgGel7QU46NNBGCi(pl);
        }

        private static void ReadUShortTable() {
            OpenFileDialog dialog = new OpenFileDialog();
            if(dialog.ShowDialog() == DialogResult.OK) {
                MemoryStream mst = new MemoryStream((byte[])oiFbKxeUIEjv46RClvE(XkxN1XeVjxbo2pODWfV(dialog)));
                BinaryReader rdr = new BinaryReader(mst);
                // The first 1024 bytes are skipped before the records begin.
                rdr.ReadBytes(1024);
                // Each record is four reads followed by 129 ushort values (258 bytes). Nothing is
                // kept, and no exception is caught here, so a partial trailing record throws out
                // of the method.
                while(IBLsO9TjdSnBKvW8G6w(GUkTEZT1ofy5tV8iqRV(rdr)) < kK44DETPp0AQAjECYVp(GUkTEZT1ofy5tV8iqRV(rdr))) {
                    OYkTTye5dSnnv9HOh2d(rdr);
                    OYkTTye5dSnnv9HOh2d(rdr);
                    OYkTTye5dSnnv9HOh2d(rdr);
                    OYkTTye5dSnnv9HOh2d(rdr);
                    ushort[] array = new ushort[129];
                    for(int i = 0; i < array.Length; ++i)
                        array[i] = j2xvcne0FOQDFc7ixQV(rdr);
                }
            }
        }

        private static void CreateLineCurves() {
            Brideno.Registration.Planshet pl = Registration.Planshet;
            // The 32 entries repeat some values. Each entry still gets its own new curve, so
            // repeated entries produce separate curves.
            string[] listCoor = new string[] {
                (string)YnoWQQnzxn3Bwa9US6u(47232), (string)YnoWQQnzxn3Bwa9US6u(47244), Resources2.Strings.FqYXV7RdmY(47254), (string)YnoWQQnzxn3Bwa9US6u(47244),
                (string)YnoWQQnzxn3Bwa9US6u(47264), (string)YnoWQQnzxn3Bwa9US6u(47276), (string)YnoWQQnzxn3Bwa9US6u(47264), Resources2.Strings.FqYXV7RdmY(47276),
                (string)YnoWQQnzxn3Bwa9US6u(47288), (string)YnoWQQnzxn3Bwa9US6u(47300), (string)YnoWQQnzxn3Bwa9US6u(47264), (string)YnoWQQnzxn3Bwa9US6u(47276),
                (string)YnoWQQnzxn3Bwa9US6u(47264), (string)YnoWQQnzxn3Bwa9US6u(47276), Resources2.Strings.FqYXV7RdmY(47310), (string)YnoWQQnzxn3Bwa9US6u(47322),
                (string)YnoWQQnzxn3Bwa9US6u(47330), Resources2.Strings.FqYXV7RdmY(47340), (string)YnoWQQnzxn3Bwa9US6u(47348), (string)YnoWQQnzxn3Bwa9US6u(47340),
                Resources2.Strings.FqYXV7RdmY(47356), Resources2.Strings.FqYXV7RdmY(47366), (string)YnoWQQnzxn3Bwa9US6u(47356), (string)YnoWQQnzxn3Bwa9US6u(47366),
                Resources2.Strings.FqYXV7RdmY(47376), (string)YnoWQQnzxn3Bwa9US6u(47386), (string)YnoWQQnzxn3Bwa9US6u(47356), (string)YnoWQQnzxn3Bwa9US6u(47366),
                Resources2.Strings.FqYXV7RdmY(47356), Resources2.Strings.FqYXV7RdmY(47366), (string)YnoWQQnzxn3Bwa9US6u(47394), (string)YnoWQQnzxn3Bwa9US6u(47322)
            };
            for(int i = 0; i < listCoor.Length; ++i) {
                LineCurve lc = new LineCurve();
                string item;
                Cym8bjeJ4MwgWeVluUt(lc, item = listCoor[i]);
                ndWWNPTwvnX845chJLK(lc, item);
                string propName = Resources2.Strings.FqYXV7RdmY(46290);
                // Curves are numbered from 1, so the last entry gets 32.
                int num = i + 1;
                HDwoPxe6WVWOKBDc0BA(lc, ECkLgMT270rdovCydKx(propName, num.ToString()));
                xXomZxeTIdbHRLmww1X(lc, 0);
                ((List<Curve>)HF6bvJTcUqdX7nts3DB(pl)).Add(lc);
            }
        }

        private static void ClearRecordPoints() {
            string[] devices = (string[])sp9U7He9fPvfqN8UfQ1(Registration.Planshet);
            // A device with no constants file at the built path is skipped.
            for(int i = 0; i < devices.Length; ++i) {
                string path = string.Concat(RegPaths.ConstPath, devices[i], Resources2.Strings.FqYXV7RdmY(8570));
                if(mk6fm1TURtMMVGCOdAT(path)) {
                    ConstantsCollection cc = (ConstantsCollection)EyL4EoehP2VeQlZX1DG(path);
                    // Every curve of every device in the file has its record point cleared before
                    // the collection is passed on once.
                    foreach(DeviceConstants deviceConstants in cc.Collection)
                        foreach(CurveConstants curveConstants in deviceConstants.Collection)
                            ((AdditCurveInfo)RR58PGeOWHprhBlddXp(curveConstants)).RecordPoint = null;
                    umxo7je8lZSckyHnPs8(cc);
                }
            }
        }

        private static void WriteHeaderFile() {
            OpenFileDialog dialog = new OpenFileDialog();
            if(dialog.ShowDialog() != DialogResult.OK)
                return;
            HrzHeader header = new HrzHeader();
            // The read stream is closed by this using block before the same file is opened again
            // for writing.
            using(FileStream sendFile = new FileStream((string)XkxN1XeVjxbo2pODWfV(dialog), FileMode.Open)) {
                g2NPdXeAbb4aO0BJ75T(header, sendFile);
            }
            // The stop time is fixed and has unspecified kind, with no time zone conversion.
            header.RTC_time_stopped = new DateTime(2013, 2, 6, 16, 57, 47);
            EQ5sL1TeiIicAqxrgXA(header);
            // FileMode.Open writes from the start without truncating. If the new header is
            // shorter, the old bytes after it stay in the file.
            using(FileStream destFile = new FileStream((string)XkxN1XeVjxbo2pODWfV(dialog), FileMode.Open)) {
                BinaryWriter writer = new BinaryWriter(destFile);
                header.Write(writer);
            }
        }
    }
}
