/*
 * Holds numeric and flag settings as plain get/set properties, with no validation or derived
 * values.
 */
namespace Brideno.Plugins
{
    public class KronosConfig : XmlSerrializedObject
    {
        private int _sku_u;
        private int _vlsku_u;
        private int _kronosI;
        private bool _noDiv;
        private decimal _zk3;
        private decimal _zk12;
        public int SKU_U
        {
            get { return _sku_u; }
            set { _sku_u = value; }
        }
        public int SKU_I
        {
            // SKU_I reads and writes the _vlsku_u field.
            get { return _vlsku_u; }
            set { _vlsku_u = value; }
        }

        public int KronosI
        {
            get { return _kronosI; }
            set { _kronosI = value; }
        }

        public bool NoDiv
        {
            get { return _noDiv; }
            set { _noDiv = value; }
        }

        public decimal ZK3
        {
            get { return _zk3; }
            set { _zk3 = value; }
        }

        public decimal ZK12
        {
            get { return _zk12; }
            set { _zk12 = value; }
        }

        /// <summary>
        /// A new instance starts with all fields at their defaults: zero, false and 0m.
        /// </summary>
        public override XmlSerrializedObject CreateNew()
        {
            return new KronosConfig();
        }
    }
}
