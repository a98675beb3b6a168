/*
 * Holds the state of the attached registrator module: charge mode, device info, calibrations,
 * switch flags, gain code, mode, last battery voltage, a task flag and the module clock. The
 * constructor seeds defaults, taking the first entry of HorizChargeModes.GetModes() as the charge
 * mode. ReadRegistratorTime in HorizRegistratorExtentions writes CurrentTime here.
 * ResetOnNewModule clears the device-specific part and keeps the charge mode, switch flags and
 * gain.
 */
using Brideno.Registrators.Horiz;
using System;
using System.Runtime.CompilerServices;

namespace Brideno
{
    public class HorizModuleState
    {
        private HorizChargeMode chargeMode = default!;
        /// <summary>
        /// Null until a caller assigns it, because the constructor never sets it.
        /// </summary>
        private HorizConnectedDeviceInfo connectedDeviceInfo = default!;
        /// <summary>
        /// Null until a caller assigns it, which is why RunningTime checks Calibrations for null
        /// before reading ITime.
        /// </summary>
        private HorizCalibrations calibrations = default!;
        private bool isPowerOn;
        private bool isMainChargeOn;
        private bool isFastChargeOn;
        private bool isDisChargeOn;
        private int acGainCode;
        private int mode;
        private double lastUBatt;
        private bool taskSet;
        private DateTime? currentTime;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HorizModuleState()
        {
            // Mode starts at 1 rather than the int default of 0.
            Mode = 1;
            // This fallback keeps ChargeMode non-null when GetModes returns an empty list. With at
            // least one mode, the first mode replaces it.
            ChargeMode = new HorizChargeMode();
            var HorizChargeModes1 = HorizChargeModes.GetModes();
            if (HorizChargeModes1.Modes.Count > 0)
            {
                ChargeMode = HorizChargeModes1.Modes[0];
            }

            // Main charge and discharge start enabled, while power and fast charge keep their
            // false default.
            isMainChargeOn = true;
            isDisChargeOn = true;
        }

        public HorizChargeMode ChargeMode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => chargeMode;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => chargeMode = value;
        }


        public HorizConnectedDeviceInfo ConnectedDeviceInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => connectedDeviceInfo;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => connectedDeviceInfo = value;
        }


        public HorizCalibrations Calibrations
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => calibrations;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => calibrations = value;
        }

        public bool IsPowerOn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => isPowerOn;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => isPowerOn = value;
        }

        public bool IsMainChargeOn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => isMainChargeOn;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => isMainChargeOn = value;
        }

        public bool IsFastChargeOn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => isFastChargeOn;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => isFastChargeOn = value;
        }

        public bool IsDisChargeOn
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => isDisChargeOn;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => isDisChargeOn = value;
        }

        public int AcGainCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => acGainCode;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => acGainCode = value;
        }

        public int Mode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => mode;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => mode = value;
        }

        public double LastUBatt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => lastUBatt;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => lastUBatt = value;
        }

        /// <summary>
        /// Ones digit of AcGainCode, so 37 gives 7. The C# remainder keeps the sign of the
        /// dividend, so -37 gives -7.
        /// </summary>
        public int AcGainCode1
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => AcGainCode % 10;
        }

        /// <summary>
        /// Everything above the ones digit, using integer division that truncates toward zero. So
        /// 37 gives 3 and 137 gives 13.
        /// </summary>
        public int AcGainCode2
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => AcGainCode / 10;
        }

        public bool TaskSet
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => taskSet;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => taskSet = value;
        }

        public DateTime? CurrentTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => currentTime;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => currentTime = value;
        }

        /// <summary>
        /// The registrator's operating time, read from its calibration block (ITime, seconds); none
        /// while no calibration has been read.
        /// </summary>
        public TimeSpan? RunningTime => Calibrations == null ? null : TimeSpan.FromSeconds(Calibrations.ITime);

        /// <summary>
        /// Clears only the device-specific data, so RunningTime and CurrentTime read as null until
        /// they are read again. Charge mode, switch flags, gain, mode, LastUBatt and TaskSet carry
        /// over unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResetOnNewModule()
        {
            ConnectedDeviceInfo = default!;
            Calibrations = default!;
            CurrentTime = default(DateTime?);
        }
    }
}
