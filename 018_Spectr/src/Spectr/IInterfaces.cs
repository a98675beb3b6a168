/*
 * Declares the shared contracts: a main form with swappable middle, bottom and right controls plus
 * its view model, named methods run through Processor with string parameters and a two-int
 * callback, and modifiers that build one iterator from several. It also declares IProcessIterator,
 * the row-and-column grid of doubles with a per-row scale that GlobalMath reads.
 */
using System;
using System.Windows.Forms;
using Spectr.Model;
using ZedGraph;

namespace Spectr
{
    public interface IExecControl
    {
        string SrcPrefix { get; set; }
        string DstPrefix { get; set; }
        void Execute(bool delSrc);
    }

    public interface IMainForm
    {
        bool IsDisposed { get; }

        IViewModel ViewModel { get; set; }

        Control MiddleControl { get; set; }

        Control BottomControl { get; set; }

        Control RightControl { get; set; }

        MenuStrip Menu { get; }

        StatusStrip Status { get; }
    }

    public interface IMethod
    {
        string Name { get; }
        string[] Params { get; set; }
        string[] Results { get; set; }
        MethodErrorCode ErrorCode { get; }
        /// <summary>
        /// Returns a MethodErrorCode; Processor passes a no-op callback when none is given.
        /// </summary>
        MethodErrorCode Process(string[] pars, Action<int, int> Callback);
    }

    public interface IModifier
    {
        IProcessIterator Modify(IProcessIterator[] src, Action<int, int> callback);
        Control GetControl();
    }

    /// <summary>
    /// Each row has its own scale, set and read through SetScale and GetScale.
    /// </summary>
    public interface IProcessIterator
    {
        double this[int row, int col] { get; set; }
        int RowCount { get; }
        int ColCount { get; }
        double GetX(int row, int col, bool Xfl = false);
        void SetX(int row, int col, double X, bool Xfl = false);
        IProcessIterator GetFullCopy();
        object GetRawData { get; }
        void GetScale(int row, out double a, out double b);
        double EToC(int row, double E);
        double CToE(int row, double C);
        void SetScale(int row, double v, double z0);
        double[] GetXArray(int i, bool vert = false);
        double[] GetYArray(int i, bool vert = false);
    }

    public interface IViewModel
    {
        IMainForm MainForm { get; set; }
        MainFormMode CurMode { get; set; }
    }

    public enum MainFormMode { View, Model }
    public enum MethodErrorCode
    {
        NotImplementedYet, Ok, NoData, CalcError, UnknownError, UserAbort
    }
}
