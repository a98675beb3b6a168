/*
 * Copies calibration constants from CLS files into per-module constants collections, following
 * profile text files in the CLStoCONST folder. Each profile names its CLS file through the
 * profile's own file name. For every distinct serial number that has a dated frame, each profile
 * item is applied to that serial number's frame. The collection is saved once per profile.
 */
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Brideno
{
    public class CLStoCONSTConverter
    {
        public static string ProfilesPath
        {
            get => Path.Combine(RegPaths.ConstPath, "CLStoCONST");
        }

        /// <summary>
        /// A missing folder gives no profiles; otherwise every .txt file becomes one profile, whose
        /// CLSName is its file name without extension.
        /// </summary>
        private static CLStoCONSTConverterProfile[] LoadProfiles()
        {
            var ret = new List<CLStoCONSTConverterProfile>();
            
            if (Directory.Exists(ProfilesPath))
            {
                foreach (var f in Directory.GetFiles(ProfilesPath, "*.txt"))
                {
                    var clsName = Path.GetFileNameWithoutExtension(f).Trim();
                    var p = new CLStoCONSTConverterProfile() { CLSName = clsName };
                    p.Load(f);
                    ret.Add(p);
                }
            }

            return ret.ToArray();
        }


        public static void Convert()
        {
            foreach (var p in LoadProfiles())
            {
                // A profile with no matching .cls file is skipped.
                var cls = Path.Combine(RegPaths.ConstPath, p.CLSName + ".cls");
                if (File.Exists(cls))
                {
                    Convert(new CLS(cls), p);
                }
            }
        }

        private static void Convert(CLS cls, CLStoCONSTConverterProfile p)
        {
            ConstantsCollection col;
            // The path is joined by concatenation, so ConstPath must end with a separator. When
            // the file is absent, an empty collection bound to that FileName is used instead.
            var colfile = RegPaths.ConstPath + p.Reg3ModuleName + ".constants";
            if (File.Exists(colfile))
            {
                col = ConstantsCollection.FromFile(colfile);
            }
            else
            {
                col = new ConstantsCollection() { FileName = colfile };
            }            

            var l = new List<int>();

            // Frames without a date are left out, and each serial number is taken once even if
            // several frames share it.
            foreach (var f in cls.DataFrames)
            {
                var d = f.GetDate();
                if (d != null)
                {
                    var serialNumber = f.GetSN();
                    if (!l.Contains(serialNumber))
                    {
                        l.Add(serialNumber);
                    }
                }
            }
            foreach (var sn in l)
            {
                var frame = cls.GetFrameByNum(sn.ToString());
                // A profile with no item lines has null Items; it sets nothing but is still saved.
                foreach (var i in p.Items ?? new CLStoCONSTConverterConstItem[0])
                {
                    SetConst(sn.ToString(), frame, col, i);
                }
            }            

            col.Save();
        }

        private static void SetConst(string serialNumber ,CLSDataFrame f, ConstantsCollection col, CLStoCONSTConverterConstItem item)
        {
            // Existing constants for this serial number and curve are updated in place; otherwise
            // a new entry is built.
            var cc = col.GetCurveConstants(serialNumber, item.Reg3CurveName);
            if (cc == null)
            {
                cc = new CurveConstants() { Name = item.Reg3CurveName };
            }

            var d = f.GetDate();

            // Table mode stores the curve even when the table is incomplete. Scalar mode stores
            // only when the frame has the named value.
            if (item.TableMode)
            {
                SetClbTable(f, item, cc);
                col.SetCurveConstants(serialNumber, cc, null, d);
            }
            else
            {
                var v = 0d;
                if (f.TryGetValue(item.CLSConstName, out v))
                {                    
                    cc.SetConstant(item.Reg3ConstName, v);
                    col.SetCurveConstants(serialNumber, cc, null, d);
                }                
            }    
        }

        private static void SetClbTable(CLSDataFrame f, CLStoCONSTConverterConstItem item, CurveConstants cc)
        {
            var clb = new CurveClb() { Enabled = true};
            
            var v = 0d;
            // Example: CLS_CONST=K, PHIS_CONST=P and TABLE_SIZE=3 pair P1, P2 and P3 with the
            // first three values of K. The calibration is replaced only if all three physical
            // values are found; otherwise cc keeps its old one.
            var arr = f.GetAllValues(item.CLSConstName);
            if (arr.Length >= item.TableSize)
            {
                var l = new List<ClbEntry>();
                for (int i = 0; i<item.TableSize; i++)
                {
                    if (f.TryGetValue(item.CLSPhisValName + (i + 1).ToString(), out v))
                    {
                        l.Add(new ClbEntry() { PhisValue = v, SourseValue = arr[i] });
                    }
                }
                if (l.Count == item.TableSize)
                {
                    clb.CalibrationInfo = l.ToArray();
                    cc.Calibration = clb;
                }                
            }
        }
    }
}
