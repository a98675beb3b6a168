/*
 * Fits the KaskadAsmUniversal base to one device type. It overrides the driver name, the library
 * list, the parameter XML file and the panel name, and it reduces numeric serial numbers to their
 * low byte.
 */
using Brideno;
using IGN43Lib;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Brideno.Plugins
{
    public class NVAsm : KaskadAsmUniversal
    {
        protected override string BaseDriver 
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => "NVA.6.4";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override string ProcSerialNumber(string numStr)
        {
            // Numeric serials keep only their low 8 bits. For example, "300" becomes 300 & 0xFF =
            // 44 and "-1" becomes 255. Text that doesn't parse as an int goes to the base method
            // unchanged.
            if (int.TryParse(numStr, out var intNum))
            {
                var customNum = intNum & 0xFF;
                return customNum.ToString();
            }
            else return base.ProcSerialNumber(numStr);
        }

        protected override string[] BaseLib
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => new[] { "NVA_11_124.dll" };
        }

        protected override string PrmXmlFileName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => "NVA_11_124.xml";
        }

        protected override string PrmPanelName 
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => "NVAPanel";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NVAsm() : base() { }
    }
}
