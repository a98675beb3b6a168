/*
 * Keeps one process-wide set of common curves and channels, read from an XML file in the
 * application directory, and copies the curves onto a planshet. The static constructor first
 * creates an empty instance and replaces it with the deserialized file only when the file exists.
 * ApplyToPlanshet then gives each curve a road number. Because OnFirstTrack is not serialized, it
 * stays false after loading unless set at runtime.
 */
using Brideno.Registration;
using System.IO;
using System.Linq;

namespace Brideno
{
    public class CommonCurves : XmlSerrializedObject
    {
        [GDisplayName("Common Curves", "Общие кривые")]
        public CommonCurvesCollection CurvesList
        {
            get => _CurvesList;
            set
            {
                _CurvesList = value;
            }
        }
        private Registration.CommonCurvesCollection _CurvesList;

        [GDisplayName("Common channels", "Общие каналы")]
        public ChanelInfoCollection Channels
        {
            get => _Channels;
            set
            {
                _Channels = value;
            }
        }
        private ChanelInfoCollection _Channels;
        
        /// <summary>
        /// The common curves are drawn on the first track instead of a track of their own.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool OnFirstTrack { get; set; }

        public CommonCurves()
        {
            CurvesList = new Registration.CommonCurvesCollection();
            Channels = new ChanelInfoCollection();
        }

        public override string FileFilter => "";

        public override string DefaultDir => RegPaths.App;

        public override XmlSerrializedObject CreateNew() => new CommonCurves();

        public override string EditorCaption => "Общие параметры".Loc();
    }

    public abstract class CommonCurvesExtentions
    {
        public static CommonCurves Current { get; set; }

        public static string FileName => RegPaths.App + "/CommonCurves.xml";

        static CommonCurvesExtentions()
        {
            Current = new CommonCurves();
            if (File.Exists(FileName))
            {
                // Any read or parse error is swallowed, so Current keeps the empty instance
                // created above.
                try
                {
                    Current = CommonCurves.FromFile<CommonCurves>(FileName);
                }
                catch
                {
                }
            }
        }

        public static void ApplyToPlanshet(Registration.Planshet plt)
        {            
            // The `as` cast returns the same references without copying, so setting Road below
            // also changes the curves in Current.
            plt.CommonCurves = Current.CurvesList.Select(c => c as LineCurve).ToList();
            foreach (var cur in plt.CommonCurves)
            {
                // For example, with OnFirstTrack false and three roads, every curve gets road 3;
                // with it true, road 1.
                cur.Road = Current.OnFirstTrack ? 1 : plt.Roads.Count;
            }
        }
    }
}
