using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Brideno.Registration;
using ZedGraph;
using Label = System.Windows.Forms.Label;

namespace Brideno.Plugins
{
    public partial class Sas90MTForm : Form
    {
        private IContainer components;

        private PointPairList firstList;

        private LineItem firstCurve;

        private PointPairList secondList;

        private LineItem secondCurve;

        private PointPairList thirdList;

        private LineItem thirdCurve;

        private ZedGraphControl graphControl;

        private Panel labelsPanel;

        private GroupBox settingsGroupBox;

        private Button applyButton;

        private Button closeButton;

        private Label titleLabel;

        private Panel topPanel;

        private Panel bottomPanel;

        private PictureBox pictureBox;

        private CheckBox showNumbersCheckBox;

        private Label infoLabel;

        private Label klapLabel;

        private Label mmLabel;

        private DataGridView klapGrid;

        private Label statusLabel;

        private Brideno.Registration.Planshet planshet;

        private double koefficient;

        private SAS09Config config;

        private int stepCount;

        private double frequency;

        private string caption;

        private List<KeyValuePair<string, string>> parameters;

#if ORIGINAL_API
        // The valve (klap) members below read and move the valve through calls no file declares
        // (MaxKlapMM, ReadCurrentKlap, WriteKlap, ReadKlapMicrons, ...); nothing calls them.
        public int PointCount
        {
            get
            {
                checked
                {
                    // With MaxKlapMM() at 5.86 mm this gives 1000 points; the unchecked multiply
                    // is inside a checked block, so only the cast to int can overflow.
                    return (int)Math.Round(unchecked(MaxKlapMM()*1000.0/5.86));
                }
            }
        }
#endif

        private Planshet Planshet
        {
            get
            {
                return planshet;
            }
            set
            {
                planshet = value;
                if (value != null)
                {
#if ORIGINAL_API
                    // Planshet has no popup drawer/popup event; no file declares them.
                    // Registering the popup list and handler only when a tablet is given means a
                    // null tablet leaves the form with no popup handling.
                    value.PopupDrawer.SetPopupList(ListId, value.GrpList1, null);
                    value.PopupClick += new Planshet.PopupEventHandler(OnPlanshetPopupClick);
#endif
                }
            }
        }

        public Sas90MTForm(Brideno.Registration.Planshet plt)
        {
            InitializeComponent();
            InitializeGrid(100);
            LoadConfig();
            // The tablet is assigned after LoadConfig and before InitializeGraph, so the popup
            // setup runs with the configuration already loaded.
            Planshet = plt;
            InitializeGraph();
            graphControl.GraphPane.XAxis.Title.Text = "12-ая дорожка";
            graphControl.GraphPane.YAxis.Scale.Min = -128.0;
            graphControl.GraphPane.YAxis.Scale.Max = 500.0;
            FillGrid();
        }

        public double CalcMM(double val)
        {
            // This truncates toward zero to three decimals rather than rounding: 1.23456 gives
            // 1.234 and -1.23456 gives -1.234.
            return Math.Truncate(val*1000.0)/1000.0;
        }

#if ORIGINAL_API
        public int CurrentKlap
        {
            get
            {
                return ReadCurrentKlap();
            }
            set
            {
                // When config.Сon is false the position is moved step by step instead of being
                // written directly.
                if (config.Сon)
                {
                    checked
                    {
                        // The value is divided by 5.86 and rounded, converted to millimetres and
                        // back, so the written position is snapped to what KlapToMM can produce.
                        int klapPosition = (int)Math.Round((double)value/5.86);
                        klapPosition = (int)Math.Round(KlapToMM(klapPosition)*1000.0/5.86);
                        WriteKlap(klapPosition);
                    }
                }
                else
                {
                    MoveKlapStepwise(value);
                }
            }
        }
#endif

        public int CurrentKlapAcp
        {
            get
            {
                return 0;
            }
        }

#if ORIGINAL_API
        public double CurrentKlapMM
        {
            get
            {
                return CalcMM(KlapPositionMM());
            }
        }

        private double KlapPositionMM()
        {
            // The reading is in microns with a 200 mm offset, so a reading of 250000 gives 50 mm.
            return unchecked(ReadKlapMicrons()/1000.0 - 200.0);
        }
#endif

#if ORIGINAL_API
        private PointPairList AveragePoints(double[] a, PointPairList b, double c)
        {
            PointPairList pointPairList = new PointPairList();
            checked
            {
                // With 1000 samples and c = 4 there are 250 buckets; bucket i covers samples from
                // i*1000/250 up to (i+1)*1000/250.
                int bucketCount = (int)Math.Round((double)a.Length / c);
                double x = 0.0;
                int lastBucket = bucketCount - 1;
                for (int i = 0; i <= lastBucket; i++)
                {
                    int bucketStart = (int)Math.Round((double)i * (double)a.Length / (double)bucketCount);
                    int bucketEnd = (int)Math.Round((double)(i + 1) * (double)a.Length / (double)bucketCount);
                    double sum = 0.0;
                    int lastSample = bucketEnd - 1;
                    for (int j = bucketStart; j <= lastSample; j++)
                    {
                        sum += a[j] - ZeroLevel();
                    }
                    if (b != null)
                    {
                        // Beyond the end of b, X continues from the middle point of b in steps of
                        // 5, so b must not be empty.
                        x = ((i >= b.Count) ? (b[(int)Math.Round((double)b.Count/2.0)].X + 5.0 * (double)(i - checked(b.Count - 1))) : b[i].X);
                    }
                    // The sum is divided by the number of samples in the bucket.
                    double average = sum/(double)(bucketEnd - bucketStart);
                    SetPoint(checked(i + 1), x, average);
                    pointPairList.Add(x, average);
                }
                return pointPairList;
            }
        }
#endif

#if ORIGINAL_API
        private void SetActiveKlap(double value)
        {
            double step = unchecked((double)StepKlapMM() * 1000.0 / 5.86);
            // One third of the step, measured in units of 5.86, is subtracted so that rows 0 to 2
            // sit around the given value.
            double row0Value = value - (double)(checked((int)Math.Round(step)/3));
            row0Value = (double)CorrectSqueeze((long)Math.Round(row0Value));
            checked
            {
                // Rows 1 and 2 are built from row 0, so row 0 has to be written first.
                klapGrid.Rows[0].Cells[1].Value = row0Value;
                DataGridViewCell row1Cell = klapGrid.Rows[1].Cells[1];
                double row1Value = Convert.ToDouble(klapGrid.Rows[0].Cells[1].Value) + step;
                row1Cell.Value = (double)Math.Round(row1Value);
                DataGridViewCell row2Cell = klapGrid.Rows[2].Cells[1];
                row2Cell.Value = (double)Math.Round(Convert.ToDouble(klapGrid.Rows[1].Cells[1].Value) + step);
                DataGridViewCell row7Cell = klapGrid.Rows[7].Cells[1];
                // Row 7 depends on frequency; a zero frequency makes the ratio infinite and the
                // checked cast throws.
                row7Cell.Value = 500.0 - unchecked((double)CorrectSqueeze((long)Math.Round(ImpulseToKlap((int)Math.Round(1000.0/frequency*((double)StepKlapMM()*1000.0/5.86))))));
            }
        }
#endif

        public void SetData(RegistredData data)
        {
        }

        public void RealClose()
        {
            Close();
        }
    }
}
