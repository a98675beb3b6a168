/*
 * Declares shared types: two enumerations of verification kinds, an enumeration of temperature
 * sensor locations, and a struct of nineteen single-precision floats with a fixed binary layout.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ValsaRel
{
    /// <summary>
    /// Each member has a Description attribute holding its display text, and the underlying values
    /// run from 0 to 5 in declaration order.
    /// </summary>
    internal enum InsxVerificationTypes : int
    {
        [Description("Поверка угла поворота (по прибору)")]
        RelativeBearingProgram,
        [Description("Поверка угла поворота (по калибровке)")]
        RelativeBearingDevice,
        [Description("Поверка зенита (по прибору)")]
        ZenithProgram,
        [Description("Поверка зенита (по калибровке)")]
        ZenithDevice,
        [Description("Поверка азимута (по прибору)")]
        AzimuthProgram,
        [Description("Поверка азимута (по калибровке)")]
        AzimuthDevice
    }

    /// <summary>
    /// Sequential layout with Pack = 1 gives nineteen 4-byte floats (76 bytes) in field order with
    /// no padding, so reordering or adding fields changes the binary layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct MinVectorTar
    {
        public Single x0;
        public Single y0;
        public Single z0;
        public Single ax_p;
        public Single ay_p;
        public Single az_p;
        public Single ax_m;
        public Single ay_m;
        public Single az_m;
        public Single dXx;
        public Single dXy;
        public Single dXz;
        public Single dYx;
        public Single dYy;
        public Single dYz;
        public Single dZx;
        public Single dZy;
        public Single dZz;
        public Single d;
    }

    internal enum TemperatureSensorLocation : int
    {
        Accelerometer,
        Ferroprobe,
        Tool
    }

    /// <summary>
    /// The underlying values run from 0 to 5 in declaration order.
    /// </summary>
    internal enum InsVerificationTypes : int
    {
        AzimuthCalibration,
        AzimuthDevice,
        ZenithCalibration,
        ZenithDevice,
        VizirCalibration,
        VizirDevice
    }
}
