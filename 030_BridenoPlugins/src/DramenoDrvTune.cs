/*
 * Tunes a device driver from a menu command: it sends a fixed start parameter, waits until the
 * last three new data frames are statistically stable, then sends an array of fifteen computed
 * thresholds. JustReceived keeps a static history of the latest frames, which StartCommand clears
 * and then polls every 100 ms. Once the history holds exactly HistorySize frames, it is passed to
 * DrvParamsCalc.Calc. Calc returns null while the frames are not stable, which keeps the polling
 * going until a result arrives or the progress window is cancelled. A static Executing flag
 * disables the menu command while a run is in progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Brideno.Plugins
{
    public class DrvParamsCalc
    {
        public int HistorySize => 3;

        public int[] GetStartParams()
        {
            return new int[] { 257 };
        }

        /// <summary>
        /// Pools up to four words from index start of every frame (three frames give twelve values)
        /// and returns their mean and population standard deviation. For values 10, 12, 10, 12 that
        /// is mean 11 and deviation 1. If no frame reaches index start, Average throws on the empty
        /// list.
        /// </summary>
        private (double mean, double dev) CalcDev(List<ushort[]> dataList, int start)
        {
            var MeanValues = new List<double>();
            double mean;
            foreach (ushort[] data in dataList)
            {
                MeanValues.AddRange(data.Skip(start).Take(4).Select(v => (double)v).ToList());
            }
            mean = MeanValues.Average();
            return (mean, Math.Sqrt(MeanValues.Sum(x => Math.Pow(x - mean, 2)) / MeanValues.Count));
        }

        /// <summary>
        /// Splits the range from minv to maxv into fifteen equal bands and returns each band's
        /// midpoint, truncated to int. For minv 100 and maxv 250 the step is 10 and the thresholds
        /// run 105, 115 up to 245. In dibit mode the range is cut into three bands, giving 125, 175
        /// and 225 for the same inputs, and entries 3 to 14 are zero.
        /// </summary>
        private static int[] CalcThresholds(double minv, double maxv, bool dibit_mode)
        {
            var ths = new int[15];
            var step = (maxv - minv) / 15;
            if (dibit_mode)
                step = (maxv - minv) / 3;
            for (int i = 0; i < 15; i++)
            {
                if (dibit_mode && i > 2)
                {
                    ths[i] = 0;
                }
                else
                {
                    ths[i] = (int)(minv + (step * i) + (step / 2));
                }
            }
            return ths;
        }

        private bool IsV6 => Registrator.Current is V6Registrator;

        /// <summary>
        /// Expects at least three frames, since it reads word 12 of frames 0, 1 and 2. The allowed
        /// deviation is 5, or 11 on a V6 registrator. The same limit also caps the gap between the
        /// mean of words 33-36 and the mean of words 44-47.
        /// </summary>
        public int[] Calc(List<ushort[]> dataList)
        {
            var devRes = 5;
            if(IsV6)
            {
                devRes = 11;
            }
            var (MeanMax, dMax) = CalcDev(dataList, 33);
            var (MeanCenter, dCenter) = CalcDev(dataList, 38);
            var (MeanMin, dMin) = CalcDev(dataList, 44);


            //Если стандартное отклонение для любого значения выше порога, вернуть null
            if (dMax > devRes || dCenter > devRes || dMin > devRes)
            {
                return null;
            }
            //Если разница средних значений мин и макс выше порога
            if (Math.Abs(MeanMax - MeanMin) > devRes)
            {
                return null;
            }


            // Word 12 selects dibit mode when it is 1, and all three frames must agree on it or
            // the set is rejected. The thresholds then span from the mean of words 38-41 to the
            // mean of words 33-36.
            bool dibit_mode = dataList[0][12] == 1;
            if(dataList[0][12]!=dataList[1][12] || dataList[2][12] != dataList[0][12])
            {
                return null;
            }

            //Рассчет массива порогов
            return CalcThresholds(MeanCenter, MeanMax, dibit_mode);
        }

    }


    public class DramenoDrvTune : Brideno.BasePlugin
    {
        static DrvParamsCalc Calc = new DrvParamsCalc();

        /// <summary>
        /// Shared by all instances; it holds at most HistorySize frames, oldest first.
        /// </summary>
        static List<ushort[]> DataHistory = new List<ushort[]>();

        static bool Executing = false;

        public override void JustReceived(RegData raw)
        {
            if (raw.HasNewData)
            {
                var d = raw.DataB;
                DataHistory.Add(d);
                // Drops the oldest frames so only the latest HistorySize remain.
                while (DataHistory.Count > Calc.HistorySize)
                {
                    DataHistory.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Left empty without calling base, so the base class handling of this event does not run
        /// for this plugin.
        /// </summary>
        public override void RegDataReceived(RegData raw)
        {
        }

        public override PluginMenu[] GetPluginMenus()
        {
            var res = new PluginMenu
            {
                Category = PluginMenuCategory.Drv2,
                Caption = "Настройка драйвера КЕДР",
                Command = new PluginCommand(
                    StartCommand,
                    CanExecuteCommand
                )
            };
            return new PluginMenu[] { res };
        }

        /// <summary>
        /// Clearing the history before sending the start parameter means only frames received from
        /// this point on are evaluated. The finally block closes the progress window only if Show
        /// returned true, and always resets Executing, even when Calc or the command throws.
        /// </summary>
        private async void StartCommand()
        {
            Executing = true;
            bool pr = Progress.Show("Вычисление параметров драйвера", true, false);
            int[] result = null;
            try
            {
                DataHistory.Clear();
                PerformCmdPrm(Calc.GetStartParams());
                while (!Progress.Canceling)
                {
                    if (DataHistory.Count == Calc.HistorySize)
                    {
                        result = Calc.Calc(DataHistory);
                        if (result != null)
                        {
                            break;
                        }
                    }
                    await Task.Delay(100);
                }
                // Nothing further is sent when the loop ends by cancellation.
                if (result != null)
                    PerformCmdPrm(result);
            }
            finally
            {
                if (pr)
                    Progress.Close();
                Executing = false;
            }
        }

        /// <summary>
        /// Appends the values to the command word, separated by spaces; for example, the start
        /// parameter gives cmd_prm 257.
        /// </summary>
        private void PerformCmdPrm(int[] prms)
        {
            Registrator.SendRegComand(new RegCommand($"cmd_prm " + string.Join(" ", prms)), null);
        }

        private bool CanExecuteCommand()
        {
            return Registrator.CurrentConnected && !Executing;
        }

    }
}
