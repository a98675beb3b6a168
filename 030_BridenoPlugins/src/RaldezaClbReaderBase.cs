/*
 * A plugin base class that adds one menu entry: clicking it asks the user for a folder and passes
 * the chosen path to ReadClbs, which subclasses override to read files. While reading, subclasses
 * use ReadDate to turn day.month.year text into a DateTime. They use SetConst to store one curve's
 * constants for a sensor serial number in a per-device XML constants file, with a summary appended
 * to a caller-supplied report.
 */
using GarteDex;
using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class RaldezaClbReaderBase : BasePlugin
    {
        /// <summary>
        /// Static, so every instance of every subclass shares this single menu object, and
        /// PluginMenuClick matches clicks against it by reference.
        /// </summary>
        static PluginMenu clbMenu;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override PluginMenu[] GetPluginMenus()
        {
            return new PluginMenu[] { clbMenu };
        }

        /// <summary>
        /// Empty by default, so picking a folder does nothing unless a subclass overrides this.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ReadClbs(string path) { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void PluginMenuClick(PluginMenu m)
        {
            if (m == clbMenu)
            {
                FolderBrowserDialog dia = new FolderBrowserDialog();
                // Cancelling the dialog skips reading entirely.
                if (dia.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    ReadClbs(dia.SelectedPath);
                }
            }
        }

        /// <summary>
        /// Expects exactly three dot-separated integers as day, month and year, for example
        /// "5.3.21" gives 5 March 2021. Any other shape or non-numeric part throws "ReadError".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DateTime ReadDate(string line)
        {
            string[] parts = line.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 3)
            {
                throw new Exception("ReadError");
            }

            int day, month, year;
            if (!int.TryParse(parts[0], out day))
            {
                throw new Exception("ReadError");
            }
            if (!int.TryParse(parts[1], out month))
            {
                throw new Exception("ReadError");
            }
            if (!int.TryParse(parts[2], out year))
            {
                throw new Exception("ReadError");
            }

            // Years below 2000 get 2000 added, so a two-digit year 21 becomes 2021.
            if (year < 2000)
            {
                year += 2000;
            }
            // Throws ArgumentOutOfRangeException for an impossible date such as day 31 in month 2.
            return new DateTime(year, month, day);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SetConst(string name, string sn, double[] consts, DateTime date, StringBuilder report)
        {
            // The device name defaults to the tablet's device, but the first variable device wins
            // when any exist.
            string priborName = Planshet.PriborName;
            string[] variblePribors = Planshet.GetVariblePribors();
            if (variblePribors.Length != 0)
            {
                priborName = variblePribors[0];
            }

            // The curve match ignores letter case.
            Brideno.Registration.LineCurve l = Planshet.LineCurves.FirstOrDefault(a => a.Name.ToUpper() == name.ToUpper());
            if (l == null)
            {
                throw new Exception("Не найдена кривая " + name);
            }

            string[] cntNames = l.Constants.Collection.Select(cnt => cnt.Name).ToArray();
            // Values are paired with the curve's constant names by index, so the counts must
            // match.
            if (cntNames.Length != consts.Length)
            {
                throw new Exception("Количество констант не совпадает для " + name);
            }

            Brideno.Registration.ConstantsCollection colls;
            // No separator is inserted, so device "X" yields ConstPath + "Xconsts.xml".
            string path = Brideno.RegPaths.ConstPath + priborName + "consts.xml";
            if (System.IO.File.Exists(path))
            {
                colls = Brideno.Registration.ConstantsCollection.FromFile(path);
            }
            else
            {
                colls = new Brideno.Registration.ConstantsCollection();
            }

            Brideno.Registration.CurveConstants cr = new Brideno.Registration.CurveConstants(name);
            for (int i = 0; i < cntNames.Length; ++i)
            {
                cr.Collection.Add(new Brideno.Registration.Constant(cntNames[i], consts[i]));
            }

            colls.SetCurveConstants(sn, cr, null, date);
            report.AppendLine(string.Format("Прибор {0} датчик {1} от {2}", name, sn, date.ToShortDateString()));
            for (int i = 0; i < cntNames.Length; ++i)
            {
                report.AppendLine(string.Format("Значение {0} = {1}", cntNames[i], consts[i]));
            }
            // Saving happens after the report lines are written, so a failing save still leaves
            // them in the report.
            colls.Save();
        }
    }
}
