/*
 * Computes per-interval heat and water values for a recording session and writes them onto the
 * interval record as numbered event values. WritingInterval reads the measured inputs and turns
 * them into a hash-based GUID. It then loads matching calc_interval/calc_result XML pairs through
 * cJml, iterates the channel 6 correction, adjusts zero pressures and writes the derived channels.
 * It also keeps running counters in instance fields, so their totals carry across intervals.
 * AfterWriteInterval passes the result of JMLXml.CheckMissingIntervals for the written file, or 1
 * when the file is absent, to SendInAuthorization. Both methods read the shared Config.Instance.
 */
using System;
using System.Windows.Forms;
using Brideno.Devices;
using Brideno.Config;
using Brideno.Registration;

namespace Brideno.Plugins
{
  public class JMLPlugin : BasePlugin
  {
    private int[] _channelCodes;
    private double[] _archiveValues;
    private int _k1Sum;    // для расхода ч/х с учётом длительности дискрета
    private int _k2Sum;    // для расхода тепла/горяч
    /// <summary>
    /// Hours accumulated since the last totalising step; each interval adds periodSec/3600, and the
    /// field resets to 0 once it reaches 1.0.
    /// </summary>
    private double _recalcTime;

    public override void AfterWriteInterval(string fileName, IntervalInfo info, RecSession session)
    {
      if (Config.Instance.CurrentDisk == null) return;
      int period = Config.Instance.CurrentDisk.Params.Frequency.ToSec();

      // Expected records per archive interval by integer division: 3600 s over a 60 s frequency
      // gives 60, a remainder is dropped, and a zero period throws DivideByZeroException.
      int howMany = Config.Instance.CurrentCollectParams.ArchiveInterval.ToSec() / period;
      double missing = System.IO.File.Exists(fileName) ? JMLXml.CheckMissingIntervals(fileName, howMany) : 1;

      SendInAuthorization(missing, "APP_ID_PLACEHOLDER");
    }

