/*
 * Holds static test routines that work on a registration planshet and on binary files the user
 * picks in a file dialog. Two routines load a whole chosen file into memory and walk it record by
 * record with a BinaryReader. One of them copies the two data blocks of each record into two GDT
 * writers. Other routines add line curves to the planshet, set up sixty numbered curves with
 * constants, and clear record points in per-device constants files. The last one reads a chosen
 * file's header, changes its stop time and writes the header back into the same file.
 */
namespace Registration3 {
    using Brideno;
    using Brideno.Registration;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    public abstract partial class TestActions {
        /// <summary>
        /// Each record is a float key followed by two blocks of 512 unsigned 16-bit values, so one
        /// record spans 4 + 512*2*2 = 2052 bytes. The loop runs until the stream position reaches
        /// the stream length.
        /// </summary>
        private static void ImportGdtData() {
            OpenFileDialog dialog = new OpenFileDialog();
            if(dialog.ShowDialog() != DialogResult.OK)
                return;
            MemoryStream mst = new MemoryStream((byte[])ReadAllBytes(GetDialogFileName(dialog)));
            BinaryReader rdr = new BinaryReader(mst);
            GDTWriter firstWriter = new GDTWriter((string)LookupString(46750), (string)LookupString(46780));
            GDTWriter secondWriter = new GDTWriter((string)LookupString(46794), (string)LookupString(46824));
            int blockSize = 512;
            // Both writers are started before the loop and stopped after it, so every block is
            // written while its recording is open.
            StartGdtRecord(firstWriter);
            StartGdtRecord(secondWriter);
            List<float> keys = new List<float>();
            List<int> firstValues = new List<int>();
            while(GetStreamPosition(mst) < GetStreamLength(mst)) {
                try {
                    // A read past the end throws, so a truncated last record lands in the catch,
                    // which shows a message and leaves the loop. Blocks written for earlier
                    // records stay written.
                    float key = ReadFloat(rdr);
                    ushort[] firstBlock = new ushort[blockSize];
                    ushort[] secondBlock = new ushort[blockSize];
                    for(int i = 0; i < blockSize; ++i)
                        firstBlock[i] = rdr.ReadUInt16();
                    for(int i = 0; i < blockSize; ++i)
                        secondBlock[i] = ReadUShort(rdr);
                    WriteGdtData(firstWriter, firstBlock);
                    WriteGdtData(secondWriter, secondBlock);
                    // The first unsigned value is reinterpreted as signed, so for example 0xFFFF
                    // becomes -1.
                    short firstValue = (short)firstBlock[0];
                    firstValues.Add(firstValue);
                    // A repeated key only raises a message. The record has already been written
                    // and the key is added again, so the list can hold duplicates.
                    if(keys.Contains(key))
                        ShowMessage(LookupString(13334));
                    keys.Add(key);
                }
                catch {
                    MessageBox.Show((string)LookupString(13334));
                    break;
                }
            }
            // Recording is stopped on both writers before their parameter data is written.
            StopGdtRecord(firstWriter);
            StopGdtRecord(secondWriter);
            WriteGdtParamData(firstWriter);
            secondWriter.WriteParamData();
        }

        public static void PopulateCurveConstants() {
            Brideno.Registration.Planshet pl = (Brideno.Registration.Planshet)GetPlanshet();
            // Curves are found by a description made of a prefix and the number 1 to 60. Numbers
            // with no matching curve are skipped.
            for(int i = 1; i <= 60; ++i) {
                string curveName = (string)ConcatStrings(LookupString(46838), i.ToString());
                LineCurve lc = pl.LineCurves.FirstOrDefault(a => a.Description == curveName);
                if(lc == null)
                    continue;

                // Integer division puts every ten curves in one group: curves 1 to 10 get 1,
                // curves 11 to 20 get 2, and curve 60 gets 6.
                int curveCounter = (i - 1) / 10 + 1;
                xXomZxeTIdbHRLmww1X(lc, curveCounter);
                lc.ConstantSourse = (string)LookupString(46846);
                UjQ03Nee2dG4AHlwIss(lc, LookupString(46868));
                string label = string.Concat((string)LookupString(46876), i.ToString());
                lc.AdditionalExpressions = new string[] { (string)LookupString(46882), Resources2.Strings.FqYXV7RdmY(46962) };
                HDwoPxe6WVWOKBDc0BA(lc, u0kUwETVjmH29b3ZpiA(LookupString(47042), label, LookupString(47048)));
                ((CurveConstants)GetCurveConstants(lc)).Collection.Clear();
                ((CurveConstants)GetCurveConstants(lc)).Collection.Add(new Constant(Resources2.Strings.FqYXV7RdmY(47140), 100d));
                ((CurveConstants)GetCurveConstants(lc)).Collection.Add(new Constant((string)LookupString(47156), 280d));
                ((CurveConstants)GetCurveConstants(lc)).Collection.Add(new Constant((string)LookupString(47174), 110d));
                lc.Constants.Collection.Add(new Constant((string)LookupString(47190), 290d));
                lc.Constants.Collection.Add(new Constant((string)LookupString(47208), 100d));
                ((CurveConstants)GetCurveConstants(lc)).Collection.Add(new Constant((string)LookupString(47220), 280d));
                NdKpwDeyVQtQjQeYCa7(lc, gkCFXqe4v3H69Yy9VtH(lc));
            }
            QddcgGel7QU46NNBGCi(pl);
        }

        /// <summary>
        /// Skips a 1024-byte header, then reads records of four floats and 129 unsigned shorts
        /// each, which is 16 + 258 = 274 bytes per record.
        /// </summary>
        private static void ReadUShortTable() {
            OpenFileDialog dialog = new OpenFileDialog();
            if(dialog.ShowDialog() == DialogResult.OK) {
                MemoryStream mst = new MemoryStream((byte[])ReadAllBytes(GetDialogFileName(dialog)));
                BinaryReader rdr = new BinaryReader(mst);
                rdr.ReadBytes(1024);
                // If the bytes after the header are not a multiple of 274, the last read runs past
                // the end and throws, and nothing here catches it.
                while(GetStreamPosition(GetBaseStream(rdr)) < GetStreamLength(GetBaseStream(rdr))) {
                    ReadFloat(rdr);
                    ReadFloat(rdr);
                    ReadFloat(rdr);
                    ReadFloat(rdr);
                    ushort[] array = new ushort[129];
                    for(int i = 0; i < array.Length; ++i)
                        array[i] = ReadUShort(rdr);
                }
            }
        }

        private static void CreateLineCurves() {
            Brideno.Registration.Planshet pl = Registration.Planshet;
            // The array holds 32 entries, and some strings repeat. Each entry yields its own
            // curve, so repeated entries give separate curves.
            string[] listCoor = new string[] {
                (string)LookupString(47232), (string)LookupString(47244), Resources2.Strings.FqYXV7RdmY(47254), (string)LookupString(47244),
                (string)LookupString(47264), (string)LookupString(47276), (string)LookupString(47264), Resources2.Strings.FqYXV7RdmY(47276),
                (string)LookupString(47288), (string)LookupString(47300), (string)LookupString(47264), (string)LookupString(47276),
                (string)LookupString(47264), (string)LookupString(47276), Resources2.Strings.FqYXV7RdmY(47310), (string)LookupString(47322),
                (string)LookupString(47330), Resources2.Strings.FqYXV7RdmY(47340), (string)LookupString(47348), (string)LookupString(47340),
                Resources2.Strings.FqYXV7RdmY(47356), Resources2.Strings.FqYXV7RdmY(47366), (string)LookupString(47356), (string)LookupString(47366),
                Resources2.Strings.FqYXV7RdmY(47376), (string)LookupString(47386), (string)LookupString(47356), (string)LookupString(47366),
                Resources2.Strings.FqYXV7RdmY(47356), Resources2.Strings.FqYXV7RdmY(47366), (string)LookupString(47394), (string)LookupString(47322)
            };
            for(int i = 0; i < listCoor.Length; ++i) {
                LineCurve lc = new LineCurve();
                string item;
                Cym8bjeJ4MwgWeVluUt(lc, item = listCoor[i]);
                ndWWNPTwvnX845chJLK(lc, item);
                string propName = Resources2.Strings.FqYXV7RdmY(46290);
                // Numbering is one-based: index 0 gets the suffix 1 and the last entry gets 32.
                int num = i + 1;
                HDwoPxe6WVWOKBDc0BA(lc, ConcatStrings(propName, num.ToString()));
                xXomZxeTIdbHRLmww1X(lc, 0);
                ((List<Curve>)GetPlanshetCurves(pl)).Add(lc);
            }
        }

        /// <summary>
        /// Each name returned for the planshet gives a path made of the constants directory, the
        /// name and a fixed suffix. Only files that exist are loaded.
        /// </summary>
        private static void ClearRecordPoints() {
            string[] devices = (string[])sp9U7He9fPvfqN8UfQ1(Registration.Planshet);
            for(int i = 0; i < devices.Length; ++i) {
                string path = string.Concat(RegPaths.ConstPath, devices[i], Resources2.Strings.FqYXV7RdmY(8570));
                if(FileExists(path)) {
                    ConstantsCollection cc = (ConstantsCollection)LoadConstantsCollection(path);
                    // Every curve of every device in the loaded collection gets its RecordPoint
                    // set to null before the collection is passed on.
                    foreach(DeviceConstants deviceConstants in cc.Collection)
                        foreach(CurveConstants curveConstants in deviceConstants.Collection)
                            ((AdditCurveInfo)GetAdditCurveInfo(curveConstants)).RecordPoint = null;
                    umxo7je8lZSckyHnPs8(cc);
                }
            }
        }

        private static void WriteHeaderFile() {
            OpenFileDialog dialog = new OpenFileDialog();
            if(dialog.ShowDialog() != DialogResult.OK)
                return;
            // The header is read and its stream is closed before a second stream opens the same
            // file. FileMode.Open starts writing at offset 0, so only the bytes the header writes
            // are overwritten and the rest of the file is kept.
            HrzHeader header = new HrzHeader();
            using(FileStream sendFile = new FileStream((string)GetDialogFileName(dialog), FileMode.Open)) {
                ReadHeader(header, sendFile);
            }
            // The stop time is replaced by a fixed value, whatever the file held.
            header.RTC_time_stopped = new DateTime(2013, 2, 6, 16, 57, 47);
            EQ5sL1TeiIicAqxrgXA(header);
            using(FileStream destFile = new FileStream((string)GetDialogFileName(dialog), FileMode.Open)) {
                BinaryWriter writer = new BinaryWriter(destFile);
                header.Write(writer);
            }
        }
    }
}
