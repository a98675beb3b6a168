/*
 * Fills an InclinometerCalibrationDocument from the calibration data that InsLorneLio reads from
 * Filename. Serial number, date and the alpha and beta warps come straight from that reader;
 * deltas, zeros, amplitudes and common deltas come from the MinTar11 it builds, with minTar.A
 * feeding AccelValues and minTar.F feeding FerroValues. Only accelerometer temperature polynomial
 * constants are copied. An InvalidCLBException anywhere in the sequence is wrapped in a
 * SerializerException, and the document may already be partly filled when that happens.
 */
namespace ValsaRel.Serializer
{
    internal class InclinometerCalibrationClbSerializer : AbstarctDocumentSerializer
    {
        public override void Deserialize(InclinometerCalibrationDocument doc)
        {
            try
            {
                var x = new InsLorneLio(Filename);
                DeserializeSummaryData(x, doc);
                DeserializeWarps(x, doc);

                // Each flag is the negation of the matching IsSet property, so a reader whose
                // accelerometer deltas are not set passes true as the first argument, and one with
                // both sets present passes false, false.
                MinTar11 minTAr = x.BuildMinTar(!x.IsAxelerometersDeltaSet, !x.IsFerrozondsDeltaSet);
                DeserializeDeltas(minTAr, doc);
                DeserializeZeros(minTAr, doc);
                DeserializeAmplitudes(minTAr, doc);
                DeserializeCommonDeltas(minTAr, doc);
                DeserializeTemperatureCalibrationResult(x, doc);
            }
            catch (InvalidCLBException e)
            {
                // Only InvalidCLBException is wrapped; other exceptions, including an
                // ArgumentException from the temperature copy, leave this method unchanged.
                throw new SerializerException(e);
            }
        }

        /// <summary>
        /// Warp alpha and beta values are copied per axis for both sensor groups; the reader spells
        /// the beta members as Betta.
        /// </summary>
        private static void DeserializeWarps(InsLorneLio ins, InclinometerCalibrationDocument doc)
        {
            doc.AccelValues.Warps.Alpha.X = ins.WarpAlphaAX;
            doc.AccelValues.Warps.Alpha.Y = ins.WarpAlphaAY;
            doc.AccelValues.Warps.Alpha.Z = ins.WarpAlphaAZ;

            doc.FerroValues.Warps.Alpha.X = ins.WarpAlphaFX;
            doc.FerroValues.Warps.Alpha.Y = ins.WarpAlphaFY;
            doc.FerroValues.Warps.Alpha.Z = ins.WarpAlphaFZ;

            doc.AccelValues.Warps.Beta.X = ins.WarpBettaAX;
            doc.AccelValues.Warps.Beta.Y = ins.WarpBettaAY;
            doc.AccelValues.Warps.Beta.Z = ins.WarpBettaAZ;

            doc.FerroValues.Warps.Beta.X = ins.WarpBettaFX;
            doc.FerroValues.Warps.Beta.Y = ins.WarpBettaFY;
            doc.FerroValues.Warps.Beta.Z = ins.WarpBettaFZ;
        }

        private static void DeserializeSummaryData(InsLorneLio ins, InclinometerCalibrationDocument doc)
        {
            doc.CalibrationDateTime = ins.Date;
            doc.SerialNumber = ins.Serial;
        }

        /// <summary>
        /// The reader's member names give row then axis: dXy lands in DeltaX.Y and dZx in DeltaZ.X,
        /// so all nine cells of each three by three delta set are copied for both groups.
        /// </summary>
        private static void DeserializeDeltas(MinTar11 minTar, InclinometerCalibrationDocument doc)
        {
            doc.AccelValues.Deltas.DeltaX.X = minTar.A.dXx;
            doc.AccelValues.Deltas.DeltaX.Y = minTar.A.dXy;
            doc.AccelValues.Deltas.DeltaX.Z = minTar.A.dXz;

            doc.AccelValues.Deltas.DeltaY.X = minTar.A.dYx;
            doc.AccelValues.Deltas.DeltaY.Y = minTar.A.dYy;
            doc.AccelValues.Deltas.DeltaY.Z = minTar.A.dYz;

            doc.AccelValues.Deltas.DeltaZ.X = minTar.A.dZx;
            doc.AccelValues.Deltas.DeltaZ.Y = minTar.A.dZy;
            doc.AccelValues.Deltas.DeltaZ.Z = minTar.A.dZz;

            doc.FerroValues.Deltas.DeltaX.X = minTar.F.dXx;
            doc.FerroValues.Deltas.DeltaX.Y = minTar.F.dXy;
            doc.FerroValues.Deltas.DeltaX.Z = minTar.F.dXz;

            doc.FerroValues.Deltas.DeltaY.X = minTar.F.dYx;
            doc.FerroValues.Deltas.DeltaY.Y = minTar.F.dYy;
            doc.FerroValues.Deltas.DeltaY.Z = minTar.F.dYz;

            doc.FerroValues.Deltas.DeltaZ.X = minTar.F.dZx;
            doc.FerroValues.Deltas.DeltaZ.Y = minTar.F.dZy;
            doc.FerroValues.Deltas.DeltaZ.Z = minTar.F.dZz;
        }

