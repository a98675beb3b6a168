/*
 * Serves as the base for instruments recorded in a MIR file. The constructor loads the serial's
 * calibration constants from a text file, and subclasses turn each packet into named values
 * through CalcB0K1 and CalcLinear. PrepareData then tags every name with the serial. The LAS
 * export shares state and needs its calls in order: PrepareLas with a first packet fixes the curve
 * list, AddPacketToLas appends one row per packet and advances depth by step, and WriteLas writes
 * the file and drops the writer.
 */
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System;

namespace Brideno.MIR
{
    public abstract class DeviceInMir
    {
        public double depth = 0;
        public abstract string PriborName { get; }
        protected Dictionary<string, double> Consts;
        LASReader las = new LASReader();
        public string Serial = "0";
        double step = 0.1;
        int DataCount = 0;

        public DeviceInMir(int serial)
        {
            Serial = serial.ToString();
            // ConstPrefix is virtual, so a subclass override such as Geo4k's already applies when
            // this runs in the base constructor.
            Consts = GetConsts();
        }

        public string ConstPath
        {
            get
            {
                return Path.GetDirectoryName(RegPaths.App) + "\\Const\\";
            }
        }
        /// <summary>
        /// Parses lines of the form "key = value" with an optional trailing ';'. It skips lines
        /// starting with "//", empty lines, lines without exactly one '=', empty keys and values
        /// that do not parse. A missing file yields an empty dictionary, so later lookups fail, and
        /// a repeated key throws from Dictionary.Add.
        /// </summary>
        public Dictionary<string, double> GetConsts()
        {
            Dictionary<string, double> result = new Dictionary<string, double>();
            string fileName = ConstPath + ConstPrefix + Serial + ".txt";

            if (File.Exists(fileName))
            {
                using (StreamReader file = new StreamReader(fileName))
                {
                    while (true)
                    {
                        string str = file.ReadLine();
                        if (str == null) break;
                        if (!str.StartsWith("//"))
                        {
                            if (str.Length > 0)
                            {
                                if (str.Split('=').Length == 2)
                                {
                                    string[] arr = str.Split('=');
                                    string key = arr[0].Trim();
                                    string value = arr[1].Trim(new char[] { ' ', ';' });
                                    double dvalue = 0;
                                    if (key.Length > 0)
                                        if (double.TryParse(StringExtentions.NormalizeDecimal(value), out dvalue))
                                            result.Add(key, dvalue);
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        public virtual string ConstPrefix
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Computes K0&lt;mnem&gt; * (val - B0&lt;mnem&gt;); a missing key is rethrown with the
        /// mnemonic in the message.
        /// </summary>
        protected double CalcB0K1(double val, string mnem)
        {
            try
            {
                double b0 = Consts["B0" + mnem];
                return Consts["K0" + mnem] * (val - b0);
            }
            catch(Exception ee)
            {
                throw new Exception("Не удалось вычислить " + mnem + "\r\n" + ee.Message);
            }
        }

        /// <summary>
        /// Computes A&lt;mnem&gt; * val + B&lt;mnem&gt; and wraps errors the same way.
        /// </summary>
        protected double CalcLinear(double val, string mnem)
        {
            try
            {
                double a = Consts["A"+mnem];
                double b = Consts["B"+mnem];
                return a * val + b;
            }
            catch (Exception ee)
            {
                throw new Exception("Не удалось вычислить " + mnem + "\r\n" + ee.Message);
            }            
        }

        /// <summary>
        /// With serial 15, "ДАВЛ" becomes "ДАВЛ_15", which keeps names from several instruments
        /// distinct.
        /// </summary>
        public Dictionary<string,double> PrepareData(Dictionary<string,double> dic)
        {
            Dictionary<string, double> newDic = new Dictionary<string, double>();
            foreach (string s in dic.Keys)
            {
                newDic.Add(s+"_"+Serial, dic[s]);
            }
            return newDic;
        }

        public abstract Dictionary<string, double> GetData (MIRPacket p);

        public void PrepareLas(MIRPacket firstPacket)
        {
            las = new LASReader();
            las.Step = step;
            DataCount = 0;
            depth = 0;
            // AddPacketToLas fills columns 0–2 with depth, date and time and column 3 with
            // seconds, so the curves added below start at column 4.
            las.AddStandardInfo(false);
            las.LasParams.CurvesInfo.Add(new LasInfo("Seconds", ""));
            las.LasParams.OtherInfo.Add(new LasInfo("IPRB","",PriborName,"Имя прибора"));
            las.LasParams.OtherInfo.Add(new LasInfo("NPRB", "", Serial.ToString(), "Номер прибора"));
            // Curve names come from one GetData call, and each later row writes values in the
            // dictionary's enumeration order. GetData must therefore build the same keys in the
            // same order every time.
            foreach (string s in GetData(firstPacket).Keys)
            {
                las.LasParams.CurvesInfo.Add(new LasInfo(s, ""));
            }
        }

        public void AddPacketToLas(MIRPacket p)
        {
            DataCount++;
            float[] dataLine = new float[las.LasParams.CurvesInfo.Count];
            dataLine[0] = (float)depth;
            dataLine[1] = p.date;
            dataLine[2] = p.time;
            dataLine[3] = p.SecondsFromStart;
            Dictionary<string, double> data = GetData(p);
            int cnt = 3;
            foreach (double d in data.Values)
            {
                cnt++;
                dataLine[cnt] = (float)d;
            }
            las.DataArray.Add(dataLine);
            depth += step;            
        }

        public void WriteLas(string fileName)
        {
            // Depth starts at 0 and steps by 0.1, so 101 packets end at 10.00.
            las.EndDepth = step * (DataCount - 1);
            foreach(LasInfo inf in las.LasParams.WellInfo)
            {
                if (inf.MNEM == "STOP")
                {
                    inf.DATA = las.EndDepth.ToString("0.00");
                }
            }
            las.SetDateTime();
            las.MaxValue = 100000000;
            las.WriteLAS(fileName, null);
            // Once the writer is dropped here, PrepareLas must run again before more packets are
            // added.
            las = null;
            GC.Collect();
        }

    }
}
