using Brideno.Registration;
using System.IO;

namespace Brideno
{
    /// <summary>
    /// Bundles a layout with the device configuration it was made for, so both travel in one
    /// stream.
    /// </summary>
    public class PlanshCfgComplect
    {
        private Planshet _planshet;
        private PriborConfig _priborCfg;
        public Planshet Planshet { get => _planshet; set => _planshet = value; }
        public PriborConfig PriborCfg { get => _priborCfg; set => _priborCfg = value; }

        public static PlanshCfgComplect Deserialize(Stream s)
        {
            PlanshCfgComplect res = new PlanshCfgComplect();

            // The layout comes first, then the configuration; Serrialize must write in this same
            // order.
            Planshet p = ReadXml<Planshet>(s);
            res._planshet = p;

            PriborConfig c = ReadXml<PriborConfig>(s);
            res._priborCfg = c;

            // The bundle is handed on as read; the receiver applies the configuration (the main
            // form's HandlePlanshetConfig saves it and switches to the planshet).
            return res;
        }
        public void Serrialize(Stream s)
        {
            // Both fields must be set beforehand; a null field makes this throw.
            WriteXml(s, _planshet);
            WriteXml(s, _priborCfg);
        }

        /// <summary>
        /// Each part goes as its XML document (as its file holds it) after the document's length in
        /// bytes, so a reader on a link knows where it ends.
        /// </summary>
        static void WriteXml(Stream s, XmlSerrializedObject o)
        {
            MemoryStream m = new MemoryStream();
            o.SaveAsXml(m);
            BinaryWriter w = new BinaryWriter(s);
            w.Write((int)m.Length);
            w.Write(m.ToArray());
            w.Flush();
        }

        static T ReadXml<T>(Stream s) where T : XmlSerrializedObject
        {
            BinaryReader r = new BinaryReader(s);
            T o = ObjectExtensions.LoadFromXml<T>(new MemoryStream(r.ReadBytes(r.ReadInt32())));
            o.XmlLoadComplited();
            return o;
        }

        public PlanshCfgComplect() { }
        public PlanshCfgComplect(Planshet plt, PriborConfig cfg)
        {
            _planshet = plt;
            _priborCfg = cfg;
        }
    }
}
