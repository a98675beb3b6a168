namespace GarteDex.My
{
    /// <summary>
    /// The GarteDex application object that plug-ins read (My.MyProject.Application).
    /// </summary>
    public static class MyProject
    {
        public static clsApplication Application { get; } = new clsApplication();
    }
}

namespace GarteDex
{
    /// <summary>
    /// State of the GarteDex application that the GKS plug-ins read: the calibration pass now
    /// running and the user signed in.
    /// </summary>
    public class clsApplication
    {
        /// <summary>
        /// The calibration passes of a GKS run: none, or entering (StepIn) or leaving (StepOut) the first or second pass.
        /// </summary>
        public enum emCalibrationMode
        {
            none,
            FirstStepIn,
            FirstStepOut,
            SecondStepIn,
            SecondStepOut
        }

        public emCalibrationMode CalibrationMode { get; set; } = emCalibrationMode.none;

        public clsUser ActiveUser { get; set; } = new clsUser();
    }

    /// <summary>
    /// The user signed in; the one who runs the recorder is its operator.
    /// </summary>
    public class clsUser
    {
        public Brideno.DataBase.UserType Type { get; set; } = Brideno.DataBase.UserType.Operator;
    }
}
