/*
 * Self-test entries that compare the registrator's own readings with those measured by the
 * adapter. HorizSelfTestEntryExternal.RunTest gets a frame through GetDataFrame and passes it to
 * DoCheck. It stores the outcome in ResultOK and shows OK_Text or ERR_Text plus Detals on the item
 * control. Subclasses supply the tolerance in DoCheck: 5 mA for current, 0.5 V for surface voltage
 * and 0.6 V for battery voltage. The battery entry overrides GetDataFrame to take its reading with
 * power switched off. The card check instead extends the command-based entry and adds bad-sector
 * counts to its result.
 */
using System;
using System.Threading.Tasks;

namespace Brideno.Registrators.Horiz
{
    public class HorizSelfTestEntryTok : HorizSelfTestEntryExternal
    {
        public HorizSelfTestEntryTok() : base()
        {
            Node = "ADC, канал тока";
            Desc = "Проверка показаний тока";
            OK_Text = "ОК";
            ERR_Text = "Неправильные измерения, или нужна калибровка";
        }

        public override async Task<bool> DoCheck(HorizInfoFrame f)
        {
            // Detals is set before the comparison, so both values appear whether the check passes
            // or fails; 103 mA against 100 mA differs by 3 and passes.
            Detals = "Регистратор=" + f.Reg_I.ToString("0") + "мА, Адаптер=" + f.I.ToString("0") + "мА";
            return (Math.Abs(f.Reg_I - (double)f.I) <= 5);
        }
    }

    public class HorizSelfTestEntryUSurf : HorizSelfTestEntryExternal
    {
        public HorizSelfTestEntryUSurf() : base()
        {
            Node = "ADC, канал напряжения с поверхности";
            Desc = "Проверка показаний напряжения";
            OK_Text = "ОК";
            ERR_Text = "Неправильные измерения, или нужна калибровка";
        }

        public override async Task<bool> DoCheck(HorizInfoFrame f)
        {
            Detals = "Регистратор=" + f.Reg_Usurf.ToString("0.00") + "В, Адаптер=" + f.U.ToString("0.00") + "В";
            return (Math.Abs(f.Reg_Usurf - (double)f.U) <= 0.5);
        }
    }

    public class HorizSelfTestEntryUbat : HorizSelfTestEntryExternal
    {
        /// <summary>
        /// Reads a frame with power on, switches power off, and makes ten reads 1.5 s apart while
        /// progress moves from 0 to 90. After a final read it switches power back on, restores the
        /// DAC voltage from the first frame and waits 2 s before reloading calibration and
        /// firmware. The returned frame keeps the powered-on values except RegData.I and RegData.U,
        /// which come from the reading taken with power off.
        /// </summary>
        protected override HorizInfoFrame GetDataFrame(HorizRegistrator horiz, ISelfTextItemControl c)
        {
            // Выключаем батарею
            var horizinfo = horiz.ReadFrameForTest();
            horiz.TurnPowerOFF();

            for (int i = 0; i < 10; i++)
            {
                c.SetProgress(i * 10);
                GlobalUI.UI.DoEvents();
                System.Threading.Thread.Sleep(1500);
                horiz.ReadFrameForTest();
            }

            var horiz2 = horiz.ReadFrameForTest();

            // включаем батарею
            horiz.TurnPowerON();

            horiz.Set_U((ushort)horizinfo.UDAC);
            System.Threading.Thread.Sleep(2000);
            horiz.ReadClbAndFirmwareVer();

            c.SetProgress(100);
            GlobalUI.UI.DoEvents();

            horizinfo.RegData.I = horiz2.RegData.I;
            horizinfo.RegData.U = horiz2.RegData.U;
            return horizinfo;

        }

        public HorizSelfTestEntryUbat() : base()
        {
            Node = "ADC, канал напряжения батарей";
            Desc = "Проверка показаний напряжения";
            OK_Text = "ОК";
            ERR_Text = "Неправильные измерения, или нужна калибровка";
        }

        public override async Task<bool> DoCheck(HorizInfoFrame f)
        {
            Detals = "Регистратор=" + f.Reg_Ubat.ToString("0.00") + "В, Адаптер=" + f.U.ToString("0.00") + "В";
            return (Math.Abs(f.Reg_Ubat - (double)f.U) <= 0.6);
        }
    }

    // работает снаружи регистратора
    public class HorizSelfTestEntryExternal : HorizSelfTestEntry
    {
        /// <summary>
        /// The default check always passes; subclasses replace it with a tolerance test.
        /// </summary>
        public virtual async Task<bool> DoCheck(HorizInfoFrame f)
        {
            return await Task.FromResult(true);
        }

        protected virtual HorizInfoFrame GetDataFrame(HorizRegistrator horiz, ISelfTextItemControl c)
        {
            return horiz.ReadFrameForTest();
        }

        protected string Detals = "";

        /// <summary>
        /// GetDataFrame runs first, so any power switching in a subclass happens before the check.
        /// The result shown joins the OK or error text with Detals.
        /// </summary>
        public override async Task<string> RunTest(HorizRegistrator horiz, ISelfTextItemControl c)
        {

            var horizinfo = GetDataFrame(horiz, c);

            bool ok = false;
            string Res = "";
            if (await DoCheck(horizinfo))
            {
                Res = OK_Text;
                ok = true;
            }
            else
            {
                Res = ERR_Text;
                ok = false;
            }

            ResultOK = ok;
            c.SetRes(Res + "\r\n" + Detals, ok);
            return Res;
        }
    }

    public class HorizSelfTestEntryCardCheck : HorizSelfTestEntry
    {
        public HorizSelfTestEntryCardCheck(int cmd, string desc, string node, string ok, string err, int delay) : base(cmd, desc, node, ok, err, delay)
        {
        }

        /// <summary>
        /// After the base run, an answer that starts with "ok" followed by the command number and
        /// has more than two space-separated tokens is treated as carrying counts. Tokens 1 and 2
        /// are shown as bad sectors and total, so "ok5 3 1024" for command 5 adds "3 из 1024" to
        /// the OK text.
        /// </summary>
        public override async Task<string> RunTest(HorizRegistrator horiz, ISelfTextItemControl c)
        {
            var res = await base.RunTest(horiz, c);
            if (LastAns.StartsWith("ok" + Cmd.ToString()))
            {
                string[] z = LastAns.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (z.Length > 2)
                {
                    c.SetRes(OK_Text + " (сбойных секторов: " + z[1] + " из " + z[2] + ")", true);
                }
            }
            return res;
        }
    }
}
