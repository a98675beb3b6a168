/*
 * Exports one depth interval of a recorded session to a LIS file. Each public writer walks the
 * interval from its lower bound upward one step at a time and turns each session record into a
 * binary frame with GetLisFrame. The frames go into a temporary file, and the LIS header is
 * configured after the walk because it needs the depth of the first written frame. The header gets
 * one datum spec per exported curve, and both the frames and the specs take their curve list from
 * GetLisCurves, so field order matches. The Block34 tables are either copied from a template and
 * patched through SetBlock64Value, or built in code, and the session write draws on the AVAK_CLB
 * calibration array.
 */
using Brideno.Registration;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using static Brideno.LIS;

namespace Brideno.Plugins
{
    using Spectr = Brideno.Registration.Spectr;
    /// <summary>
    /// Holds only the calibration array as state, so one instance can run several exports one after
    /// another as long as AVAK_CLB is filled before WriteLIS needs it.
    /// </summary>
    public class KaskadLISWriter
    {
        /// <summary>
        /// Калибровок АВАК, считанные из базы геофизика
        /// </summary>
        public float[] AVAK_CLB = new float[6];

        /// <summary>
        /// X pair is taken straight from the array: the first value from index 0 and the second
        /// from index 3.
        /// </summary>
        float AX_C1
        {
            get
            {
                return AVAK_CLB[0];
            }

        }

        float AX_C2
        {
            get
            {
                return AVAK_CLB[3];
            }

        }

        /// <summary>
        /// Y pair is likewise read directly, from indices 1 and 4.
        /// </summary>
        float AY_C1
        {
            get
            {
                return AVAK_CLB[1];
            }

        }

        float AY_C2
        {
            get
            {
                return AVAK_CLB[4];
            }

        }

        /// <summary>
        /// Solves AVAK_CLB[2]·x + AVAK_CLB[5] = 1 for x. For example, with [2] = 2 and [5] = 0.5
        /// this gives (1 − 0.5) / 2 = 0.25.
        /// </summary>
        float AZ_C1
        {
            get
            {
                return (1 - AVAK_CLB[5]) / AVAK_CLB[2];
            }

        }

        /// <summary>
        /// Same equation solved for −1. With [2] = 2 and [5] = 0.5 it gives (−1 − 0.5) / 2 = −0.75;
        /// if [2] is zero, float division yields an infinity rather than throwing.
        /// </summary>
        float AZ_C2
        {
            get
            {
                return (-1 - AVAK_CLB[5]) / AVAK_CLB[2];
            }

        }

        /// <summary>
        /// Right-pads with spaces to a fixed width for fixed-width LIS fields; "M" with size 4
        /// becomes "M   ". A string already at or over the size comes back unchanged and is not
        /// truncated.
        /// </summary>
        private string GetLisStr(string s, int size)
        {
            while (s.Length < size)
                s += " ";
            return s;
        }

        /// <summary>
        /// Keeps the planshet's curve order. A LineCurve is exported only when its SaveCurveToLas
        /// flag is set, and every other curve type is always included. Frame layout and header
        /// specs both call this, so a change here changes both together.
        /// </summary>
        private Curve[] GetLisCurves(Planshet plt)
        {
            List<Curve> crvs = new List<Curve>();
            foreach (Curve crv in plt.Curves)
            {
                bool write = true;
                if (crv is LineCurve)
                    write = (crv as LineCurve).SaveCurveToLas;
                if (write)
                    crvs.Add(crv);
            }
            return crvs.ToArray();

        }

