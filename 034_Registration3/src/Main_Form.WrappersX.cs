using Brideno;

namespace Registration3
{
    /// <summary>
    /// Call wrappers that Main_Form.2 … Main_Form.19 call and that no file held, in the form of
    /// those in Main_Form.Wrappers.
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
    }
}
