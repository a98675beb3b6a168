/*
 * Records a source activity value for each registration interval. Static state holds the path of a
 * single-parameter file, the parameter currently being edited and the list of stored entries.
 * StartRegistring opens an editor for the current parameter, then asks whether to save the list to
 * a file beside the user's device settings or reload it from there. SetIntervalInfo turns a
 * filled-in current parameter into a list entry named after the interval's file.
 */
using Brideno.Plugins;
using Brideno.Registration;
using System;
using System.IO;
using System.Windows.Forms;
namespace Brideno.Plugins
{
    public class SourseActParam : XmlSerrializedObject
    {
        [GDisplayName("Номер")]
        public string Num { get; set; }
        [GDisplayName("Дата")]
        public DateTime Date { get; set; }
        [GDisplayName("Активность")]
        public decimal Value { get; set; }
        public override XmlSerrializedObject CreateNew() => new SourseActParam();

        public override string ToString() => Num;
    }
    public class SourseActParamPlugin : BasePlugin
    {
        /// <summary>
        /// LoadParam reads this full path, while ListFile uses only its file name without extension
        /// to name the saved list.
        /// </summary>
        public static string ParamsFile = "";
        /// <summary>
        /// LoadList sets this to null, and SetIntervalInfo then adds nothing until the field is set
        /// again, for example by LoadParam.
        /// </summary>
        public static SourseActParam SourseActParam;
        public static SourceActParamsList SourceActParamsList = new SourceActParamsList();
        public override void Activate(string argument, 
            Brideno.Registration.Planshet plt, PriborConfig cfg) 
        {
        }
        public static void LoadList()
        {
            SourceActParamsList = LoadStoredList();
            SourseActParam = null;
        }
        public static void LoadParam()
        {
            if (System.IO.File.Exists(SourseActParamPlugin.ParamsFile))
            {
                SourseActParamPlugin.SourseActParam = XmlSerrializedObject.FromFile<SourseActParam>(SourseActParamPlugin.ParamsFile);
                return;
            }
            SourseActParamPlugin.SourseActParam = new SourseActParam();
        }

        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
        }
        /// <summary>
        /// Adds at most one entry for each filled-in Num, because clearing Num afterwards makes
        /// later calls skip until Num is set again.
        /// </summary>
        public static void SetIntervalInfo(IntervalInfo info)
        {
            if (SourseActParamPlugin.SourseActParam != null && !string.IsNullOrEmpty(SourseActParamPlugin.SourseActParam.Num))
            {
                // The value is rounded to four decimals and then truncated to three. For example,
                // 1.23456 becomes 1.2346, times 1000 gives 1234.6, truncation gives 1234, and the
                // result is 1.234. Truncation goes toward zero for negative values.
                decimal theDecimal = Math.Round(SourseActParamPlugin.SourseActParam.Value, 4);
                SourceActParamsList.List.Add(new SourseActParam()
                {
                    Num = Path.GetFileNameWithoutExtension(info.FileName),
                    Date = SourseActParamPlugin.SourseActParam.Date,
                    Value = Math.Truncate(theDecimal * 1000) / 1000
                });
                SourseActParamPlugin.SourseActParam.Num = null;
            }
        }

        public static void ShowEditForm()
        {
            SourseActParamPlugin.ShowEditForm<SourseActParam>(SourseActParamPlugin.SourseActParam);
            // Yes writes the whole list to ListFile. No replaces the list with the stored copy,
            // which drops any entries added since the last save.
            switch (MessageBox.Show("Сохранить метки?", "Сохранить", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                case DialogResult.Yes:
                    SourceActParamsList.Save(ListFile);
                    break;
                case DialogResult.No:
                    SourceActParamsList = LoadStoredList();
                    break;
            }
        }

        /// <summary>The saved activity list: beside the user's device settings, named after ParamsFile.</summary>
        static string ListFile => Path.Combine(RegPaths.UserDeviceSettingsPath, Path.GetFileNameWithoutExtension(ParamsFile) + ".list.xml");

        /// <summary>
        /// Falls back to an empty list when no saved file exists.
        /// </summary>
        static SourceActParamsList LoadStoredList()
            => File.Exists(ListFile) ? XmlSerrializedObject.FromFile<SourceActParamsList>(ListFile) : new SourceActParamsList();

        /// <summary>Shows the object's properties for editing in the project's property dialog; the grid edits it in place.</summary>
        public static void ShowEditForm<T>(T obj)
        {
            using (var form = new ConfigForm(obj) { Text = typeof(T).Name, CheckChange = false })
                form.ShowDialog();
        }

        public override void StartRegistring()
        {
            SourseActParamPlugin.ShowEditForm();
        }
        public static void SetChannels(RegistredData data)
        {
        }
        public override void ChannelsCalculated(RegistredData data, RegData raw) => SetChannels(data);
        
    }
}
