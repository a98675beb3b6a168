/*
 * Holds one process-wide set of shared curves and channels, reached through Current and loaded
 * once, on first use of the type, from config\common.curves in the application's startup folder.
 * If that file is absent or fails to deserialize, Current stays a freshly constructed instance.
 * ApplyToPlanshet recolors the curves of a planshet by its infrared flag, then sets the line size
 * of the curves that are based on a common curve. The remaining overrides supply the file filter,
 * folder, caption and blank instance that XmlSerrializedObject declares.
 */
using System;
using System.Windows.Forms;

using System.Xml.Serialization;
using System.IO;
using System.Xml.Schema;
using System.Drawing;

using Brideno.Registration;
using System.Linq;



namespace Brideno {
    public partial class CommonCurves : XmlSerrializedObject {

        private static CommonCurves __current;
        private CommonCurvesCollection curvesListField;
        private ChanelInfoCollection channelsField;

        public static CommonCurves Current
        {
            get
            {

                return __current;
            }
            set
            {
                __current = value;
            }
           
        }

        private static string DefaultUrl
        {
            get
            {
                return Path.Combine(Application.StartupPath, @"config\common.curves");
            }
        }

        static CommonCurves()
        {
            // Assigned first so Current is non-null even when the file is missing or loading
            // throws; the empty catch keeps this instance.
            Current = new CommonCurves();
            if (File.Exists(DefaultUrl))
            {
                try
                {
                    Current = XmlSerrializedObject.FromFile<CommonCurves>(DefaultUrl);
                }
                catch
                {
                }
            }

        }
        public static bool Edit()
        {
            return true;
        }

        [GDisplayName("Common Curves","Общие кривые")]
        public CommonCurvesCollection CurvesList 
        {
            get
            {
                return this.curvesListField;
            }
            set
            {
                this.curvesListField=value;
            }
        }
       
        [GDisplayName("Common channels", "Общие каналы")]
        public ChanelInfoCollection Channels 
        {
            get
            {
                return this.channelsField;
            }
            set
            {
                this.channelsField=value;
            }
        }

        public override string FileFilter
        {
            get
            {
                return "Common Curves XML|*.curves";
            }
        }

        /// <summary>
        /// This is relative to the current working directory, unlike DefaultUrl, which is rooted at
        /// the startup path.
        /// </summary>
        public override string DefaultDir
        {
            get
            {
                return (@".\config");
            }
        }



        public static void ApplyToPlanshet(Planshet plt)
        {
            foreach (Curve c in plt.Curves)
            {
                // If setting the color throws, the curve is marked purple instead.
                try
                {
                    c.Color = plt.InfraRedChannel ? Color.Red : Color.White;
                }
                catch
                {
                    c.Color = Color.Purple;
                }
            }

            Curve[] cs=plt.Curves.Where(c=>c.BaseCommonCurve!=null).ToArray();
            foreach (Curve c in cs)
            {
                c.Color = plt.InfraRedChannel ? Color.Red : Color.White;
                // The test covers every curve of the planshet, not just c, so all common-based
                // curves get the same size: 4 when any curve has a zero-alpha color, else 2.
                if (plt.Curves.Where(p => p.color.A == 0).Count() > 0)
                {
                    c.Size = 4;
                }
                else
                {
                    c.Size = 2;
                }
            }

        }



        public override XmlSerrializedObject CreateNew()
        {
            return new CommonCurves();
        }

        public override string EditorCaption
        {
            get
            {
                return "Brideno[common curves]";
            }
        }
    }
}
