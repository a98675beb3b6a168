/*
 * Exchanges settings through SendRS485CmdWaitAns on the current registrator, but only when it is
 * connected and is a V6Registrator. Writing sends the bytes of a settings object and discards the
 * reply. Reading sends a fixed request, parses the answer into a new TalrezoSettings and returns
 * it, or returns null.
 */
using Brideno.Registration;
using Brideno.Registrators;
using System;

namespace Brideno;

public static class TalrezoExtentions
{
    // Отправка параметров, которые уже выставлены у объекта
    public static void WriteSettingsV6(TalrezoSettings s)
    {
        // If no registrator is connected, or it is another type, nothing is sent and no error is
        // raised.
        if (Registrator.CurrentConnected && Registrator.Current is V6Registrator)
        {
            var RSRegistrator = Registrator.Current as V6Registrator;
            var cmdBytes = s.GetByteArray(4);
            RSRegistrator.SendRS485CmdWaitAns(cmdBytes, TimeSpan.FromSeconds(3));
        }
    }

    public static TalrezoSettings ReadSettingsV6()
    {


        // Show returns whether this call owns the progress window, and the finally block closes it
        // only then.
        var closeProgress = Progress.Show("Чтение параметров Ясона", false, false);
        try
        {
            // If the registrator is not connected or not a V6Registrator, the try block ends
            // without returning and the method falls through to return null.
            if (Registrator.CurrentConnected && Registrator.Current is V6Registrator)
            {
                var RSRegistrator = Registrator.Current as V6Registrator;
                var s = new TalrezoSettings();
                //запрос на чтение
                var cmdBytes = new byte[] { 4, 3, 15 };
                //ответ-настройки начинаются с 1
                var ans = RSRegistrator.SendRS485CmdWaitAns(cmdBytes, TimeSpan.FromSeconds(5));
                // A null answer becomes an exception that the catch below logs. So both a missing
                // answer and a parse failure give a null result instead of a throw.
                if (ans != null)
                {
                    Talrezo.ReadSettings(ans, s);
                    s.trans = 3; // по умолчанию вывод на Ясон (для отдачи в интервал)
                    return s;
                }
                else
                    throw new Exception("Нет ответа на запрос параметров Ясона через SendRS485CmdWaitAns");
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e, "ReadSettingsV6");
        }
        finally
        {
            if (closeProgress)
                Progress.Close();
        }
        return null;
    }


}
