/*
 * Decodes a raw register frame into acceleration and a second three-axis vector, which the angle
 * math treats as magnetometer data, then derives pitch, roll, heading, yaw and temperature.
 * ChannelsCalculated unpacks the ushort frame through GetFloat, writes the six vector channels and
 * passes the values to CalculateAngles, which stores its results in fields. Those fields are
 * published on every call, so between new frames the angle channels repeat the last results, or
 * zero before the first frame.
 */
using System;

namespace Brideno.Plugins
{
    public class INM42:BasePlugin
    {
        float roll, yaw, pitch, temperature, heading;
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (raw.HasNewData)
            {
                // The frame needs at least 14 words: index 1 holds raw temperature and indices 2
                // to 13 hold six floats, each split across two words.
                var v = (ushort[])raw.DataB;
                float rawTemperature = v[1];
                float ax = GetFloat(v, 2);
                float ay = GetFloat(v, 4);
                float az = GetFloat(v, 6);
                float vx = GetFloat(v, 8);
                float vy = GetFloat(v, 10);
                float vz = GetFloat(v, 12);

                Utils.Set(data.Chanels, eCnst.accX, ax);
                Utils.Set(data.Chanels, eCnst.accY, ay);
                Utils.Set(data.Chanels, eCnst.accZ, az);
                Utils.Set(data.Chanels, eCnst.aacX, vx);
                Utils.Set(data.Chanels, eCnst.aacY, vy);
                Utils.Set(data.Chanels, eCnst.aacZ, vz);
                // The arguments go in z, y, x order to match the parameter list.
                CalculateAngles(az, ay, ax, vz, vy, vx, rawTemperature);
            }
            Utils.Set(data.Chanels, eCnst.Roll, roll);
            Utils.Set(data.Chanels, eCnst.Yaw, yaw);
            Utils.Set(data.Chanels, eCnst.Pitch, pitch);
            Utils.Set(data.Chanels, eCnst.Temperature, temperature);
            Utils.Set(data.Chanels, eCnst.Heading, heading);
        }

        /// <summary>
        /// BinaryWriter writes little-endian, so a[b] becomes the low 16 bits of the float's bit
        /// pattern and a[b + 1] the high 16 bits.
        /// </summary>
        float GetFloat(ushort[] a, int b)
        {
            using (System.IO.BinaryWriter binWriter = new System.IO.BinaryWriter(new System.IO.MemoryStream()))
            {
                System.IO.BinaryReader binReader = new System.IO.BinaryReader(binWriter.BaseStream);
                binWriter.Write(a[b]);
                binWriter.Write(a[b + 1]);
                // Rewinding is required because the reader shares the writer's stream and would
                // otherwise start at its end.
                binWriter.BaseStream.Position = 0;
                return binReader.ReadSingle();
            }
        }
        float Sin(double a)
        {
            return (float)Math.Sin(a);
        }
        float Cos(double a)
        {
            return (float)Math.Cos(a);
        }
        float Asin(double a)
        {
            return (float)Math.Asin(a);
        }
        float Acos(double a)
        {
            return (float)Math.Acos(a);
        }

        float Atan(double a)
        {
            return (float)Math.Atan(a);
        }

        float Sqrt(double a)
        {
            return (float)Math.Sqrt(a);
        }

