/*
 * Runs a chain of modal dialogs that collects export settings for a planshet: a depth range and
 * step, a set of curves, and optionally an output file name. ShowDialogs returns false as soon as
 * any dialog is not confirmed with OK. Otherwise it leaves the results in diap, SelectedCurves and
 * FileName, and writes the step into plt.LasWritingParams.Sk. Callers set Format, InitPath,
 * LineCurvesOnly and ShowSaveFileDlg before the call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brideno.Dialogs;
using Brideno;

namespace Brideno.Registration
{
    public class SaveFileInfoDialogs
    {
        public DepthDiapason diap;
        public List<Curve> SelectedCurves;
        public string FileName;
        public string Format;
        public bool LineCurvesOnly;
        public bool ShowSaveFileDlg;
        public string InitPath;
        public decimal Step;
		public bool ShowDialogs(Planshet plt)
		{
			DepthDiapasonDlg _DepthDiapasonDlg;
			
			_DepthDiapasonDlg = new DepthDiapasonDlg();
            try
            {
                if (diap != null)
                {
                    _DepthDiapasonDlg.Diapason = diap;
                }
                _DepthDiapasonDlg.Text = Res.SelectDepthDiapason;

                // The dialog is given the Step field only when Sk already holds a value; otherwise
                // it keeps its own step.
                if (plt.LasWritingParams.Sk != null)
                {
                    _DepthDiapasonDlg.Step = Step;
                }

                if (_DepthDiapasonDlg.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                diap = _DepthDiapasonDlg.Diapason;
                // The step is scaled by 100 and truncated to an int, so 0.25 becomes 25 and 0.257
                // also becomes 25.
                plt.LasWritingParams.Sk = (int)(_DepthDiapasonDlg.Step * 100);
            }
            finally
            {
                if (_DepthDiapasonDlg != null)
                    _DepthDiapasonDlg.Dispose();
            }

            List<Curve> _Curves = new List<Curve>();
            foreach (Curve curve in plt.Curves)
            {
                // With LineCurvesOnly set, only LineCurve instances flagged SaveCurveToLas are
                // offered; otherwise every curve in plt.Curves is listed.
                if (LineCurvesOnly)
                {
                    if (!(curve is LineCurve))
                    {
                        continue;
                    }

                    if ((curve as LineCurve).SaveCurveToLas)
                    {
                        _Curves.Add(curve);
                    }
                }
                else
                {
                    _Curves.Add(curve);
                }
            }
            // CommonCurves are iterated as LineCurve and added in both modes, but only when
            // flagged SaveCurveToLas.
            foreach (LineCurve curve in plt.CommonCurves)
            {
                if (curve.SaveCurveToLas)
                {
                    _Curves.Add(curve);
                }
            }
            ItemsSelectionDlg _ItemsSelectionDlg = new ItemsSelectionDlg(_Curves, true);
            try
            {
                _ItemsSelectionDlg.Text = Res.SelectCurves;

                // The loop body runs once: it either returns on cancel or breaks after collecting
                // the selection.
                while (true)
                {
                    if (_ItemsSelectionDlg.ShowDialog() != DialogResult.OK)
                    {
                            return false;
                    }

				    foreach(object obj in _ItemsSelectionDlg.SelectedItems)
				    {
					    if(obj is Curve)
					    {
						    // Selected curves are appended rather than replacing the list, so a
						    // second call on the same instance accumulates curves.
						    SelectedCurves.Add(obj as Curve);
					    }
				    }
                    break;
                }
            }
            finally
            {
                if (_ItemsSelectionDlg != null)
                    _ItemsSelectionDlg.Dispose();
            }

            if (ShowSaveFileDlg)
            {
                SaveFileDialog _SaveFileDialog = new SaveFileDialog();
                try
                {
                    _SaveFileDialog.Title = Res.SelectFileName;
                    // With Format "las" the filter reads Res.Files + " (LAS)|las".
                    _SaveFileDialog.Filter = String.Format(Res.Files + " ({0})|{1}", Format.ToUpper(), Format.ToLower());
                    _SaveFileDialog.InitialDirectory = InitPath;
                    // Depths are divided by 100, so Up 12000 and Down 15050 give "120-150.5".
                    // Commas become periods so a culture's decimal separator does not reach the
                    // file name.
                    string _Up = String.Format("{0}-{1}", diap.Up / 100f, diap.Down / 100f).Replace(',', '.');
                    _SaveFileDialog.FileName = plt.Name + _Up + "." + Format;
                    if (_SaveFileDialog.ShowDialog() != DialogResult.OK)
                    {
                        return false;
                    }
                    else
                    {
                        FileName = _SaveFileDialog.FileName;
                    }
                }
                finally
                {
                    if (_SaveFileDialog != null)
                        _SaveFileDialog.Dispose();
                }
            }

            return true;
        }

        #region Constructors
        public SaveFileInfoDialogs()
        {
            SelectedCurves = new List<Curve>();
            FileName = "";
            Format = "";
            ShowSaveFileDlg = true;
            InitPath = "";
            // Default step of 10, in the same units the dialog uses before scaling by 100.
            Step= 10;					
        }
        #endregion
	}
}