        /// <summary>
        /// The template file supplies the Block34 header tables. Only the NUMB entry named by mnem
        /// gets the tool number; without mnem none does.
        /// </summary>
        public void WriteLIS_PNGE(string fileName, string template, RecSession s, IntervalInfo info, string mnem = "")
        {
            // Frames are buffered on disk first because StartDepth is known only after the walk.
            // LISWriter later writes the header and then copies this stream.
            string tempFile = Path.GetTempFileName();
            // The returned flag records whether a dialog was actually opened, so finally closes it
            // only in that case.
            bool showDialog = Progress.Show("Создание LIS", false, false);
            try
            {
                using (FileStream stream = new FileStream(tempFile, FileMode.Create))
                {
                    OneStepRecord past = null;
                    long startDepth = 0;
                    int points = 0;

                    int step = info.Step;

                    // Walks from the rounded lower bound toward the surface. The upper bound
                    // itself is excluded: with Down 10000, Up 9000 and step 10 the depths are
                    // 10000, 9990 … 9010, which is 100 frames.
                    for (long dp = s.RoundToStep(info.Diapason.Down); dp > s.RoundToStep(info.Diapason.Up); dp -= step)
                    {
                        OneStepRecord rec = s.GetData(dp);
                        // A depth with no data repeats the last record that had data, so inner
                        // gaps keep the frame count regular. Gaps before the first data are
                        // skipped, and StartDepth is the first depth actually written.
                        if (rec == null)
                            rec = past;

                        if (rec != null)
                        {
                            if (points == 0)
                                startDepth = dp;
                            past = rec;
                            // The depth is narrowed from long to int here and again for
                            // StartDepth.
                            byte[] record = GetLisFrame(rec, (int)dp, info.Planshet);
                            stream.Write(record, 0, record.Length);
                            points++;
                        }
                    }
                    Progress.SetValue(50);
                    // Rewinds the buffered frames so the LIS writer reads them from the beginning.
                    stream.Position = 0;

                    LISReader rdr = new LISReader(template);
                    // Scanning loads the template's Block34 tables, which are reused below instead
                    // of being built in code.
                    rdr.Scan();

                    Curve[] crvs = GetLisCurves(info.Planshet);

                    LISWriter wrt = new LISWriter(fileName);
                    wrt.Block128Data.MaxPhisRecLen = "32000";
                    // One spec per exported curve, in the same order GetLisFrame writes values, so
                    // each frame lines up with its header.
                    wrt.Block64Data.Datum01 = new LIS.Block64Datum01[crvs.Length];
                    for (int i = 0; i < wrt.Block64Data.Datum01.Length; i++)
                    {
                        Curve crv = crvs[i];
                        wrt.Block64Data.Datum01[i] = new LIS.Block64Datum01();
                        LIS.Block64Datum01 d1 = wrt.Block64Data.Datum01[i];
                        d1.Mnemonic = Translit.Translate(crv.Mnemonic);
                        d1.WorkID = " ";
                        d1.WorkNumber = " ";
                        d1.Units = Translit.Translate(crv.Unit);
                        d1.APICrvClass = 1;
                        d1.DataCount = 1;
                        if (crv is LineCurve)
                        {
                            // The frame stores a scalar curve as the 4-byte UInt32 produced by
                            // IEEEfloat2LIS, so the size here is 4.
                            d1.Data_Size = 4;
                            d1.ViewCode = DataViewCode.Float64Bit;
                        }
                        else if (crv is Acoustic)
                        {
                            Acoustic curve = crv as Acoustic;
                            d1.ViewCode = DataViewCode.Int16Bit;
                            // Waveforms are stored as 2-byte samples; a WaveSize of 512 gives 1024
                            // bytes. The ushort cast wraps sizes above 65535.
                            d1.Data_Size = (ushort)(curve.WaveSize * 2);
                        }
                        else if (crv is Spectr)
                        {
                            Spectr curve = crv as Spectr;
                            d1.ViewCode = DataViewCode.Int16Bit;
                            // Spectra follow the same 2-bytes-per-point rule as waveforms.
                            d1.Data_Size = (ushort)(curve.SpectrLength * 2);
                        }
                    }
                    wrt.Block64Data.Units = 255;
                    wrt.Block64Data.CadreStep = step;
                    wrt.Block64Data.CadreStepUnits = "CM  ";
                    // The frame size comes from the sum of the datum sizes just set. The spec loop
                    // must therefore finish before this line runs.
                    wrt.Block64Data.DataFrameSize = (ushort)wrt.Block64Data.DataSize;
                    wrt.Block64Data.DepthViewCode = DataViewCode.Int32Bit;
                    wrt.Block64Data.UpDown = 1;
                    // The default physical record limit of 32000 is raised to the frame size when
                    // a frame is larger. A 40000-byte frame sets it to "40000".
                    if (Convert.ToInt32(wrt.Block128Data.MaxPhisRecLen) < wrt.Block64Data.DataSize)
                        wrt.Block128Data.MaxPhisRecLen = wrt.Block64Data.DataSize.ToString();
                    // Stays 0 when the walk found no data at all.
                    wrt.StartDepth = (int)startDepth;
                    string toolNumber = info.Planshet.PriborNumber.Default;
                    wrt.Block34Data = new List<LIS.Block34Datum>();
                    // Every template table is copied in its original order. Only NUMB is altered,
                    // and a table whose rows don't match is still added as it was read.
                    foreach (LIS.Block34Datum d in rdr.Block34Data)
                    {
                        if (d.Name == "NUMB")
                        {
                            SetBlock64Value(d, mnem, "NUM", toolNumber);
                        }
                        wrt.Block34Data.Add(d);
                    }
                    wrt.WriteLIS(stream, stream.Length);
                    Progress.SetValue(100);
                }
            }
            finally
            {
                // The temporary file is removed even on failure. Exceptions are not caught here,
                // so they reach the caller after cleanup.
                if (showDialog)
                    Progress.Close();
                File.Delete(tempFile);
            }
        }

