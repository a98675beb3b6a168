/*
 * Loads six accelerometer calibration values from a flash image and registers them as constants.
 * Later it turns the raw telemetry accelerometer channels into a tilt angle in degrees.
 * WriteConsts must run before SetChannels, which does nothing while the array is null or not six
 * long.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Brideno.Registration;
using Brideno;

namespace Brideno.Plugins.Drameno76
{
    public class DramenoM_TLM : Drameno76Module
    {

        protected override void WriteConsts(ConstantsCollection col)
        {

            // A UInt16 is read first so that the six singles start right after it; the date
            // follows them.
            BinaryReader br = new BinaryReader(new MemoryStream(HardFlash.ClbrFlash));
            ushort crc = br.ReadUInt16();

            ClbrAFeta = new double[6];
            for (int i = 0; i < ClbrAFeta.Length; i++)
                ClbrAFeta[i] = br.ReadSingle();
            DateTime CClbrDate = ReadDate(br);
            SetCnt(col, "ИЛС2.Акелерометры_ориентация_ТЛМ", new string[] { "bx_accel_0g", "bx_accel_1g", "by_accel_0g", "by_accel_1g", "bz_accel_0g", "bz_accel_1g" }, ClbrAFeta, CClbrDate);
        }

        double[] ClbrAFeta;


        public override void SetChannels(Dictionary<string, double> ch)
        {
            // If any of the three raw channels is missing, no angle is set.
            if (HasFlash && ClbrAFeta != null && ClbrAFeta.Length == 6 
                && ch.ContainsKey("ТЛМ.bx_accel") && ch.ContainsKey("ТЛМ.by_accel") && ch.ContainsKey("ТЛМ.bz_accel"))
            {
                double bx_accel = ch["ТЛМ.bx_accel"];
                double by_accel = ch["ТЛМ.by_accel"];
                double bz_accel = ch["ТЛМ.bz_accel"];

                double bx_accel_0g = ClbrAFeta[0];
                double bx_accel_1g = ClbrAFeta[1];
                double by_accel_0g = ClbrAFeta[2];
                double by_accel_1g = ClbrAFeta[3];
                double bz_accel_0g = ClbrAFeta[4];
                double bz_accel_1g = ClbrAFeta[5];

                // Each axis is mapped linearly so its 0g reading gives +9.81 and its 1g reading
                // gives -9.81. For example, 0g=1000 and 1g=600 give K=0.04905 and C=-39.24, so raw
                // 800 maps to 0.
                double bx_K = 19.62 / (bx_accel_0g - bx_accel_1g);
                double bx_C = (bx_K * bx_accel_0g) * -1 + 9.81;
                double by_K = 19.62 / (by_accel_0g - by_accel_1g);
                double by_C = (by_K * by_accel_0g) * -1 + 9.81;
                double bz_K = 19.62 / (bz_accel_0g - bz_accel_1g);
                double bz_C = (bz_K * bz_accel_0g) * -1 + 9.81;

                double Ax = bx_C + bx_K * bx_accel;
                double Ay = by_C + by_K * by_accel;
                double Az = bz_C + bz_K * bz_accel;

                // This is the angle between the measured vector and the z axis: 0 when all
                // acceleration lies on z, 90 when Az is zero, and up to 180.
                double angle = Math.Atan2(Math.Sqrt(Math.Pow(Ax, 2) + Math.Pow(Ay, 2)), Az);
                angle = angle * 180d / Math.PI;

                Brideno.Utils.Set(ch, "Аппаратура.ГНСС_ориентация_ТЛМ", angle);
            }
        }


    }
}
