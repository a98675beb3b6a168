/*
 * Holds one decimal CMP value as an XmlSerrializedObject, and CreateNew returns a fresh, empty
 * instance of the same type.
 */
using Brideno.Registration;
using IGN43Lib;

namespace Brideno.Plugins
{
    public class CMPInfo : XmlSerrializedObject
    {

        private decimal _CMP;
        public decimal CMPValue
        {
            get
            {
                return _CMP;
            }
            set
            {
                _CMP = value;
            }
        }

        public override XmlSerrializedObject CreateNew()
        {
            return new CMPInfo();
        }
    }
}
