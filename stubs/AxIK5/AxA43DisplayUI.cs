// Stand-in for the AxIK5 ActiveX wrapper (the IK5 "A43DisplayUI" display control, hosted through
// AxHost on Windows). No ActiveX control can be hosted here; the panel that holds two of them
// (MTP_43_12_Control) names only the type, so this is a plain empty WinForms control.
using System.Windows.Forms;

namespace AxIK5
{
    public class AxA43DisplayUI : Control
    {
    }
}
