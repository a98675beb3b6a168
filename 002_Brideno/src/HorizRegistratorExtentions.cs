/*
 * Reads the registrator's clock by sending a command string, waiting 40 ms and reading the reply.
 * It parses a time at byte offset 12 with HrzHeader.ReadTime, stores the result (or null) in the
 * module state, and logs the outcome.
 */
using Brideno.Registrators.Horiz;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Brideno
{
    public static class HorizRegistratorExtentions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ReadRegistratorTime(this IHorizRegistrator reg)
        {
            reg.AddLogData("Чтение времени регистратора", HorizLogEventType.Reg);
            reg.SendStringToReg("80");
            Thread.Sleep(40);
            var DriverStream = new BinaryReader(new MemoryStream(reg.ReadDataFromReg()));
            // The first 12 bytes of the reply are skipped so that reading starts at the time
            // field.
            DriverStream.BaseStream.Position = 12L;
            var CurrentTime = default(DateTime?);
            // Any parse exception is treated the same as no answer instead of propagating.
            try
            {
                CurrentTime = HrzHeader.ReadTime(DriverStream);
            }
            catch
            {
                CurrentTime = default(DateTime?);
            }

            var MinValue = new DateTime(2000, 1, 1);
            // A null time reads as DateTime.MinValue here and so stays null. A 1999-12-31 reading
            // is cleared, while exactly 2000-01-01 or 2100-01-01 survives the strict comparisons.
            if (CurrentTime.GetValueOrDefault() < MinValue)
            {
                CurrentTime = default(DateTime?);
            }

            var MaxValue = new DateTime(2100, 1, 1);
            if (CurrentTime.GetValueOrDefault() > MaxValue)
            {
                CurrentTime = default(DateTime?);
            }

            // The time is stored even when null, so a time left by an earlier read is overwritten.
            reg.CurrentModuleState.CurrentTime = CurrentTime;
            if (CurrentTime == default(DateTime?))
            {
                reg.AddLogData("Регистратор не ответил, проверить подключение", HorizLogEventType.Reg);
                return;
            }

            reg.AddLogData("Время регистратора ", CurrentTime.Value.ToLongTimeString(), HorizLogEventType.Reg);
        }
    }
}
