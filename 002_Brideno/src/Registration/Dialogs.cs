/*
 * Holds small view-model wrappers for a planshet and an async dialog sequence for saving curves.
 * ShowDialogs asks for a depth range and step, then which curves to save, then, optionally, a file
 * name. Each step awaits a GlobalUI.UI prompt. A null result cancels the whole sequence with
 * false. On success, the chosen range, curves and file name are left in the object's public
 * fields, and the step is written into the planshet's LAS writing parameters.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brideno.Registration.Data;

namespace Brideno.Registration
{
    /// <summary>
    /// Bundles what drawing needs: planshet, unit converter, session, depth position and pixel
    /// height. After construction only Session can be replaced.
    /// </summary>
    public class PlanshetDrawingContext
    {
        public PlanshetDrawingContext(Planshet plt, UnitConvert uc, RecSession recSession, int depthPos, int height)
        {
            this.Planshet = plt;
            this.UnitConvert = uc;
            DepthPosition = depthPos;
            HeightPix = height;
            Session = recSession;
        }
        public RecSession Session { get; set; }
        public Planshet Planshet { get; }
        public UnitConvert UnitConvert { get; }
        public int DepthPosition { get; }
        public int HeightPix { get; }
    }

    /// <summary>
    /// Pairs an object with a display name, and ToString returns that name so selection lists show
    /// it.
    /// </summary>
    public class NewItemVariant
    {
        public object NewItem { get; set; }
        public string Name { get; set; }
        public override string ToString()
        {
            return Name;
        }
    }

    public class TrackWithDescription
    {
        /// <summary>
        /// The description is computed once here, so assigning Road later does not change the
        /// displayed text.
        /// </summary>
        public TrackWithDescription(Road r, Planshet plt)
        {
            Text = plt.GetTrackDescription(r);
            this.Road = r;
        }

        public override string ToString()
        {
            return Text;
        }
        public Road Road { get; set; }
        private string Text;
    }
    public class SaveFileInfoDialogs
    {
        public List<Curve> SelectedCurves = new List<Curve>();

        public string FileName = "";
	    public string Format = "";
	    public bool ShowSaveFileDlg = true;
	    public string InitPath = "";
	    public decimal Step = 10;
        public DepthDiapason diap;
	    public bool LineCurvesOnly;
	    public string InitFileName;
	    
        public async Task<bool> ShowDialogs(Planshet plt)
        {
            if (diap == null)
            {
                diap = new DepthDiapason();                
            }

            // A step of 0.1 is offered when the planshet has no Sk yet; otherwise the Step field
            // (default 10) is offered.
            decimal newStep=new decimal(0.1);

            if (plt.LasWritingParams.Sk != null)
            {
                newStep = Step;
            }

            // A null Item1 means the user cancelled; Item2 holds the step the user chose.
            var diapRes = await GlobalUI.UI.GetDepthDiapasonAsync(diap, newStep);
            if (diapRes.Item1 != null)
            {
                newStep = diapRes.Item2;
                diap = diapRes.Item1;
	            // Sk stores the step times 100, truncated to int: a step of 0.1 gives 10, and a
	            // step of 10 gives 1000.
	            plt.LasWritingParams.Sk = (int)(newStep*100);
            }
            else
                return false;

            var curvesToSelect = new List<Curve>();
            foreach (var curve in plt.Curves)
            {
                // With LineCurvesOnly set, only LineCurve instances whose SaveCurveToLas flag is
                // set are offered; otherwise every planshet curve is offered.
                if (LineCurvesOnly)
                {
                    if (curve is LineCurve && (curve as LineCurve).SaveCurveToLas)
                        curvesToSelect.Add(curve);
                }
                else
                    curvesToSelect.Add(curve);
            }

            // Common curves are added after the planshet curves whenever SaveCurveToLas is set,
            // whatever LineCurvesOnly says.
            foreach (var curve in plt.CommonCurves)
            {
                if (curve.SaveCurveToLas)
                    curvesToSelect.Add(curve);
            }

            string question = "Select Curves".Loc("Выберите кривые");

            var selectedCurves = await GlobalUI.UI.ItemsSelectionAsync(curvesToSelect, true,
                question);

            if (selectedCurves != null)
            {
                // Items that are not Curve are skipped, and the chosen curves are appended to
                // SelectedCurves without clearing it first.
                foreach (var item in selectedCurves)
                {
                    if (item is Curve)
                        SelectedCurves.Add(item as Curve);
                }
            }
            else
                return false;

            if (ShowSaveFileDlg)
            {
                // The bounds are divided by 100 to show metres with one decimal, and commas become
                // dots. For example, Up 1250 and Down 3000 give " (12.5 m - 30.0 m)".
                var depthDelta = $" ({diap.Up/100f:F1} m - {diap.Down/100f:F1} m)".Replace(',', '.');
                string fileInitName = null;
                // A non-empty InitFileName replaces both the planshet name and the depth range in
                // the suggested name.
                if (!String.IsNullOrEmpty(InitFileName))
                {
                    fileInitName = InitFileName + "." + this.Format;
                }
                else
                    fileInitName = plt.Name + depthDelta + "." + this.Format;

                string fileFilters =
                    $"{"Files".Loc("Файлы")} {Format.ToUpper()} (*.{Format.ToLower()})|*.{Format.ToLower()}";

                string dialogQuestion = "Select file name".Loc("Укажите имя файла");

                fileInitName = await GlobalUI.UI.SaveFileAsync(dialogQuestion, fileFilters, fileInitName,
                    initDir: InitPath);

                // A null result means the save dialog was cancelled, and FileName keeps its
                // previous value.
                if (fileInitName != null)
                {
                    FileName = fileInitName;
                }
                else
                    return false;

            }

            // When ShowSaveFileDlg is false, success is reported without FileName being changed.
            return true;
        }
    }
}