        void CalculateAngles(float accz, float accy, float accx, float magz, float magy, float magx, float rawTemperature)
        {
            float pi = 3.1415927f;
            float halfPi = 1.5707964f;
            // Normalising makes the pitch and roll math independent of scale; an all-zero vector
            // gives NaN here.
            float G = Sqrt(accz * accz + accy * accy + accx * accx);
            float accXg = accx / G;
            float accYg = accy / G;
            float accZg = accz / G;

            float Fval = Sqrt(2) / 2;
            // All three branches equal acos(-x). The asin form is used beyond ±0.7071. Example:
            // accXg = 0 gives acos(0) = π/2, which is 90°. If rounding pushes accXg past ±1, no
            // branch matches and pitch keeps its old value.
            if (accXg <= 1 && accXg > Fval)
                pitch = pi - Asin(Sqrt(1 - accXg * accXg));
            if (!(accXg > Fval) && !(accXg < -Fval))
                pitch = Acos(-accXg);
            if (!(accXg >= -Fval) && !(accXg < -1))
                pitch = Asin(Sqrt(1 - accXg * accXg));

            float cosPitch = Cos(pitch);
            float sinPitch = Sin(pitch);
            // These act as the cosine and sine of roll. When sinPitch is zero, at 0° or 180°, they
            // become infinite.
            float rollY = -accYg / sinPitch;
            float rollZ = accZg / sinPitch;
            pitch = pitch * 180 / pi;

            // The base angle in [0, π/2] comes from |rollZ|. The sign tests below place it in a
            // quadrant.
            float q = rollZ < 0 ? -rollZ : rollZ;
            if (q <= 1 && q > Fval) roll = halfPi - Acos(q);
            if (q <= Fval && q >= 0) roll = Asin(q);
            if (rollZ >= 0 && rollY == 0) roll = halfPi;
            if (rollZ >= 0 && rollY < 0) roll = pi - roll;
            if (!(rollZ >= 0) && !(rollY >= 0)) roll = pi + roll;
            if (rollZ < 0 && rollY == 0) roll = 3 * halfPi;
            // Example: rollZ = -0.5 and rollY = 0.5 give a base of π/6, then 2π - π/6, which is
            // 330°.
            if (!(rollZ >= 0) && rollY > 0) roll = 2 * pi - roll;
            roll = roll * 180 / pi;
            if (roll > 360) roll -= 360;

            // This uses the unnormalised values, since only their ratios matter. It then
            // tilt-compensates the second vector and applies the same quadrant mapping.
            float tiltZ = -Atan(accz / accx);
            float tiltY = Atan(accy * Cos(tiltZ) / accx);
            float t = -(magz * Cos(tiltZ) + magx * Sin(tiltZ));
            float u = (magz * Sin(tiltZ) - magx * Cos(tiltZ)) * Sin(tiltY) + magy * Cos(tiltY);
            q = (t >= 0 ? t : -t) / Sqrt(t * t + u * u);
            if (q <= 1 && q > Fval) heading = halfPi - Acos(q);
            if (q <= Fval && q >= 0) heading = Asin(q);
            if (t >= 0 && u == 0) heading = halfPi;
            if (!(t < 0) && u < 0) heading = pi - heading;
            if (t < 0 && u < 0) heading = pi + heading;
            if (t < 0 && u == 0) heading = 3 * halfPi;
            if (t < 0 && !(u <= 0)) heading = 2 * pi - heading;
            heading = heading * 180 / pi;
            if (heading > 360) heading -= 360;

            // This rotates the second vector by the roll and pitch terms found above.
            t = -magz * rollY - magy * rollZ;
            u = -(magz * rollZ - magy * rollY) * cosPitch - magx * sinPitch;
            q = (t >= 0 ? t : -t) / Sqrt(t * t + u * u);
            if (q <= 1 && q > Fval) yaw = halfPi - Acos(q);
            if (q <= Fval && q >= 0) yaw = Asin(q);
            if (!(t < 0) && u == 0) yaw = halfPi;
            if (!(t < 0) && u < 0) yaw = pi - yaw;
            if (!(t >= 0) && u < 0) yaw = pi + yaw;
            if (!(t >= 0) && u == 0) yaw = 3 * halfPi;
            if (!(t >= 0) && !(u <= 0)) yaw = 2 * pi - yaw;
            yaw = yaw * 180 / pi;
            if (yaw > 360) yaw -= 360;

            // Example: raw 0 gives 17670 / 52.56 + 20, about 356.2.
            temperature = (rawTemperature + 17670f) / 52.56f + 20f;
        }

    }
}
