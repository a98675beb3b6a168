/*
 * Implements IPSUController on top of the VulcanRegistratorBase given to the constructor.
 * Test-data events from that registrator update CurrentU and CurrentI and then raise DataUpdated.
 * Limits come from the registrator, and last values come from its user device settings. SetUI
 * sends a SetVoltage command through PerformComand. The controller reports itself as always
 * connected, so TryConnect does nothing and timer reconnection is off.
 */
using System;

namespace Brideno.Registrators
{
    public class VulcanPsuController : IPSUController
    {
        public Action DataUpdated { get; set; }
        private readonly VulcanRegistratorBase _reg;

        public VulcanPsuController(VulcanRegistratorBase reg)
        {
            _reg = reg;
            // This event is the only source of CurrentU and CurrentI; both stay 0 until the first
            // test data arrives.
            reg.TestDataReceived += Reg_TestDataReceived;
        }

        private void Reg_TestDataReceived(object sender, DataReceiveEventArgs e)
        {
            var data = e.Data;

            CurrentU = data.U;
            CurrentI = data.I;
            if (DataUpdated != null)
            {
                DataUpdated();
            }
        }
        public decimal CurrentU { get; private set; }
        public decimal CurrentI { get; private set; }

        public decimal MaxI
        {
            get { return Reg.MaxI; }
        }

        public decimal MaxU
        {
            get { return Reg.MaxVoltage; }
        }

        public bool Connected => true;

        public bool TryConnectOnTimer => false;

        public decimal? LastI
        {
            get
            {
                // Both Last values are null while the registrator has no user device settings, so
                // callers can tell a missing value from a stored one.
                if (Reg.UserDeviceSettings != null)
                    return Reg.UserDeviceSettings.VulkanI;
                return null;
            }
        }

        public decimal? LastU
        {
            get
            {
                if (Reg.UserDeviceSettings != null)
                    return Reg.UserDeviceSettings.VulkanU;
                return null;
            }
        }

        public VulcanRegistratorBase Reg
        {
            get { return _reg; }
        }

        public decimal[] GetSupportedVoltages()
        {
            // Null, not an empty array, signals that no voltage list exists; callers must check
            // for it.
            return null;
        }

        public void SetUI(int u, int i)
        {
            do
            {
                // The command carries voltage first and current second, with null as the second
                // PerformComand argument; it is sent without any connection check.
                Reg.PerformComand(new RegCommand(RegCommandType.SetVoltage, new decimal[] { u, i }), null);
                break;
            } while (false);
        }

        public void TryConnect()
        {
        }
    }
}