        /// <summary>
        /// Follows the same frame and header steps as WriteLIS_PNGE. In addition it patches the
        /// template's CONS, TWF1 and TWFC tables with the given wave times, gain and header value,
        /// then patches NUMB through mnem.
        /// </summary>
        public void WriteLIS_ACT(string fileName, string template, RecSession s, IntervalInfo info, int timeWF, int timeWFC, int gain, int header, string mnem)
        {
            string tempFile = Path.GetTempFileName();
            bool showDialog = Progress.Show("Создание LIS", false, false);
            try
            {
                using (FileStream stream = new FileStream(tempFile, FileMode.Create))
                {
                    OneStepRecord past = null;
                    long startDepth = 0;
                    int points = 0;

                    int step = info.Step;

                    // Same bottom-up walk as above: the upper bound is excluded, and gaps are
                    // filled with the previous record.
                    for (long dp = s.RoundToStep(info.Diapason.Down); dp > s.RoundToStep(info.Diapason.Up); dp -= step)
                    {
                        OneStepRecord rec = s.GetData(dp);
                        if (rec == null)
                            rec = past;

                        if (rec != null)
                        {
                            if (points == 0)
                                startDepth = dp;
                            past = rec;
                            byte[] record = GetLisFrame(rec, (int)dp, info.Planshet);
                            stream.Write(record, 0, record.Length);
                            points++;
                        }
                    }
                    Progress.SetValue(50);
                    stream.Position = 0;

                    LISReader rdr = new LISReader(template);
                    rdr.Scan();

                    Curve[] crvs = GetLisCurves(info.Planshet);

                    LISWriter wrt = new LISWriter(fileName);
                    wrt.Block128Data.MaxPhisRecLen = "32000";
                    wrt.Block64Data.Datum01 = new LIS.Block64Datum01[crvs.Length];
                    for (int i = 0; i < wrt.Block64Data.Datum01.Length; i++)
                    {
                        Curve crv = crvs[i];
                        wrt.Block64Data.Datum01[i] = new LIS.Block64Datum01();
                        LIS.Block64Datum01 d1 = wrt.Block64Data.Datum01[i];
                        d1.Mnemonic = Translit.Translate(crv.Mnemonic);
                        d1.WorkID = " ";
                        d1.WorkNumber = " ";
                        d1.Units = Translit.Translate(crv.Unit);
                        d1.APICrvClass = 1;
                        d1.DataCount = 1;
                        if (crv is LineCurve)
                        {
                            d1.Data_Size = 4;
                            d1.ViewCode = DataViewCode.Float64Bit;
                        }
                        else if (crv is Acoustic)
                        {
                            Acoustic curve = crv as Acoustic;
                            d1.ViewCode = DataViewCode.Int16Bit;
                            d1.Data_Size = (ushort)(curve.WaveSize * 2);
                        }
                        else if (crv is Spectr)
                        {
                            Spectr curve = crv as Spectr;
                            d1.ViewCode = DataViewCode.Int16Bit;
                            d1.Data_Size = (ushort)(curve.SpectrLength * 2);
                        }
                    }
                    wrt.Block64Data.Units = 255;
                    wrt.Block64Data.CadreStep = step;
                    wrt.Block64Data.CadreStepUnits = "CM  ";
                    wrt.Block64Data.DataFrameSize = (ushort)wrt.Block64Data.DataSize;
                    wrt.Block64Data.DepthViewCode = DataViewCode.Int32Bit;
                    wrt.Block64Data.UpDown = 1;
                    // Raises the record limit to the frame size when a single frame exceeds 32000
                    // bytes.
                    if (Convert.ToInt32(wrt.Block128Data.MaxPhisRecLen) < wrt.Block64Data.DataSize)
                        wrt.Block128Data.MaxPhisRecLen = wrt.Block64Data.DataSize.ToString();
                    wrt.StartDepth = (int)startDepth;
                    string toolNumber = info.Planshet.PriborNumber.Default;
                    wrt.Block34Data = new List<LIS.Block34Datum>();
                    // A table is matched by name only, and each matching table gets all of its
                    // patches before it is added.
                    foreach (LIS.Block34Datum d in rdr.Block34Data)
                    {
                        if (d.Name == "CONS")
                        {
                            // Builds 31 four-character row names. Values below 10 get an F, giving
                            // "WFZ1" … "WFZ9", and the rest drop it, giving "WZ10" … "WZ31". Every
                            // one of them gets timeWF as a float.
                            for (int w = 1; w < 32; w++)
                            {
                                string WF = w < 10 ? "F" : "";
                                SetBlock64Value(d, string.Format("W{0}Z{1}", WF, w), "VALU", (float)timeWF);
                            }
                            SetBlock64Value(d, "WFZC", "VALU", (float)timeWFC);
                        }
                        if (d.Name == "NUMB")
                        {
                            SetBlock64Value(d, mnem, "NUM", toolNumber);
                        }
                        if (d.Name == "TWF1")
                        {
                            // The two tables differ only in which time goes into 21DL, and both
                            // get the same gain and header value. The ushort casts wrap negative
                            // or oversized inputs.
                            SetBlock64Value(d, "21DL", "VALU", (ushort)timeWF);
                            SetBlock64Value(d, "GAIN", "VALU", (ushort)gain);
                            SetBlock64Value(d, "ACOM", "VALU", (ushort)header);
                        }
                        if (d.Name == "TWFC")
                        {
                            SetBlock64Value(d, "21DL", "VALU", (ushort)timeWFC);
                            SetBlock64Value(d, "GAIN", "VALU", (ushort)gain);
                            SetBlock64Value(d, "ACOM", "VALU", (ushort)header);
                        }
                        wrt.Block34Data.Add(d);
                    }
                    wrt.WriteLIS(stream, stream.Length);
                    Progress.SetValue(100);
                }
            }
            finally
            {
                if (showDialog)
                    Progress.Close();
                File.Delete(tempFile);
            }
        }

