/*
 * Reuses the parent topograph reader unchanged, except for the device name, the instrument type
 * and the CL2 assembly identifier.
 */
using Brideno.Registration;
using System.IO.Ports;
using Brideno.Plugins;

namespace Brideno
{
    public class SGDT_NV_SKU_HRZ_Reader : SGDT_100MU_HRZ_Reader
    {
        public override string DeviceName { get { return "СГД-Т (НВ-СКУ) топограф"; } }
        public override int PribType { get { return 0; } }
        public override int AsmID { get { return (int)DeviceIdentificators.CL2; } }
    }
}
