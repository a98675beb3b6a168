/*
 * Runs one automatic valve step on the background worker. It connects, sends the step's command,
 * writes a value and load, then polls frames until the valve reaches the expected open or closed
 * state at low speed, or a cycle or time limit throws. Device commands are not sent here; they go
 * out through ReportProgress as RegCommand objects. On both success and failure, the finally block
 * zeroes the load, writes a fixed reset value, sends the return command and then STOP, with two
 * confirmation tries each. CheckReadErrors keeps a count of consecutive invalid frames in a field
 * that persists across calls.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public partial class Lannolix2AutoForm : Form
    {
        /// <summary>
        /// Фоновый процесс снятия показаний с прибора
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Cleared at the start because the return and stop loops below treat a true value as
            // already confirmed.
            execTempDance = false;
            eventStart = DateTime.Now;
            Exception ex = null;

            // A missing or wrong-typed argument throws before the try, so none of the cleanup in
            // the finally block runs.
            var config = e.Argument as AutoStep;
            if (config == null)
            {
                throw new Exception("Не переданы параметры автопрогона.");
            }

            var action = config.Action;
            var prefix = $"{action} {config.Temperature}°C";
            var status = $"{prefix} ->";
            // This choice is made once and used twice: for the measurement write and for the reset
            // write in the finally block.
            var isV6 = Registrator.Current is V6Registrator;
            var timeoutSec = 10;

            try
            {
                Attempt($"{prefix} -> {"подключение..."}", bw);
                bw.ReportProgress(0, new RegCommand("INSP"));
                System.Threading.Thread.Sleep(500);
                Identify(rd => config.IsConnected(rd), timeoutSec, "Прибор не отвечает.", null);

                Attempt($"{prefix} -> выполнение команды...", bw);
                bw.ReportProgress(0, new RegCommand(config.Command));
                // Acceptance is only checked when the step reports feedback; otherwise the step
                // goes straight on to measuring.
                if (config.HasFeedback)
                {
                    Identify(rd => config.IsCommandAccepted(rd), timeoutSec, "Команда не принята прибором.", null);
                }

                var start = DateTime.Now;
                var coreValue = config.CoreValue;
                var paramValue = config.ParamValue;
                var expected = ValveState.Open;
                if (config.Action == ValveAction.Закрытие)
                {
                    expected = ValveState.Closed;
                }
                // With a zero core offset the written core value is raised by one, so a CoreValue
                // of 40 is sent as 41. The V6 path writes ParamValue and ignores this.
                if (config.CoreOffset == 0)
                {
                    coreValue++;
                }

                Attempt($"{prefix} -> Измерение...", bw);
                // The load is zeroed before the value is written and only then set to config.Load,
                // so the write happens with no load applied.
                SetLoad(0, 0, config);
                System.Threading.Thread.Sleep(1000);
                if (isV6)
                {
                    bw.ReportProgress(0, new RegCommand(RegCommandType.RC_WRITE_PARAM, new decimal[] { paramValue }));
                }
                else
                {
                    bw.ReportProgress(0, new RegCommand(RegCommandType.RC_WRITE_CORE_VAL, new decimal[] { coreValue, 30, 30 }));
                }
                System.Threading.Thread.Sleep(500);
                SetLoad(config.Load, 500, config);
                System.Threading.Thread.Sleep(500);

                var waitSec = formConfig.MaxOpenTimeS;
                // On the last pass (n = 9999) the loop throws before checking state, so at most
                // 9999 frames are evaluated.
                var msr = 10000;
                Wait(bw, 500, 20, 1);
                for (int n = 0; n < msr; ++n)
                {
                    Wait(bw, 500, 20, 2);
                    // Read only after Wait, so each pass looks at whatever frame the shared field
                    // holds at that moment.
                    var data = lastFrame;
                    CheckReadErrors(data, bw);
                    if (n >= msr - 1)
                    {
                        throw new Exception("Превышено число циклов ожидания.");
                    }

                    Attempt($"{prefix} -> {GetProgressText(data, config, start)}", bw);

                    // All four conditions must hold. For example, a frame in the right state but
                    // with Speed 30 keeps the loop polling.
                    if (!config.IsStateUnknown(data) && data.IsValid && data.Speed < 25 && config.GetState(data) == expected)
                    {
                        break;
                    }

                    // The limit counts from start, which is taken before the load steps, and uses
                    // a strict greater-than.
                    if (hasBreakTimeout(start, waitSec))
                    {
                        throw new Exception($"Время ожидания {waitSec} секунд превышено.");
                    }
                }

                System.Threading.Thread.Sleep(1000);
                bw.ReportProgress(0, status);
            }
            catch (Exception x)
            {
                // The exception is stored rather than rethrown, so cleanup still runs and DoWork
                // ends normally. The error reaches the user only through progress text.
                ex = x;
                status = $"{prefix} -> Error: {x.Message}";
                WriteExceptionLog(x, status);
            }
            finally
            {
                Attempt($"{status} {"завершение"}", bw);
                SetLoad(0, 0, config);
                System.Threading.Thread.Sleep(2000);
                if (isV6)
                {
                    bw.ReportProgress(0, new RegCommand(RegCommandType.RC_WRITE_PARAM, new decimal[] { 1202624807185 }));
                }
                else
                {
                    bw.ReportProgress(0, new RegCommand(RegCommandType.RC_WRITE_CORE_VAL, new decimal[] { 532993, 30, 30 }));
                }
                System.Threading.Thread.Sleep(500);

                // Two tries per confirmation. If the second try fails, the loop only reports that
                // it is unconfirmed and moves on; it never throws.
                var attempts = 2;
                Attempt($"{status} возврат...", bw);
                for (int n = 0; n < attempts; ++n)
                {
                    if (n > 0)
                    {
                        Attempt($"{status} возврат, попытка {n + 1}", bw);
                    }
                    bw.ReportProgress(0, new RegCommand(config.ReturnCommand));
                    // Counts as confirmed when execTempDance is set, when the step has no
                    // feedback, or when the exception-free identify call succeeds.
                    if (execTempDance || !config.HasFeedback || TryToIdentifyExceprionless(rd => config.IsReturned(rd), timeoutSec))
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(500);
                    if (n == attempts - 1)
                    {
                        Attempt($"{status} возврат не подтверждён", bw);
                        System.Threading.Thread.Sleep(1000);
                    }
                }

                System.Threading.Thread.Sleep(500);
                Attempt($"{status} остановка...", bw);
                System.Threading.Thread.Sleep(1000);
                // STOP is also sent at the start of every attempt, so at least two STOP commands
                // go out.
                bw.ReportProgress(0, new RegCommand("STOP"));
                for (int n = 0; n < attempts; ++n)
                {
                    if (n > 0)
                    {
                        Attempt($"{status} остановка, попытка {n + 1}", bw);
                    }
                    bw.ReportProgress(0, new RegCommand("STOP"));
                    if (execTempDance || TryToIdentifyExceprionless(rd => config.IsStopped(rd), timeoutSec))
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(500);
                    if (n == attempts - 1)
                    {
                        Attempt($"{status} остановка не подтверждена", bw);
                        System.Threading.Thread.Sleep(1000);
                    }
                }
            }

            // Runs after cleanup. The error message replaces the normal completion text.
            if (ex != null)
            {
                Attempt($"{prefix} -> {"Error"}: {ex.Message}", bw);
                return;
            }

            Attempt($"{prefix} -> завершено", bw);
        }

        /// <summary>
        /// Подсчёт ошибок чтения данных с прибора
        /// </summary>
        /// <param name="rd"></param>
        /// <param name="worker"></param>
        /// <returns></returns>
        private bool CheckReadErrors(RegData rd, BackgroundWorker worker)
        {
            // A valid frame resets the counter, so only consecutive invalid frames add up.
            if (rd.IsValid)
            {
                cntrReadLogErr = 0;
            }
            else
            {
                cntrReadLogErr++;
            }

            // Only for Vulcan: three invalid frames in a row request a reconnect and restart the
            // count.
            if (Registrator.Current is VulcanRegistrator && cntrReadLogErr >= 3)
            {
                worker.ReportProgress(0, new RegCommand(RegCommandType.RC_RECONNECT));
                cntrReadLogErr = 0;
            }

            return true;
        }

        private bool hasBreakTimeout(DateTime start, double seconds)
        {
            var elapsed = DateTime.Now - start;
            return elapsed.TotalSeconds > seconds;
        }

        private string GetProgressText(RegData rd, AutoStep step, DateTime start)
        {
            // State text is blanked when the step reports it as unknown. Elapsed time prints as
            // minutes:seconds, so 75 s shows "1:15".
            var state = Convert.ToString(step.GetState(rd));
            if (step.IsStateUnknown(rd))
            {
                state = "";
            }

            return "состояние: " + state
                + ", положение: " + rd.Position
                + ", скорость: " + rd.Speed
                + ", время: " + (DateTime.Now - start).Minutes
                + ":" + (DateTime.Now - start).Seconds.ToString("00");
        }

        /// <summary>
        /// True when bit 0 of the fourth flag byte is clear.
        /// </summary>
        private bool isUnknownDltDevice(RegData rd) => (rd.Flags[3] & 1) == 0;
    }
}
