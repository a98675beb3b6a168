/*
 * Derives two channels per frame from a channel map and a raw frame. A step count from raw byte
 * 0x0F is written as WORK_DIRECTION, and an angle computed from sensor and calibration channels is
 * written as WPR. getChannel turns any absent channel into 0. Two fields carry state between
 * calls: lastDirectionValue, and startMileage, which holds the previous WPR and sets the next
 * frame's workAngle, so frames must arrive in order. ProcessData does nothing.
 */
using System;

namespace Brideno.HorizProcessors
{
    public class GGP_90_A2 : HorizDataProcessor
    {
        double startMileage = 0;
        ushort lastDirectionValue = 0;

        /// <summary>
        /// Channels are stored under a "DATA_" prefix, so getChannel("KLIRENCE", d) reads
        /// "DATA_KLIRENCE" and gives 0 when that key is absent.
        /// </summary>
        private double getChannel(string name, RegistredData data)
        {
            string key = "DATA_" + name;
            if (data.Chanels.ContainsKey(key))
                return data.Chanels[key];
            return 0;
        }
        private double cos(double grad)
        {
            return Math.Cos((grad / 180) * Math.PI);
        }
        private double asin(double a)
        {
            return Math.Asin(a) * 180d / Math.PI;
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            UInt16 directionRaw = raw.DataB[0x0F];
            if (directionRaw != 0)
            {
                ushort direction = directionRaw;
                // Wrap-around adds 0x4000: with last 200 and new 10, direction is 16394 and the
                // delta is 16194.
                if (direction < lastDirectionValue) { direction += 0x4000; }
                ushort workDirection = (ushort)(direction - lastDirectionValue);
                data.Chanels["WORK_DIRECTION"] = workDirection;
            }
            // A zero reading writes no WORK_DIRECTION but still resets the stored value to 0, so
            // the next nonzero reading gives a delta from 0.
            lastDirectionValue = directionRaw;

            double TSENSOR_SIDE = getChannel("TSENSOR_SIDE", data) / 2d;
            double F = getChannel("TSENSOR_FRONT", data);
            double B = getChannel("TSENSOR_BACK", data);
            double TWPR = getChannel("TWPR", data);
            double H_FORWARD_H_CORRECT = getChannel("H_FORWARD_H_CORRECT", data);
            double H_BACKWARD_H_CORRECT = getChannel("H_BACKWARD_H_CORRECT", data);
            double H_LEFT_LEFT_SENSOR_CORRECT = getChannel("H_LEFT_LEFT_SENSOR_CORRECT", data);
            double W_FORWARD_H_CORRECT_W = getChannel("W_FORWARD_H_CORRECT_W", data);
            double W_BACKWARD_H_CORRECT_W = getChannel("W_BACKWARD_H_CORRECT_W", data);
            double W_LEFT_LEFT_SENSOR = getChannel("W_LEFT_LEFT_SENSOR", data);
            double BOOM_H = getChannel("BOOM_H", data);
            double L = getChannel("TSENSOR_LEFT", data) / 2d;
            double H_LEFT_LEFT_SENSOR_CORRECT_A = getChannel("H_LEFT_LEFT_SENSOR_CORRECT_A", data);
            double W_RIGHT_RIGHT_SENSOR = getChannel("W_RIGHT_RIGHT_SENSOR", data);
            double R = getChannel("TSENSOR_RIGHT", data) / 2d;
            double H_BACKWARD_H_CORRECT_A = getChannel("H_BACKWARD_H_CORRECT_A", data);
            double H_RIGHT_RIGHT_SENSOR_CORRECT = getChannel("H_RIGHT_RIGHT_SENSOR_CORRECT", data);
            double KLIRENCE = getChannel("KLIRENCE", data);
            double H_RIGHT_RIGHT_SENSOR_CORRECT_A = getChannel("H_RIGHT_RIGHT_SENSOR_CORRECT_A", data);

            double angleLeft = TSENSOR_SIDE + L;
            // Brings the angle into 0..360, e.g. -30 becomes 330; the bounds 0 and 360 themselves
            // stay unchanged.
            while (angleLeft < 0) { angleLeft += 360; }
            while (angleLeft > 360) { angleLeft -= 360; }
            double correctionLeft;
            // Elliptic weighting with 8100 = 90 squared is 0 at 0, 180 and 360, +A at 90 and -A at
            // 270; at 135 it is about 0.866A. The sqrt argument stays non-negative across 0..360.
            if (angleLeft > 180)
                correctionLeft = -H_LEFT_LEFT_SENSOR_CORRECT_A * Math.Sqrt(1 - Math.Pow(angleLeft - 270, 2) / 8100);
            else
                correctionLeft = H_LEFT_LEFT_SENSOR_CORRECT_A * Math.Sqrt(1 - Math.Pow(90 - angleLeft, 2) / 8100);

            // Blends the two calibrations by BOOM_H: 120 gives the W value and 25 gives the H
            // value, since 120-25 = 95.
            double LEFT_LEFT_S_W = W_LEFT_LEFT_SENSOR - (W_LEFT_LEFT_SENSOR - H_LEFT_LEFT_SENSOR_CORRECT) * (120 - BOOM_H) / 95;
            double deltaH = TWPR - (LEFT_LEFT_S_W + correctionLeft);
            double baseH = W_RIGHT_RIGHT_SENSOR + H_RIGHT_RIGHT_SENSOR_CORRECT_A * (BOOM_H - 25) / 95;

            double angleRight = TSENSOR_SIDE + R;
            while (angleRight < 0) { angleRight += 360; }
            while (angleRight > 360) { angleRight -= 360; }
            double correctionRight;
            if (angleRight > 180)
                correctionRight = -H_BACKWARD_H_CORRECT_A * Math.Sqrt(1 - Math.Pow(angleRight - 270, 2) / 8100);
            else
                correctionRight = H_BACKWARD_H_CORRECT_A * Math.Sqrt(1 - Math.Pow(90 - angleRight, 2) / 8100);

            // Uses the previous frame's WPR: below 90 it gives its absolute value, 90..180 gives
            // 180 minus it (150 gives 30), and above 180 it stays 0.
            double workAngle = 0;
            if (startMileage >= 90)
            {
                if (startMileage <= 180)
                    workAngle = Math.Abs(180 - startMileage);
            }
            else
                workAngle = Math.Abs(startMileage);

            double sideCorrection = correctionRight * cos(workAngle);
            double FORWARD_H_W = W_FORWARD_H_CORRECT_W - (W_FORWARD_H_CORRECT_W - H_FORWARD_H_CORRECT) * (120 - BOOM_H) / 95;
            double BACKWARD_H_W = W_BACKWARD_H_CORRECT_W - (W_BACKWARD_H_CORRECT_W - H_BACKWARD_H_CORRECT) * (120 - BOOM_H) / 95;

            double deltaF = F - FORWARD_H_W;
            double deltaB = B - BACKWARD_H_W;
            double deltaW = Math.Sqrt(deltaF * deltaF + deltaB * deltaB) - sideCorrection + KLIRENCE;
            double baseW = H_RIGHT_RIGHT_SENSOR_CORRECT + H_BACKWARD_H_CORRECT_A * (BOOM_H - 25) / 95;

            // Math.Asin returns NaN for ratios outside -1..1, and that NaN carries through into
            // WPR.
            double SIGNED_ANGLE = asin(deltaH / baseH);
            double ALPHA_H = 90 - Math.Abs(SIGNED_ANGLE);
            double ALPHA_W = asin(deltaW / baseW);

            // ALPHA_H is kept when it is at least 45 degrees; otherwise the W-based angle is used.
            if (ALPHA_H >= 45)
                startMileage = ALPHA_H;
            else
                startMileage = ALPHA_W;

            if (!(SIGNED_ANGLE <= 0))
                startMileage = 180 - startMileage;

            // Truncates toward zero to half-degree steps: 37.8 becomes 75.6, then 75, then 37.5.
            startMileage = (int)(startMileage * 2);
            startMileage /= 2;
            data.Chanels["WPR"] = startMileage;
        }

        public override void ProcessData(RegData rd, HorizDeviceSettings s)
        {
        }
    }
}
