/*
 * A registration plugin that writes measurements from each incoming data packet to a text file.
 * StartRegistring picks the file name and removes any old file with that name. StartRecord then
 * resets the state and opens the file with a header. ChannelsCalculated smooths four channel
 * signals on each packet, updates the integrator values, and writes a semicolon-separated row for
 * each packet whose dt is a multiple of ten. StopRecord writes the closing lines and closes the
 * file. StartRecord must run before ChannelsCalculated, because it allocates channelSignals.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Plugins
{
    /// <summary>
    /// State carried from one packet to the next; StartRecord resets most of these fields, but
    /// lastPacketTime and lastIntegratorSpeed keep their values across records.
    /// </summary>
    public class CaltevexGks75_2013 : BasePlugin
    {
        // признак того, что цикл регистрации закончен
        bool recordFinished;
        // Последняя насчитанная отметка от начала регистрации
        double lastDistance;
        // Последняя насчитанная отметка от начала регистрации в часах
        double lastHours;
        // последнее измеренное смещение бегунка магнита в долях
        double lastMagnetOffset;
        // Последняя вычисленная скорость ТС в километрах в час
        double lastSpeed;
        // последняя измеренная скорость интегратора в долях
        double lastIntegratorSpeed;
        // Последней масштабированное по каналу 4 воздействие на интегратор(ошибка плюс компенсирующее).
        double lastIntegratorInput;
        // Последняя вычисленная путевая скорость лента в миллиметрах в час
        double lastTapeSpeed;
        // массив сигналов по каналам
        float[] channelSignals;
        // Собранные разными каналами данные
        System.IO.StreamWriter dataWriter;
        // Имя файла с данными
        string dataFileName;
        // Код расстояния датчика от первичного вала коробки("Нейтраль" -> 0, "После включения первичная включена в промежпут. валы" -> 1) 
        int sensorPositionCode;
        // признак того,что НУ определено 
        bool zeroDefined;
        // Метка времени последнего обработанного пакета
        int lastPacketTime;

        public override void StartRegistring()
        {
            // StartRecord opens this path in append mode, so deleting an existing file makes the
            // record start empty; if the delete fails, the error is swallowed and new rows are
            // appended to the old content.
            dataFileName = Registrator.NewDataFileName;
                
            if (File.Exists(dataFileName))
                try { File.Delete(dataFileName); }
                catch { }
        }

        double GetChannelValue(int c, float[] e)
        {
            // Looks up the raw index by the name "p{c}RAW", then multiplies by 7.77, subtracts the
            // channel's Bias and divides by K; for example, raw 100, Bias 77 and K 7 give (777 −
            // 77) / 7 = 100.
            return (e[Registrator.GetIndex("p" + c.ToString() + "RAW")] * 7.77 - Registrator.ChannelAttribute("p" + c.ToString(), "Bias")) / Registrator.ChannelAttribute("p" + c.ToString(), "K");
        }

        double CalcIntegratorInput(double b, double c, double d, int e)
        {
            // Each branch maps b and c through ApproxData.FindValue with a pair of these scale
            // arrays, takes the difference, scales it and divides by d times 100 or 10; with d = 0
            // the double division gives an infinite or NaN result rather than an exception.
            double[] scale100 = new double[2] { 0, 100 };
            double[] scale10 = new double[2] { 0, 10 };
            double[] scale20 = new double[3] { 0, 10, 20 };
            double[] scale90 = new double[7] { 0, 15, 30, 45, 60, 75, 90 };

            if (e == 2)
                return (ApproxData.FindValue(scale90, scale20, b) - ApproxData.FindValue(scale20, scale10, c)) * 0.99285 / (100 * d) * 360;
            if (e == 1)
                return (ApproxData.FindValue(scale20, scale10, c) - ApproxData.FindValue(scale10, scale100, b)) * 0.07143 / (10 * d) * 360;

            // Any e other than 1 or 2, including the -10 passed by ChannelsCalculated, takes this
            // branch, which uses channel p1's Bias.
            return (ApproxData.FindValue(scale10, scale100, c) - Registrator.ChannelAttribute("p1", "Bias")) * 1.0055 / (10 * d) * 360;
        }

        public override void StartRecord()
        {
            recordFinished = false;
            try
            {
                // When a protocol name is set and that file exists in the Protocols folder,
                // Protocol is replaced by the file's text (code page 1251), so the header line
                // below records the content instead of the name.
                if ((Registrator.Protocol != "") && (File.Exists(Registrator.HomePath + @"\Protocols\" + Registrator.Protocol)))
                    Registrator.Protocol = File.ReadAllText(Registrator.HomePath + @"\Protocols\" + Registrator.Protocol, System.Text.Encoding.GetEncoding(1251));
                lastDistance = 0;
                lastHours = 0;
                // The magnet offset and speed start from the base values p5 and p4, so the first
                // packets are compared against that baseline.
                lastMagnetOffset = Registrator.BaseData.p5;
                lastSpeed = Registrator.BaseData.p4;
                lastIntegratorInput = 0;
                lastTapeSpeed = 0;
                channelSignals = new float[4];
                dataWriter = new StreamWriter(dataFileName, true, System.Text.Encoding.GetEncoding(1251));
                dataWriter.WriteLine("Начало регистрации " + DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") + " protocol " + Registrator.Protocol);
                dataWriter.WriteLine("t(час) v(км/ч) L(мм) р5 а0 а1 а2 а3 р8 р9 r10_2 R11_1 Передача Start");
                dataWriter.Flush();
            }
            catch (Exception exc)
            {
                // A failure anywhere in the block only shows this message, and dataWriter may stay
                // unset; the other methods check it for null before writing.
                MessageBox.Show("Невозможно создать протокол регистрации. File.name = " + dataFileName + " Менеджер текущих установок.");
            }
        }

        public override void StopRecord()
        {
            try
            {
                if (dataWriter != null)
                {
                    dataWriter.WriteLine("Регистрация закончилась успешно");
                    // The closing line wraps the PToDigLog output between "*all" and "*".
                    dataWriter.WriteLine("*all" + PToDigLog("испытание " + DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") + " protocol " + Registrator.Protocol) + "*");
                    dataWriter.Flush();
                    dataWriter.Close();
                }
            }
            catch (Exception exc)
            {
            }
        }

        string GetChamberCode()
        {
            // Reads the file, takes the line after the first "Start" line, then lets the second
            // space-separated token of the last line starting with "Contrcode" replace it; any
            // exception, such as no Start line or a missing file, returns "".
            string result = "";
            try
            {
                string[] lines = System.IO.File.ReadAllLines(Registrator.ChamberCodeFilePath);
                int pos = 0;
                while (lines[pos] != "Start")
                    ++pos;

                result += lines[pos + 1];
                foreach (var line in lines)
                    if (line.StartsWith("Contrcode"))
                        result = line.Split(new char[] { ' ' })[1];
            }
            catch
            {
                result = "";
            }

            return result;
        }

        void WriteLog(string g)
        {
            if (dataWriter != null)
            {
                dataWriter.WriteLine(g);
                dataWriter.Flush();
            }
        }

        string FormatTail(ushort[] a, int b, int c, DateTime d, int e)
        {
            // Builds a tab-prefixed tail with t and v rounded to three places (for example,
            // 1.23456 becomes "1.235"); the hardness string is added only once L reaches ProbeLen,
            // since a null concatenates as empty.
            return "\t" + Math.Round(Registrator.BaseData.t, 3).ToString() + "\t" + Math.Round(Registrator.BaseData.v, 3).ToString() + "\t" + ((Registrator.BaseData.L < MTP_43_Control.ProbeLen) ? null : Registrator.HexPar.GetHardnessInMPaAsString());
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            try
            {
                // The shared registrator state is updated before the finished check, so it stays
                // current even when no rows are written.
                Registrator.UpdateChannelsCalculated(data, raw);
                if (recordFinished)
                    return;

                if (Registrator.ProbeType == 2)
                {
                    // Exponential smoothing keeps 0.6 of the old value and adds 0.4 of the new
                    // sample; an old value of 10 and a sample of 20 give 14. For this probe type,
                    // no row is written.
                    for (int i = 0; (i < 4); ++i)
                        channelSignals[i] = (float)(0.6 * channelSignals[i] + (0.4 * (GetChannelValue(i, raw.raw) - Registrator.ChannelsBias[Registrator.SelectedChamber, i]) / Registrator.ChannelsK[i]));

                    return;
                }
                // On a parse failure, TryParse sets lastMagnetOffset to 0 and lastTapeSpeed keeps
                // its previous value.
                if (double.TryParse(Registrator.GetInUseData("p5"), out lastMagnetOffset))
                {
                    lastTapeSpeed = lastMagnetOffset - Registrator.BaseData.p5;
                }
                // Smoothing and the integrator update run once per distinct packet time, but a
                // repeated dt can still reach the row-writing step.
                if ((raw.dt != lastPacketTime))
                {
                    lastPacketTime = (int)raw.dt;

                    // This path reads raw indices 10 to 13 directly instead of looking them up by
                    // channel name.
                    for (int i = 0; (i < 4); ++i)
                        channelSignals[i] = (float)(0.6 * channelSignals[i] + 0.4 * ((double)raw.raw[10 + i] * 7.77 - Registrator.ChannelAttribute("p" + i.ToString(), "Bias")) / Registrator.ChannelAttribute("p" + i.ToString(), "K"));
                    int speedDirection; double ma8;
                    // A speed below 1 in magnitude counts as no direction: -0.5 gives 0, and -3
                    // gives -1.
                    if ((Math.Abs(lastSpeed) < 1))
                        speedDirection = 0;
                    else
                        speedDirection = (lastSpeed < 0) ? -1 : 1;

                    // Because ma8 is a local variable, a failed parse leaves lastIntegratorSpeed
                    // unchanged.
                    if (double.TryParse(Registrator.GetInUseData("p8"), out ma8))
                        lastIntegratorSpeed = ma8;

                    // p9 is parsed only to check that it is valid; the calculation uses
                    // BaseData.p9.
                    if (double.TryParse(Registrator.GetInUseData("p9"), out double _))
                    {
                        lastIntegratorInput = CalcIntegratorInput(lastIntegratorSpeed, Registrator.BaseData.p9, speedDirection, -10);
                    }
                }
                // Rows are written only for packets whose dt is a multiple of ten; for example, 20
                // is written and 25 is not.
                if ((raw.dt % 10) != 0)
                    return;
                if (dataWriter != null)
                {
                    // The raw[9] field gains StartPoint × 400 only for probe type 0, and only
                    // while the sum of smoothed channels 2 and 3 is within 500 of the value
                    // derived from the cosines of lastSpeed and p4 in degrees. The chamber code
                    // file is reread for every row.
                    dataWriter.Write(
                        DateTime.Now.ToString("HH:mm:ss") + "; " +
                        Registrator.BaseData.t.ToString("0.000") + "; " +
                        Registrator.BaseData.v.ToString("0.00") + "; " +
                        Registrator.BaseData.L.ToString("0.0") + "; " +
                        Registrator.BaseData.p5.ToString("0.00000000") + "; " +
                        raw.raw[0].ToString() + "; " +
                        raw.raw[1].ToString() + "; " +
                        raw.raw[2].ToString() + "; " +
                        raw.raw[3].ToString() + "; " +
                        Registrator.BaseData.p8.ToString("0.00000000") + "; " +
                        Registrator.BaseData.p9.ToString("0.000000") + "; " +
                        raw.raw[8] + "; " +
                        (raw.raw[9] + (((Registrator.ProbeType == 0) && (Math.Abs((channelSignals[2] + channelSignals[3]) - (((29800.0 * Math.Cos((Math.PI * lastSpeed) / 180)) / Math.Cos((Math.PI * Registrator.BaseData.p4) / 180)) - 29800)) < 500)) ? ((long)(Registrator.StartPoint * 400)) : 0)) + "; " +
                        raw.raw[10] + "; " +
                        raw.raw[11] + "; " +
                        GetChamberCode() + ";" +
                        (((Registrator.HexPar.VR != 0) && Registrator.HexPar.JamPassed) ? ("; " + Registrator.HexPar.JamCounter.ToString()) : ""));

                    // Probe types other than 0 get one more column: p7 relative to
                    // StartDefinition.
                    if ((Registrator.ProbeType != 0))
                        dataWriter.Write("; " + (Registrator.BaseData.p7 - Registrator.StartDefinition).ToString("0.00"));
                    dataWriter.WriteLine(FormatTail(raw.raw.Select(v => (ushort)v).ToArray(), (int)raw.dt, 0, DateTime.Now, 0x7e1));
                    dataWriter.Flush();
                }
                // Updated only on packets that pass the multiple-of-ten check, whether or not a
                // writer is open.
                lastDistance = Registrator.BaseData.L;
            }
            catch (Exception exc)
            {
                // Each exception is appended to Mistakes with the data file name instead of
                // stopping packet processing.
                Registrator.Mistakes += string.Format("file name {0}\n{1}", dataFileName, exc.Message);
            }
        }

        private sealed class SignalState
        {
            public float First;
            public float Second;

            internal bool Update(float value, int index)
            {
                return true;
            }
        }
    }
}