        /// <summary>
        /// Zero offsets x0, y0 and z0 map to Zeros.X, Y and Z.
        /// </summary>
        private static void DeserializeZeros(MinTar11 minTar, InclinometerCalibrationDocument doc)
        {
            doc.AccelValues.Zeros.X = minTar.A.x0;
            doc.AccelValues.Zeros.Y = minTar.A.y0;
            doc.AccelValues.Zeros.Z = minTar.A.z0;

            doc.FerroValues.Zeros.X = minTar.F.x0;
            doc.FerroValues.Zeros.Y = minTar.F.y0;
            doc.FerroValues.Zeros.Z = minTar.F.z0;
        }

        /// <summary>
        /// The _p members fill Positive and the _m members fill Negative amplitudes, per axis.
        /// </summary>
        private static void DeserializeAmplitudes(MinTar11 minTar, InclinometerCalibrationDocument doc)
        {
            doc.AccelValues.Amplitudes.Positive.X = minTar.A.ax_p;
            doc.AccelValues.Amplitudes.Positive.Y = minTar.A.ay_p;
            doc.AccelValues.Amplitudes.Positive.Z = minTar.A.az_p;

            doc.AccelValues.Amplitudes.Negative.X = minTar.A.ax_m;
            doc.AccelValues.Amplitudes.Negative.Y = minTar.A.ay_m;
            doc.AccelValues.Amplitudes.Negative.Z = minTar.A.az_m;

            doc.FerroValues.Amplitudes.Positive.X = minTar.F.ax_p;
            doc.FerroValues.Amplitudes.Positive.Y = minTar.F.ay_p;
            doc.FerroValues.Amplitudes.Positive.Z = minTar.F.az_p;

            doc.FerroValues.Amplitudes.Negative.X = minTar.F.ax_m;
            doc.FerroValues.Amplitudes.Negative.Y = minTar.F.ay_m;
            doc.FerroValues.Amplitudes.Negative.Z = minTar.F.az_m;
        }

        private static void DeserializeCommonDeltas(MinTar11 minTar, InclinometerCalibrationDocument doc)
        {
            doc.AccelValues.CommonDelta = minTar.A.d;
            doc.FerroValues.CommonDelta = minTar.F.d;
        }

        private static void DeserializeTemperatureCalibrationResult(InsLorneLio ins, InclinometerCalibrationDocument doc)
        {
            // ConvertAll casts each element to double into a new array, and CopyTo writes it into
            // the existing destination from index 0. The destination must hold at least as many
            // elements or CopyTo throws ArgumentException; a longer destination keeps its old
            // tail, e.g. four constants copied into a six-slot array overwrite indices 0 to 3 and
            // leave 4 and 5 unchanged.
            System.Array.ConvertAll(ins.TemperatureAX, val => (double)val).CopyTo(doc.AccelValues.TemperatureCalibrationResult.X.TempPolynomialConstants, 0);
            System.Array.ConvertAll(ins.TemperatureAY, val => (double)val).CopyTo(doc.AccelValues.TemperatureCalibrationResult.Y.TempPolynomialConstants, 0);
            System.Array.ConvertAll(ins.TemperatureAZ, val => (double)val).CopyTo(doc.AccelValues.TemperatureCalibrationResult.Z.TempPolynomialConstants, 0);
        }
    }
}
