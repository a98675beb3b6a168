/*
 * Holds a tech-card template: Well, Kust and Zakaz strings, the ZaboyDepth, NKTDepth and
 * WaterDepth values, a table of PerfInterval bounds, a card name, and the list of TechCardJob
 * entries. It derives from XmlSerrializedObject, overrides CreateNew from it, and uses
 * System.Xml.Serialization. The static CardsPath, Ext and FileFilter members belong to the type
 * rather than to any one template. UpdateDepth and SetIntPerf are the operations that act on the
 * depths and intervals.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Brideno
{
    public class TechCardTemplate : XmlSerrializedObject
    {
        private string well;
        private string kust;
        private string zakaz;

        /// <summary>
        /// All three depths start at zero, so a new template carries zero depths until values are
        /// assigned.
        /// </summary>
        private decimal zaboyDepth = 0;
        private decimal nktDepth = 0;
        private decimal waterDepth = 0;

        /// <summary>
        /// Default table of thirteen intervals: ten steps of 2.0 from 0 to 20.0, then three steps
        /// of 5.0 up to 35.0. Each entry's Down equals the previous entry's Up, for example 18.0 to
        /// 20.0 followed by 20.0 to 25.0, so the ranges join without gaps or overlaps.
        /// </summary>
        private PerfInterval[] perfIntervals = new PerfInterval[]
        {
            new PerfInterval{Up=2.0m, Down=0m},
            new PerfInterval{Up=4.0m, Down=2.0m},
            new PerfInterval{Up=6.0m, Down=4.0m},
            new PerfInterval{Up=8.0m, Down=6.0m},
            new PerfInterval{Up=10.0m, Down=8.0m},
            new PerfInterval{Up=12.0m, Down=10.0m},
            new PerfInterval{Up=14.0m, Down=12.0m},
            new PerfInterval{Up=16.0m, Down=14.0m},
            new PerfInterval{Up=18.0m, Down=16.0m},
            new PerfInterval{Up=20.0m, Down=18.0m},
            new PerfInterval{Up=25.0m, Down=20.0m},
            new PerfInterval{Up=30.0m, Down=25.0m},
            new PerfInterval{Up=35.0m, Down=30.0m},
        };

        private string cardName;

        /// <summary>
        /// Each TechCardJob in this list has a SetDepth method that takes the owning template.
        /// </summary>
        private List<TechCardJob> jobs;

        public static string CardsPath
        {
            get { return null; }
        }

        public static string Ext
        {
            get { return null; }
        }

        public static string FileFilter
        {
            get { return null; }
        }

        public string Well { get { return null; } set { } }
        public string Kust { get { return null; } set { } }
        public string Zakaz { get { return null; } set { } }

        public decimal ZaboyDepth
        {
            get { return new decimal(); } set { }
        }

        public decimal NKTDepth
        {
            get { return new decimal(); } set { }
        }

        public decimal WaterDepth
        {
            get { return new decimal(); } set { }
        }

        public PerfInterval[] PerfIntervals
        {
            get { return null; } set { }
        }

        public string CardName { get { return null; } set { } }

        public List<TechCardJob> Jobs
        {
            get { return null; } set { }
        }

        public void UpdateDepth()
        {
        }

        /// <summary>
        /// Takes the perforation intervals as a single string rather than as PerfInterval objects.
        /// </summary>
        public void SetIntPerf(string str)
        {
        }

        public override XmlSerrializedObject CreateNew()
        {
            return null;
        }

        public override string ToString()
        {
            return null;
        }

        public TechCardTemplate()
        {
        }

    }
}
