using Brideno;

namespace Registration3
{
    /// <summary>
    /// Call wrappers that the script-command, panel and menu pieces of Main_Form call and that no file held,
    /// in the form of those in Main_Form.Wrappers.
    /// </summary>
    public partial class Main_Form
    {
        // The task last sent to a Horiz recorder is kept in this file by the task window.
        internal static object GetLastTaskFileName() => Brideno.Standard.Registrators.Horiz.HorizTaskWindowModel.LastTaskFileName;

        // DataRecorder keeps no recording flag: it records once created and started, and AddData
        // itself skips the data while no file was started.
        bool IsDataRecording(object a) => a != null;

        // The registrator type is read from Reg3Config by ConnectRegistrator, which connects the
        // registrator of that type.
        void ApplyRegistratorType(int regType) => ConnectRegistrator();

        // Script "hrz_write_clb": the four values are the recorder's calibration coefficients
        // (HorizRegistrator.WriteClb); the last flag has no counterpart there.
        static void WriteBlockToRegistrator(HorizRegistrator horiz, int i, int bat, int surf, int sn, bool flag) => horiz.WriteClb(i, bat, surf, sn);

        // Script "hrz_set_task": the task that the dialog's model builds is sent without showing
        // the dialog; the flag is SetTask's showMessages (false: silent, unchecked).
        static void SetDialogTask(Brideno.Registrators.Horiz.HorizTaskDlg dlg, bool showMessages) =>
            System.Threading.Tasks.Task.Run(() => dlg.Model.SetTask(showMessages)).Wait();

        // After a connect, registration starts as the "start" command does when the config asks for it.
        static bool IsAutoStartEnabled(object a) => ((Reg3Config)a).AutoStart;
        void RunAutoStart() => SetupMainView();

        static object GetSynchroMapDir(object a) => ((Reg3Config)a).SynchroMapDir;
        static void SetSynchroMapDir(object a, string b) => ((Reg3Config)a).SynchroMapDir = b;

        // Texts of the acoustic cursor readout (UpdateCursorReadout): "sample: 12.34 us, <depth units>".
        // No resource of the program holds them.
        static class sizes
        {
            internal static string sample_label => "Sample".Loc("Отсчёт");
            internal static string time_unit => " us".Loc(" мкс");
        }
    }
}