    public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
    {
      int period = Config.Instance.CurrentDisk.Params.Frequency.ToSec();
      // Period in hours, e.g. 60 s gives 60/3600 ≈ 0.016667; it goes to event 220 and into the key
      // below.
      double timeinterval = period / 3600.0;
      info.SetEventValue(220, timeinterval);

      double T11 = info.GetEventValue(DI1Event);
      double P11 = info.GetEventValue(DI2Event);
      double V1 = info.GetEventValue(DI3Event);
      double V2 = info.GetEventValue(DI4Event);
      double M1 = info.GetEventValue(1321);
      double M2 = info.GetEventValue(1323);
      double H1 = info.GetEventValue(1322);
      double H2 = info.GetEventValue(1324);

      double T12 = info.GetEventValue(2);
      double P12 = info.GetEventValue(4);
      double T21 = info.GetEventValue(6);
      double P21 = info.GetEventValue(8);
      double T22 = info.GetEventValue(10);
      double P22 = info.GetEventValue(12);

      int k1c1 = (int)info.GetEventValue(1239);  //K1 канал 1
      int k1l1 = (int)info.GetEventValue(1240);

      int inn = Convert.ToInt32(Config.Instance.CurrentSystem.Number);
      // Joins the serial, the system number and every calculation input with underscores, several
      // of them rounded to 4 decimals, so identical inputs give the same key and the same file
      // names.
      string calcGuid = Validator.SerNum + "_" + inn + "_" + str(H1, false) + "_" + str(H2, false) + "_" + str(M1) + "_" + str(M2) + "_" + str(Math.Round(info.GetEventValue(43), 4)) + "_" + str(Math.Round(info.GetEventValue(44), 4)) + "_" + str(Math.Round(info.GetEventValue(41), 4)) + "_" + str(Math.Round(info.GetEventValue(42), 4)) + "_" + str(timeinterval) + "_" + str(Math.Round(info.GetEventValue(39), 4)) + "_" + str(Math.Round(info.GetEventValue(40), 4)) + "_" + str(T11) + "_" + str(T12) + "_" + str(T21) + "_" + str(T22) + "_" + str(P11) + "_" + str(P12) + "_" + str(P21) + "_" + str(P22) + "_" + str(V1) + "_" + str(V2);
      string hash = ComputeHash(calcGuid).ToUpper();
      // Lays the first 32 characters of the upper-case hash out as 8-4-4-4-12; a shorter hash
      // makes Substring throw.
      string guid = "" + hash.Substring(0, 8) + "-" + hash.Substring(8, 4) + "-" + hash.Substring(12, 4) + "-" + hash.Substring(16, 4) + "-" + hash.Substring(20, 12);

      string[] nextocjml = new string[2];

      double xb1 = 0;
      double xb2 = 0;
      double a1 = 0;
      double a2 = 0;
      double q1 = 0;
      double q2 = 0;
      double w1 = 0;
      double w2 = 0;
      double x5 = 0;
      double q5 = 0;
      // Default to the measured H2 and M2, so if no XML pair is found, events 1311 and 1313 below
      // are computed against the raw values.
      double HMwv = H2;
      double MwV = M2;

      int g = 0;
      int w = 1;
      // Three passes: the isiMeter folder, then its true\ subfolder, then false\, where g == 3
      // clears w. Every pass whose two files exist recalculates, so a later folder's results
      // overwrite an earlier one's.
      while (w == 1)
      {

        g++;
        if (g == 1)
        {
          nextocjml[0] = JMLDirs.Instance.isiMeter + "calc_interval_calc_" + guid + ".xml";
          nextocjml[1] = JMLDirs.Instance.isiMeter + "calc_result_calc_" + guid + ".xml";
        }
        if (g == 2)
        {
          nextocjml[0] = JMLDirs.Instance.isiMeter + "true\\" + "calc_interval_calc_" + guid + ".xml";
          nextocjml[1] = JMLDirs.Instance.isiMeter + "true\\" + "calc_result_calc_" + guid + ".xml";
        }
        if (g == 3)
        {
          nextocjml[0] = JMLDirs.Instance.isiMeter + "false\\" + "calc_interval_calc_" + guid + ".xml";
          nextocjml[1] = JMLDirs.Instance.isiMeter + "false\\" + "calc_result_calc_" + guid + ".xml";
          w = 0;
        }

        if ((Char.IsWhiteSpace(formatting_error)) &&
                System.IO.File.Exists(nextocjml[0]) && System.IO.File.Exists(nextocjml[1]))
        {

          cJml OC;
          OC = new cJml();

          //  результаты расчета
          OC.calc_only(nextocjml[0], nextocjml[1]);

          CalcRez[] MyRez = OC.getPublicRez();

          for (int i = 0; i < MyRez.Length; i++)
          {
            CalcRez OneRez = MyRez[i];
            if (OneRez.pPname == "Xb1")
            {
              xb1 = Convert.ToDouble(OneRez.outstr);
              info.SetEventValue(1231, xb1); /* добавить параметры расчета в отчет прибора */
            }
            if (OneRez.pPname == "Xb2")
            {
              xb2 = Convert.ToDouble(OneRez.outstr);
              info.SetEventValue(1234, xb2);
            }
            if (OneRez.pPname == "A1")
            {
              a1 = Convert.ToDouble(OneRez.outstr);
              info.SetEventValue(1232, a1);
            }
            if (OneRez.pPname == "A2")
            {
              a2 = Convert.ToDouble(OneRez.outstr);
              info.SetEventValue(1235, a2);
            }
            if (OneRez.pPname == "Q1")
            {
              q1 = Convert.ToDouble(OneRez.outstr);
              info.SetEventValue(1233, q1);
            }
            if (OneRez.pPname == "Q2")
            {
              q2 = Convert.ToDouble(OneRez.outstr);
              info.SetEventValue(1236, q2);
            }
            if (OneRez.pPname == "W1")
            {
              w1 = Convert.ToDouble(OneRez.outstr);
              // W1 and W2 are written divided by 1000, e.g. 2500 becomes 2.5.
              info.SetEventValue(1308, (w1 / 1000));
            }
            if (OneRez.pPname == "W2")
            {
              w2 = Convert.ToDouble(OneRez.outstr);
              info.SetEventValue(1309, (w2 / 1000));
            }

            // X5 and Q5 feed only the channel 6 iteration below and are not written as events.
            if (OneRez.pPname == "X5")
            {
              x5 = Convert.ToDouble(OneRez.outstr);
            }

            if (OneRez.pPname == "Q5")
            {
              q5 = Convert.ToDouble(OneRez.outstr);
            }

          }

          /* канал 6 */
          double cozd = 0;
          double q7 = 0;
          double cozm = 0;
          double g10 = 0;
          double g20 = 0;
          double ev = 0;
          double ev1 = 0;
          HMwv = H2;
          MwV = M2;
          double cs = 0;

          // At most 1000 passes. Example: x5 = 25000 gives cs = 15000, which is raised to 20000;
          // cozd = -(20000 - 25000)^2 × 0.0000055555 ≈ -138.9, clamped to -8, so q7 = q5 / (1 -
          // 10^-8).
          for (int l = 0; l < 1000; l++)
          {

            if (x5 >= 30000)
            {
              x5 = 30000;
            }
            cs = (x5 - 10000);

            if (cs < 20000)
            {
              cs = 20000;
            }

            cozd = ((0 - Math.Pow((cs - x5), 2)) * 0.0000055555);
            if (cozd < -8)
            {
              cozd = -8;
            }
            q7 = q5 / (1 - Math.Pow(10, cozd));

            cozm = ((0.026473 - Math.Pow((q7), -0.003545)) / 6.35);
            if (cozm < -8)
            {
              cozm = -8;
            }
            g10 = (1 - Math.Pow(10, cozm)) * 100000;

            // When q7 equals q2, the loop stops with HMwv = 0, which also avoids 0/0 when both are
            // zero.
            if ((q7 - q2) == 0)
            {
              HMwv = 0;
              break;
            }

            // Scales H2 by (q7 - q2) / q7, e.g. q7 = 10 and q2 = 2 give 0.8 × H2.
            HMwv = H2 * (q7 - q2) / q7;
            /* (36.4) */
            MwV = M2 * (g10 - g20) / g10;

            g20 = g10;

            ev = Math.Abs((g20 - g10) / g10) * 100;

            ev1 = Math.Abs((HMwv - H2) / H2) * 100;

            if ((ev <= 0.0001) && (ev1 <= 0.0001))
            {
              break;
            }

          }


          // Events 1310 and 1312 never exceed the measured H2 and M2; a larger or NaN result falls
          // back to the measured value.
          if (HMwv < H2)
          {
            info.SetEventValue(1310, HMwv);
          }
          else
          {
            info.SetEventValue(1310, H2);
          }
          if (MwV < M2)
          {
            info.SetEventValue(1312, MwV);
          }
          else
          {
            info.SetEventValue(1312, M2);
          }
        }
      }

      //Пересчитываем каналы до и после загрузки архива
      double timeInSecs = (info.DateIn - DateTime.UtcNow).TotalSeconds;
      if (timeInSecs > -30 * 60)
      {
        CalcChannel(info.DateFt, info);//Сразу-же
      }
      #region задание каналов 1-5 по основной программе.(иначе возникают ошибки в программе)
      // Zero pressures become 0.00001 before being written to 1301-1304, and that value is then
      // tested as a marker.
      if (P11 == 0)
      {
        P11 = 0.00001;
      }
      if (P12 == 0)
      {
        P12 = 0.00001;
      }
      if (P21 == 0)
      {
        P21 = 0.00001;
      }
      if (P22 == 0)
      {
        P22 = 0.00001;
      }
      info.SetEventValue(1301, P11);
      info.SetEventValue(1302, P12);
      // A zero P12 now always takes this branch; otherwise 1311 is H1 minus the channel 6 result.
      if (P12 == 0.00001 || xb1 == 0.00001 || T12 == -29.4 || a1 == 0.00001 || q1 == 0.00001 || H1 == 0.00001 || M1 == 0.00001)
      {
        info.SetEventValue(1311, 0.00001);
      }
      else
      {
        info.SetEventValue(1311, H1 - HMwv);
      }

      if (P12 == -29.4 || xb1 == -29.4 || T12 == -29.4 || a1 == -29.4 || q1 == -29.4 || H1 == -29.4 || M1 == -29.4)
      {
        info.SetEventValue(1313, -29.4);
      }
      else
      {
        info.SetEventValue(1313, M1 - MwV);
      }
      info.SetEventValue(1303, P21);
      info.SetEventValue(1304, P22);

      if (session.DD != null)
      {
        // проверка состояния...
        if (info.GetEventValue(DI5Event) == 0 && P11 < 2151)
        {
          _k1Sum += k1c1; _k2Sum += k1l1;
        }
        if (info.GetEventValue(DI6Event) == 0 && P21 < 2151)
        {
          _k1Sum += k1c1; _k2Sum += k1l1;
        }

        info.SetEventValue(604, k1c1);
        info.SetEventValue(554, k1l1);
        info.SetEventValue(1405, _k1Sum);
        info.SetEventValue(1409, _k2Sum);
        // Without a disk the method ends here, after the counters are written but before any 1305
        // update.
        if (Config.Instance.CurrentDisk == null) return;
        double periodSec = Config.Instance.CurrentDisk.Params.Frequency.ToSec();
        // Volume for this period from an hourly rate: H1 = 12 over 300 s gives 12 × 300 / 3600 =
        // 1.
        double addM = H1 * periodSec / 3600;
        this._recalcTime += periodSec / 3600;
        if (this._recalcTime >= 1.0)
        {
          _recalcTime = 0;
          try
          {
            // A read or cast failure is logged and leaves 1305 unwritten for this interval, while
            // 1405 and 1409 keep the values set above.
            Decimal M1old = (Decimal)session.DD.Results.Strings.GetValue(1305);
            // запись суммарного значения нарастающим итогом
            M1old += Decimal.Round((Decimal)addM, 3);
            info.SetEventValue(1305, (Double)M1old);
            info.SetEventValue(1405, _k1Sum);
            info.SetEventValue(1409, _k2Sum);
          }
          catch (Exception ex)
          {
            LogFile.Log(ex);
          }
        }
        else
        {
          // Between totalising steps, event 777 takes dX6 and 1305 is rewritten with the stored
          // total unchanged.
          info.SetEventValue(777, session.DD.GVSParams.dX6);

          try
          {
            Decimal M1old = (Decimal)session.DD.Results.Strings.GetValue(1305);
            // запись суммарного значения нарастающим итогом
            info.SetEventValue(1305, (Double)M1old);
            info.SetEventValue(1405, _k1Sum);
            info.SetEventValue(1409, _k2Sum);
          }
          catch (Exception ex)
          {
            LogFile.Log(ex);
          }
        }
      }
      #endregion
    }

    private string ComputeHash(string text)
    {
      return null;
    }

    /// <summary>
    /// No control is supplied for this plugin.
    /// </summary>
    public override object GetControl(object param)
    {
      return null;
    }

    public override void RegDataReceived(RegData raw)
    {
    }

    public override void ChannelsCalculated(RegistredData data, RegData raw)
    {
    }

    public void Calc(Int32 g_k1, Int32 g_u1, UInt16[] pDataB)
    {
    }

  }
}