        /// <summary>
        /// Components is a flat row-major list with ColumnHeaders.Count entries per row, and column
        /// 0 holds the row mnemonic. With 5 columns, the third row starts at index 10. The
        /// component inside that row is found by its own mnemonic, not by position.
        /// </summary>
        private void SetBlock64Value(LIS.Block34Datum d, string mnem, string compName, object val)
        {
            int compIn34Block = d.ColumnHeaders.Count;
            for (int i = 0; i < d.Components.Count; i += compIn34Block)
            {
                // Matching is trimmed and case-insensitive, and every matching row is updated. An
                // unknown mnem changes nothing and raises no error.
                if (d.Components[i].Value.ToString().Trim().ToUpper() == mnem.Trim().ToUpper())
                {
                    for (int j = 1; j < compIn34Block; j++)
                    {
                        LIS.Block34Component cmp = d.Components[i + j];
                        if (cmp.Mnemonic.Trim().ToUpper() == compName.Trim().ToUpper())
                        {
                            cmp.Value = val;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Builds every Block34 table in code instead of reading a template. It takes the AVAK
        /// calibration from AVAK_CLB and the channel gains from cfg, and it logs failures instead
        /// of throwing them.
        /// </summary>
        public void WriteLIS(string fileName, RecSession s, IntervalInfo info, PriborConfig cfg)
        {
            string tempFile = Path.GetTempFileName();
            bool showDialog = Progress.Show("Создание LIS", false, false);
            try
            {
                using (FileStream stream = new FileStream(tempFile, FileMode.Create))
                {
                    OneStepRecord past = null;
                    long startDepth = 0;
                    int points = 0;

                    int step = info.Step;

                    // Same bottom-up walk as the template writers, so StartDepth and frame order
                    // follow the same rules.
                    for (long dp = s.RoundToStep(info.Diapason.Down); dp > s.RoundToStep(info.Diapason.Up); dp -= step)
                    {
                        OneStepRecord rec = s.GetData(dp);
                        if (rec == null)
                            rec = past;

                        if (rec != null)
                        {
                            if (points == 0)
                                startDepth = dp;
                            past = rec;
                            byte[] record = GetLisFrame(rec, (int)dp, info.Planshet);
                            stream.Write(record, 0, record.Length);
                            points++;
                        }
                    }
                    Progress.SetValue(50);
                    stream.Position = 0;
                    Curve[] crvs = GetLisCurves(info.Planshet);

                    LISWriter wlis = new LISWriter(fileName);
                    wlis.Block128Data.MaxPhisRecLen = "32000";
                    wlis.Block64Data.Datum01 = new LIS.Block64Datum01[crvs.Length];
                    for (int i = 0; i < wlis.Block64Data.Datum01.Length; i++)
                    {
                        Curve crv = crvs[i];
                        wlis.Block64Data.Datum01[i] = new LIS.Block64Datum01();
                        LIS.Block64Datum01 d1 = wlis.Block64Data.Datum01[i];
                        d1.Mnemonic = Translit.Translate(crv.Mnemonic);
                        d1.WorkID = " ";
                        d1.WorkNumber = " ";
                        d1.Units = Translit.Translate(crv.Unit);
                        d1.APICrvClass = 1;
                        d1.DataCount = 1;
                        if (crv is LineCurve)
                        {
                            d1.Data_Size = 4;
                            d1.ViewCode = DataViewCode.Float64Bit;
                        }
                        else if (crv is Acoustic)
                        {
                            Acoustic curve = crv as Acoustic;
                            d1.ViewCode = DataViewCode.Int16Bit;
                            d1.Data_Size = (ushort)(curve.WaveSize * 2);
                        }
                        else if (crv is Spectr)
                        {
                            Spectr curve = crv as Spectr;
                            d1.ViewCode = DataViewCode.Int16Bit;
                            d1.Data_Size = (ushort)(curve.SpectrLength * 2);
                        }
                    }
                    wlis.Block64Data.Units = 255;
                    wlis.Block64Data.CadreStep = step;
                    wlis.Block64Data.CadreStepUnits = "CM  ";
                    wlis.Block64Data.DataFrameSize = (ushort)wlis.Block64Data.DataSize;
                    wlis.Block64Data.DepthViewCode = DataViewCode.Int32Bit;
                    wlis.Block64Data.UpDown = 1;
                    if (Convert.ToInt32(wlis.Block128Data.MaxPhisRecLen) < wlis.Block64Data.DataSize)
                        wlis.Block128Data.MaxPhisRecLen = wlis.Block64Data.DataSize.ToString();
                    wlis.StartDepth = (int)startDepth;

                    #region LIS Extensions

                    // Starts with fixed NONE and DATE rows, then adds rows from the well's
                    // properties, the interval bounds, direction, speed and per-channel wave
                    // times.
                    LIS.Block34Table t8e = new LIS.Block34Table("CONS");
                    t8e.Make5Columns("MNEM", "STAT", "PUNI", "TUNI", "VALU");
                    t8e.Add5ColumnRow("NONE", "ALLO", "    ", "    ", "NONE");
                    // The date comes from the current culture's short date format at export time.
                    t8e.Add5ColumnRow("DATE", "ALLO", "    ", "    ", DateTime.Now.ToShortDateString());

                    // Reads the well's properties through TypeDescriptor. Only browsable, non-null
                    // properties marked with AvakLisAttr can become rows.
                    foreach (System.ComponentModel.PropertyDescriptor descriptor in System.ComponentModel.TypeDescriptor.GetProperties(info.Well))
                    {
                        object val = descriptor.GetValue(info.Well);
                        AvakLisAttr att = descriptor.Attributes.Cast<System.Attribute>().FirstOrDefault(a => a is AvakLisAttr) as AvakLisAttr;
                        object limit = null;
                        string units = GetLisStr("", 4);

                        if ((descriptor.IsBrowsable) && (val != null) && (att != null))
                        {
                            units = GetLisStr(att.Unit, 4);
                            // A string is padded to the width the attribute gives, and a float is
                            // used as is. Any other type leaves limit null, so no row is added.
                            if (val is string)
                                limit = GetLisStr(val.ToString(), att.Size);
                            if (val is float)
                                limit = val;
                        }
                        if (limit != null)
                            t8e.Add5ColumnRow(GetLisStr(descriptor.Name, 4), "ALLO", units, units, limit);
                    }
                    t8e.Add5ColumnRow("BLI ", "ALLO", "M   ", "M   ", (float)(float)info.Diapason.DownM);
                    t8e.Add5ColumnRow("TLI ", "ALLO", "M   ", "M   ", (float)(float)info.Diapason.UpM);
                    // This writes 1 for the Down (into the well) direction and 0 for anything else.
                    t8e.Add5ColumnRow("DIRL", "ALLO", "    ", "    ", (ushort)((info.Direction == RecDirection.Down) ? 1 : 0));
                    // The absolute value drops the sign of the average speed, so logging up and
                    // logging down give the same positive value.
                    t8e.Add5ColumnRow("SPEE", "ALLO", "M/HR", "M/HR", (float)Math.Abs(info.AvgSpeed));
                    // Row names take the last character of the channel mnemonic: a channel "WF1"
                    // yields WFZ1 and WFS1. Two channels ending in the same character produce
                    // duplicate row names, and an empty mnemonic throws.
                    foreach (Acoustic ak in info.Planshet.Acoustics)
                    {
                        string mnemonicSuffix = ak.Mnemonic[ak.Mnemonic.Length - 1].ToString();
                        t8e.Add5ColumnRow("WFZ" + mnemonicSuffix.ToString(), "ALLO", "US  ", "US  ", (float)ak.WaveStartMks);
                        t8e.Add5ColumnRow("WFS" + mnemonicSuffix.ToString(), "ALLO", "US  ", "US  ", (float)ak.Delta);
                    }
                    wlis.Block34Tables.Add(t8e);

                    LIS.Block34Table numb = new LIS.Block34Table("NUMB");
                    numb.MakeColumns(new string[] { "MNEM", "TYPS", "TYPC", "NUM" });
                    // The number is looked up under "АВАК-11" once and used in both AVKE rows.
                    string geophisicNumber = info.Planshet.PriborNumber.GetNumber("АВАК-11");
                    numb.AddRow(new object[] { "AVKE", "NSTL", "", geophisicNumber });
                    numb.AddRow(new object[] { "POWR", "NSTL", "", "1" });
                    numb.AddRow(new object[] { "PKKE", "NSTL", "", "1" });
                    numb.AddRow(new object[] { "AVKE", "NSTE", "", geophisicNumber });
                    wlis.Block34Tables.Add(numb);

                    LIS.Block34Table tool = new LIS.Block34Table("TOOL");
                    tool.MakeColumns(new string[] { "MNEM", "CHAN", "STAT", "TPOL", "DPOL", "MPOL", "REGM", "CPOL", "ARMI" });

                    // Fixed rows, one per tool mnemonic named in the NUMB table.
                    tool.AddRow(new object[] { "AVKE", "AVAK", "ALLO", "TIME", (ushort)2500, (ushort)1, (ushort)1, "", "DISA" });
                    tool.AddRow(new object[] { "POWR", "PWCH", "ALLO", "TIME", (ushort)500, (ushort)1, (ushort)1, "", "DISA" });
                    tool.AddRow(new object[] { "PKKE", "PKCH", "ALLO", "TIME", (ushort)500, (ushort)1, (ushort)1, "", "DISA" });
                    wlis.Block34Tables.Add(tool);

                    LIS.Block34Table spee = new LIS.Block34Table("SPEE");
                    spee.Make5Columns("MNEM", "STAT", "PUNI", "TUNI", "VALU");
                    spee.AddRow(new object[] { "SMAX", "ALLO", "M/HR", "M/HR", 350f });
                    // Uses the same absolute average speed as the SPEE row in CONS. STEP repeats
                    // the frame step in the units the header declares.
                    spee.AddRow(new object[] { "SNOM", "ALLO", "M/HR", "M/HR", Math.Abs((float)info.AvgSpeed) });
                    spee.AddRow(new object[] { "STEP", "ALLO", "CM", "CM", (float)step });

                    wlis.Block34Tables.Add(spee);

                    LIS.Block34Table calr = new LIS.Block34Table("CLBR");
                    calr.MakeColumns((new string[] { "MNEM", "STAT", "PUNI", "TUNI", "TOOL", "CHAN", "MPOI", "ZREF", "PREF", "ZMEA", "PMEA", "AZME", "APME", "MIN", "MAX", "ZERO", "PLUS", "GAIN", "OFFS" }));
                    // This single value fills every numeric column of the WF1 row.
                    float nl = -32768f;
                    calr.AddRow(new object[] { "WF1", "ALLO", "", "", "AVKE", "AVAK", 2f, nl, nl, nl, nl, nl, nl, nl, nl, nl, nl, nl, nl });
                    // Each axis pair is repeated in three column pairs: ZREF/PREF, ZMEA/PMEA and
                    // AZME/APME. The remaining columns are zero.
                    calr.AddRow(new object[] { "AX", "ALLO", "", "", "AVKE", "AVAK", 2f, AX_C1, AX_C2, AX_C1, AX_C2, AX_C1, AX_C2, 0f, 0f, 0f, 0f, 0f, 0f });
                    calr.AddRow(new object[] { "AY", "ALLO", "", "", "AVKE", "AVAK", 2f, AY_C1, AY_C2, AY_C1, AY_C2, AY_C1, AY_C2, 0f, 0f, 0f, 0f, 0f, 0f });
                    calr.AddRow(new object[] { "AZ", "ALLO", "", "", "AVKE", "AVAK", 2f, AZ_C1, AZ_C2, AZ_C1, AZ_C2, AZ_C1, AZ_C2, 0f, 0f, 0f, 0f, 0f, 0f });
                    wlis.Block34Tables.Add(calr);

                    int chanNum = 1;
                    // One table per acoustic channel, named "T" plus its mnemonic, so channel
                    // "WF1" gives "TWF1". Only the name, PTNM, PMNE and GAIN rows depend on the
                    // channel; the other rows are the same for every channel.
                    foreach (Acoustic ak in info.Planshet.Acoustics)
                    {
                        LIS.Block34Table ccpa = new LIS.Block34Table("T" + ak.Mnemonic);
                        ccpa.MakeColumns(new string[] { "MNEM", "STAT", "PUNI", "TUNI", "VALU" });
                        ccpa.AddRow(new object[] { "CHNM", "", "", "", ak.Name });
                        ccpa.AddRow(new object[] { "CHNN", "", "", "", (ushort)6 });
                        ccpa.AddRow(new object[] { "POLS", "", "", "", "ALLO" });
                        ccpa.AddRow(new object[] { "TCOM", "", "", "", (ushort)2304 });
                        ccpa.AddRow(new object[] { "ACOM", "", "", "", (ushort)0 });
                        ccpa.AddRow(new object[] { "SMOD", "", "", "", "50HZ" });
                        ccpa.AddRow(new object[] { "SLEV", "", "", "", (ushort)307 });
                        ccpa.AddRow(new object[] { "CHGN", "", "", "", (ushort)47 });
                        ccpa.AddRow(new object[] { "21GN", "", "", "", (ushort)1 });
                        ccpa.AddRow(new object[] { "21ST", "", "US", "US", (ushort)5 });
                        ccpa.AddRow(new object[] { "21DL", "", "US", "US", (ushort)0 });
                        ccpa.AddRow(new object[] { "PTNM", "", "", "", (ushort)ak.WaveLengthChannel });
                        ccpa.AddRow(new object[] { "LBWF", "", "US", "US", 345f });
                        ccpa.AddRow(new object[] { "DLWF", "", "ADCU", "ADCU", (ushort)2 });
                        ccpa.AddRow(new object[] { "EXSN", "", "", "", "MINU" });
                        ccpa.AddRow(new object[] { "DLWS", "", "ADCU", "ADCU", (ushort)664 });
                        ccpa.AddRow(new object[] { "TFRQ", "", "KHZ", "KHZ", 200f });
                        ccpa.AddRow(new object[] { "TFMN", "", "", "", 10f });
                        ccpa.AddRow(new object[] { "TFMX", "", "", "", 30f });
                        ccpa.AddRow(new object[] { "TFIN", "", "", "", "DISA" });
                        ccpa.AddRow(new object[] { "SHOT", "", "", "", "DISA" });
                        ccpa.AddRow(new object[] { "PMNE", "", "", "", ak.Mnemonic });
                        // Takes the gain from the last value of the matching configuration
                        // command, or 0 when none matches.
                        ccpa.AddRow(new object[] { "GAIN", "", "", "", (ushort)GetCurGain(ak.Name, cfg) });
                        wlis.Block34Tables.Add(ccpa);
                        chanNum++;
                    }

                    LIS.Block34Table plT35 = new LIS.Block34Table("PV35");
                    plT35.MakeColumns(new string[] { "MNEM", "NAME", "UNIT", "VALU" });
                    plT35.AddRow(new object[] { "CODE", "ИМЯ ПРОГРАММЫ ОБРАБОТКИ", "    ", "NONE    " });
                    plT35.AddRow(new object[] { "PROC", "ТИП ОБРАБОТКИ ДАННЫХ", "    ", "STAN" });
                    plT35.AddRow(new object[] { "TPOS", "ПОЛОЖЕНИЕ ПРИБОРА В СКВАЖИНЕ (CNTR,ECCE,STND)", "    ", "CNTR" });
                    plT35.AddRow(new object[] { "I3Z ", "СДВИГ НУЛЯ, ТОК БК-3", "ADCU", "0" });
                    plT35.AddRow(new object[] { "U3Z ", "СДВИГ НУЛЯ, НАПРЯЖЕНИЕ БК-3", "ADCU", "0" });
                    plT35.AddRow(new object[] { "I5Z ", "СДВИГ НУЛЯ, ТОК БК-5", "ADCU", "0" });
                    plT35.AddRow(new object[] { "U5Z ", "СДВИГ НУЛЯ, НАПРЯЖЕНИЕ БК-5", "ADCU", "0" });
                    plT35.AddRow(new object[] { "I8Z ", "СДВИГ НУЛЯ ДЛЯ ТОКА IE8", "ADCU", "0" });
                    plT35.AddRow(new object[] { "GZ1Z", "СДВИГ НУЛЯ ДЛЯ RGZ1", "ADCU", "0" });
                    plT35.AddRow(new object[] { "GZ2Z", "СДВИГ НУЛЯ Для RGZ2", "ADCU", "0" });
                    plT35.AddRow(new object[] { "GZ3Z", "СДВИГ НУЛЯ ДЛЯ RGZ3", "ADCU", "0" });
                    plT35.AddRow(new object[] { "GZBZ", "СДВИГ НУЛЯ ДЛЯ RGZB", "ADCU", "0" });
                    plT35.AddRow(new object[] { "UPZZ", "СДВИГ НУЛЯ ДЛЯ RPZ", "ADCU", "0" });
                    plT35.AddRow(new object[] { "I14Z", "СДВИГ НУЛЯ ДЛЯ ТОКА IE14", "ADCU", "0" });
                    plT35.AddRow(new object[] { "GZ4Z", "СДВИГ НУЛЯ ДЛЯ RGZ4", "ADCU", "0" });
                    plT35.AddRow(new object[] { "GZ5Z", "СДВИГ НУЛЯ ДЛЯ RGZ5", "ADCU", "0" });
                    plT35.AddRow(new object[] { "URBZ", "СДВИГ НУЛЯ ДЛЯ RRB", "ADCU", "0" });
                    plT35.AddRow(new object[] { "BS  ", "НОМИНАЛЬНЫЙ ДИАМЕТР СКВАЖИНЫ", "MM  ", "0" });
                    plT35.AddRow(new object[] { "RMS ", "СОПРОТИВЛЕНИЕ ОБРАЗЦА ПЖ", "OHMM", "0" });
                    plT35.AddRow(new object[] { "HTMP", "ИСТОЧНИК ДАННЫХ О ТЕМПЕРАТУРЕ(NONE,TEMP,APR )", "DEGC", "APR " });
                    plT35.AddRow(new object[] { "MST ", "ТЕМПЕРАТУРА ОПРЕДЕЛЕНИЯ СОПРОТИВЛЕНИЯ ПЖ НА ОБРАЗЦЕ", "DEGC", "0" });
                    plT35.AddRow(new object[] { "THT ", "ТЕМПЕРАТУРА НА КРОВЛЕ ИНТЕРВАЛА", "DEGC", "0" });
                    plT35.AddRow(new object[] { "BHT ", "ТЕМПЕРАТУРА НА ПОДОШВЕ ИНТЕРВАЛА", "DEGC", "0" });
                    plT35.AddRow(new object[] { "HSCO", "ПРИЗНАК КОРРЕКЦИИ ЗА ДИАМЕТР СКВАЖИНЫ (NO  ,YES )", "    ", "NO  " });
                    plT35.AddRow(new object[] { "HC  ", "ИСТОЧНИК КОРРЕКЦИИ ЗА ДИАМЕТР (NONE,BS  ,CALI,MCAL)", "    ", "BS  " });
                    plT35.AddRow(new object[] { "HRC ", "ИСТОЧНИК КОРРЕКЦИИ ЗА CОПРОТИВЛЕНИЕ ПЖ (NONE,RM  ,RB  )", "    ", "RB  " });
                    plT35.AddRow(new object[] { "RTCO", "ПРИЗНАК КОРРЕКЦИИ ЗА ЗОНУ ПРОНИКНОВЕНИЯ(NO  ,YES )", "    ", "NO  " });
                    plT35.AddRow(new object[] { "FZC ", "ИСТОЧНИК ДАННЫХ О ЗОНЕ ПРОНИКНОВЕНИЯ (NONE,MLL ,RX0C)", "    ", "MLL " });
                    plT35.AddRow(new object[] { "RX0C", "СОПРОТИВЛЕНИЕ ЗОНЫ ПРОНИКНОВЕНИЯ", "OHMM", "0" });
                    plT35.AddRow(new object[] { "BNCH", "КОНФИГУРАЦИЯ СВЯЗКИ (NONE   ,NO  ,IK  ,RAD )", "    ", "NO  " });
                    plT35.AddRow(new object[] { "G1B ", "ЗАДАВАТЬ ВЕРХНЮЮ ГРАНИЦУ КС  ЗОНДА GZ1(NO  ,YES )", "    ", "NO  " });
                    plT35.AddRow(new object[] { "G1L ", "ВЕРХНЯЯ ГРАНИЦА КС ЗОНДА GZ1", "OHMM", "200" });
                    plT35.AddRow(new object[] { "G2B ", "ЗАДАВАТЬ ВЕРХНЮЮ ГРАНИЦУ КС  ЗОНДА GZ2(NO  ,YES )", "    ", "NO  " });
                    plT35.AddRow(new object[] { "G2L ", "ВЕРХНЯЯ ГРАНИЦА КС ЗОНДА GZ2", "OHMM", "400" });
                    plT35.AddRow(new object[] { "G3B ", "ЗАДАВАТЬ ВЕРХНЮЮ ГРАНИЦУ КС  ЗОНДА GZ3(NO  ,YES )", "    ", "NO  " });
                    plT35.AddRow(new object[] { "G3L ", "ВЕРХНЯЯ ГРАНИЦА КС ЗОНДА GZ3", "OHMM", "1000" });
                    plT35.AddRow(new object[] { "G3BB", "ЗАДАВАТЬ ВЕРХНЮЮ ГРАНИЦУ КС  ЗОНДА GZ3B(NO  ,YES )", "    ", "NO  " });
                    plT35.AddRow(new object[] { "G3BL", "ВЕРХНЯЯ ГРАНИЦА КС ЗОНДА GZ3B", "OHMM", "1000" });
                    plT35.AddRow(new object[] { "G4B ", "ЗАДАВАТЬ ВЕРХНЮЮ ГРАНИЦУ КС  ЗОНДА GZ4(NO  ,YES )", "    ", "NO  " });
                    plT35.AddRow(new object[] { "G4L ", "ВЕРХНЯЯ ГРАНИЦА КС ЗОНДА GZ4", "OHMM", "5000" });
                    plT35.AddRow(new object[] { "G5B ", "ЗАДАВАТЬ ВЕРХНЮЮ ГРАНИЦУ КС  ЗОНДА GZ5(NO  ,YES )", "    ", "NO  " });
                    plT35.AddRow(new object[] { "G5L ", "ВЕРХНЯЯ ГРАНИЦА КС ЗОНДА GZ5", "OHMM", "5000" });
                    plT35.AddRow(new object[] { "PZB ", "ЗАДАВАТЬ ВЕРХНЮЮ ГРАНИЦУ КС  ЗОНДА PZ(NO  ,YES )", "    ", "NO  " });
                    plT35.AddRow(new object[] { "PZL ", "ВЕРХНЯЯ ГРАНИЦА КС ЗОНДА PZ", "OHMM", "200" });
                    plT35.AddRow(new object[] { "L3B ", "ЗАДАВАТЬ ВЕРХНЮЮ ГРАНИЦУ КС  ЗОНДА LL3(NO  ,YES )", "    ", "NO  " });
                    plT35.AddRow(new object[] { "L3L ", "ВЕРХНЯЯ ГРАНИЦА КС ЗОНДА LL3", "OHMM", "20000" });
                    plT35.AddRow(new object[] { "L5B ", "ЗАДАВАТЬ ВЕРХНЮЮ ГРАНИЦУ КС  ЗОНДА LL5(NO  ,YES )", "    ", "NO  " });
                    plT35.AddRow(new object[] { "L5L ", "ВЕРХНЯЯ ГРАНИЦА КС ЗОНДА LL5", "OHMM", "5000" });
                    plT35.AddRow(new object[] { "IH7Z", "СДВИГ НУЛЯ ДЛЯ ТОКА IHX7", "ADCU", "0" });
                    plT35.AddRow(new object[] { "IH1Z", "СДВИГ НУЛЯ ДЛЯ ТОКА IHX1", "ADCU", "0" });
                    plT35.AddRow(new object[] { "IHEZ", "СДВИГ НУЛЯ ДЛЯ ТОКА IHXE", "ADCU", "0" });
                    plT35.AddRow(new object[] { "IHCZ", "СДВИГ НУЛЯ ДЛЯ ТОКА IHXC", "ADCU", "0" });
                    plT35.AddRow(new object[] { "URBC", "СДВИГ НУЛЯ ДЛЯ RRBC", "ADCU", "0" });
                    plT35.AddRow(new object[] { "EDIT", "ПРИЗНАК ПЕРВОГО ВХОДА (NO  ,YES )", "    ", "YES" });
                    // Writes the header and the tables collected in Block34Tables, then copies all
                    // stream.Length bytes of frames.
                    wlis.WriteLIS(stream, stream.Length);
                    Progress.SetValue(100);
                    #endregion

                }
            }
            catch (Exception e)
            {
                // Failures are logged with their message and not rethrown, so the method returns
                // normally after an error, unlike the two template writers.
                if (showDialog)
                    Progress.Close();
                Logger.LogError(e, "Не удалось сохранить LIS:\r\n" + e.Message);
            }
            finally
            {
                if (showDialog)
                    Progress.Close();
                File.Delete(tempFile);
            }
        }

        /// <summary>
        /// Scans the commands in order and returns the first one that has a last value and whose
        /// name is a case-insensitive prefix of the channel name. For example, a command "WF" with
        /// value 12 matches channel "WF1" and gives 12. An empty command name matches any channel,
        /// and with no match the result is 0.
        /// </summary>
        private int GetCurGain(string name, PriborConfig cfg)
        {
            foreach (PriborCommand cmd in cfg.VulcanCommands)
            {
                if (cmd.LastValue.HasValue)
                {
                    if (name.ToLower().StartsWith(cmd.CommandName.ToLower()))
                        return (int)cmd.LastValue.Value;
                }
            }
            return 0;
        }

        /// <summary>
        /// Builds one frame from one record by appending each exported curve's value in
        /// GetLisCurves order.
        /// </summary>
        private byte[] GetLisFrame(OneStepRecord data, int depth, Planshet plt)
        {
            MemoryStream Result = new MemoryStream();
            BinaryWriter wr = new BinaryWriter(Result);
            Curve[] crvs = GetLisCurves(plt);

            foreach (Curve crv in crvs)
            {

                // The value's runtime type selects the encoding. A value that is not a double,
                // ushort[] or float[], null included, adds no bytes.
                object value = crv.GetDataForGdt(data, true);
                if (value is double)
                {
                    // A scalar is narrowed to float and then converted to the 4-byte LIS float
                    // form.
                    UInt32 f = LIS.IEEEfloat2LIS((float)(double)value);
                    wr.Write(f);
                }
                else if (value is ushort[])
                {
                    ushort[] vals = value as ushort[];
                    for (int i = 0; i < vals.Length; i++)
                        wr.Write(LIS.Swap(vals[i]));
                }
                else if (value is float[])
                {
                    // Float samples lose their fraction when cast to ushort, so 3.7 becomes 3.
                    // They are then written the same way as ushort samples.
                    ushort[] vals = (value as float[]).Select(v => (ushort)v).ToArray();
                    for (int i = 0; i < vals.Length; i++)
                        wr.Write(LIS.Swap(vals[i]));
                }
            }

            return Result.ToArray();
        }
    }
}
