/*
 * A dialog that keeps a list of named decimal-length modules in a flow panel and toggles a
 * map-drawing mode. The constructor seeds the numeric fields, wires the handlers and restores
 * saved modules from a Base64 XML option. OnCursor adds one module per press of
 * ALocation.button1IsPushed. The light-green background of drawSimpleMapBtn is the mode state that
 * the other handlers read. Closing only hides the form and installs Callback as the designer
 * callback.
 */
#pragma warning disable 1591

using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using Brideno.Registration;
using Brideno.Registration.Emulator;
using Brideno.TextMarker;
using Brideno.ToolBox;
using Brideno.UVision;
using Brideno.UVision.Core;
using static Brideno.ToolBox.TBox;

namespace Brideno.Dialogs {
    /// <summary>
    /// Public read/write properties and the implicit parameterless constructor let XmlSerializer
    /// round-trip arrays of this type.
    /// </summary>
    [Serializable()]
    public class PVR_Module {
        private string name;
        private decimal len;
        public string Name { get { return this.name; } set { this.name = value; } }
        public decimal Len { get { return this.len; } set { this.len = value; } }
    }
    public partial class PerfCalcZENRARADlg : Form {
        /// <summary>
        /// The flag is cleared before the location is used, so each press adds at most one module.
        /// IsHandled is set to false when the flag is not set or no location is supplied.
        /// </summary>
        public void OnCursor(object sender, Registration.SetCursorEventArgs e) {
            if (ALocation.button1IsPushed) {
                ALocation.button1IsPushed = false;
                if (e.Location != null) {
                    e.Location.Load();
                    AddPVRModule(e.Location);

                } else
                    e.IsHandled = false;
            } else
                e.IsHandled = false;
        }
        public PerfCalcZENRARADlg(Planshet plt) {
            InitializeComponent();
            // The quotient is about 11.31, which fits the two-decimal 0..100000 range. Assigning a
            // Value outside Minimum..Maximum throws, and the same holds for the seriy values below
            // against 0..1000.
            this.totalXLengthNUD.Value = 512 / 45.281365m;
            this.hexWidthNUD.Value = seriy.Width;
            this.hexHeightNUD.Value = seriy.Height;
            this.hexXStepNUD.Value = 0;
            this.pvrLayoutFP.ClientSizeChanged += this.pvrLayoutFP_ClientSizeChanged;
            this.pvrLayoutFP.SizeChanged += this.pvrLayoutFP_SizeChanged;
            this.dropPVRBtn.Click += this.dropPVRBtn_Click;
            this.useHexForRecognizeBtn.Click += this.useHexForRecognizeBtn_Click;
            this.drawSimpleMapBtn.Click += this.drawSimpleMapBtn_Click;
            // These flags are added to the designer anchors, so these controls stretch when the
            // form widens.
            this.dropPVRBtn.Anchor |= AnchorStyles.Right;
            this.useHexForRecognizeBtn.Anchor |= AnchorStyles.Right;
            this.drawSimpleMapBtn.Anchor |= AnchorStyles.Right;
            this.reportGB.Anchor |= AnchorStyles.Right;
            this.pvrModuleLayoutGB.Anchor |= AnchorStyles.Right;
            this.FormClosing += PerfCalcZENRARADlg_FormClosing;
            string allkeys = Program.ApplicationOptions.GetTrim("PVR_MODULES");
            if (!string.IsNullOrEmpty(allkeys)) {
                // Any failure, such as bad Base64 or XML that does not match PVR_Module[], is
                // swallowed. The dialog then opens with no modules.
                try {
                    using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(allkeys))) {
                        XmlSerializer serializer = new XmlSerializer(typeof(PVR_Module[]));
                        PVR_Module[] modules = (PVR_Module[])serializer.Deserialize(stream);
                        foreach (PVR_Module m in modules) {
                            AddPVRModule(m);
                        }
                    }
                } catch 
                {
                }
            }
            this.extoutCheckCBX.Checked = Program.ApplicationOptions.Get<bool>("EXTOUT_CHECK");
            this.DontAllowChange = true;
            this.findC88BTN.BackColor = Color.LightGreen;
            SetToolTip(findC88BTN, "Выбор элемента С88 для формирований его в качестве тайм-дот");
        }
        private void CollapseReport(object sender, EventArgs e) {
            Height = 70;
            this.reportGB.Visible = false;
        }
        /// <summary>
        /// The array is built in panel order from each child's Tag. A child whose Tag is not a
        /// PVR_Module makes the cast throw, and a null Tag yields a null entry.
        /// </summary>
        private PVR_Module[] Modules {
            get {
                PVR_Module[] rt = new PVR_Module[pvrLayoutFP.Controls.Count];
                for (int i = 0; i < pvrLayoutFP.Controls.Count; i++) {
                    rt[i] = (PVR_Module)pvrLayoutFP.Controls[i].Tag;
                }
                return rt;
            }
        }

        /// <summary>
        /// findC88BTN keeps its current colour when the map mode is off, unlike the other two
        /// controls.
        /// </summary>
        private void SyncButtonColors(object sender, EventArgs e) {
            useHexForRecognizeBtn.BackColor = drawSimpleMapBtn.BackColor == Color.LightGreen ? Color.LightGreen : SystemColors.Control;
            findC88BTN.BackColor = drawSimpleMapBtn.BackColor == Color.LightGreen ? Color.LightGreen : findC88BTN.BackColor;
            this.extoutCheckCBX.BackColor = drawSimpleMapBtn.BackColor == Color.LightGreen ? Color.LightGreen : SystemColors.Control;
        }
        /// <summary>
        /// Cancelling the close keeps the instance alive, so it can be shown again.
        /// </summary>
        private void PerfCalcZENRARADlg_FormClosing(object sender, FormClosingEventArgs e) {
            this.Hide();
            e.Cancel = true;
            if (findC88BTN.BackColor != SystemColors.Control) {
                MessageBox.Show("Поиск C88 не отработан. Элемент в качестве C88 не выбран после нажатия кнопки поиска C88. Выберите элемент тайм-дот и повторите отображение карты", "Внимание!");
            }

            // Either branch leaves DesignerDoCallback holding only Callback. When it was non-null
            // it is overwritten, and when it was null, adding to null gives Callback alone.
            // Repeated closes therefore do not stack subscriptions.
            EventHandler eventHandler = DesignerWrapper.DesignerDoCallback;
            if (eventHandler != null) {
                DesignerWrapper.DesignerDoCallback = eventHandler = Callback;
            } else {
                DesignerWrapper.DesignerDoCallback += eventHandler = Callback;
            }
        }

        /// <summary>
        /// The click toggles the mode. When green, it resets the colours, tears down the active
        /// PCB's map, clears seriy, collapses the dialog and re-enables changes. Otherwise it turns
        /// the three controls green, but not findC88BTN.
        /// </summary>
        private void drawSimpleMapBtn_Click(object sender, EventArgs e) {
            if (drawSimpleMapBtn.BackColor == Color.LightGreen) {
                drawSimpleMapBtn.BackColor = SystemColors.Control;
                this.useHexForRecognizeBtn.BackColor = SystemColors.Control;
                this.extoutCheckCBX.BackColor = SystemColors.Control;
                findC88BTN.BackColor = SystemColors.Control;
                PCB pb = PCB.ActivePCB;
                if (pb != null) {
                    if (pb.MapDrawForm != null) {
                        // A disposed form is only dropped, because calling Close on it would throw
                        // ObjectDisposedException.
                        if (pb.MapDrawForm.IsDisposed) {
                            pb.MapDrawForm = null;
                        } else {
                            pb.MapDrawForm.Close();
                        }
                        pb.MapDrawForm = null;
                    }
                    pb.DestroyMap();
                }

                seriy.Clear();
                this.Height = 70;
                this.reportGB.Visible = false;

                if (gButtons is null) {
                    OpenButtons();
                }
                this.DontAllowChange = false;
                return;
            }
            drawSimpleMapBtn.BackColor = Color.LightGreen;
            this.useHexForRecognizeBtn.BackColor = Color.LightGreen;
            this.extoutCheckCBX.BackColor = Color.LightGreen;
        }
        /// <summary>
        /// Each button gets half the group's inner width less a 3 px gap, using integer division.
        /// With a width of 151 and a horizontal padding of 6, the result is (151-6-3)/2 = 71.
        /// </summary>
        private void pvrLayoutFP_SizeChanged(object sender, EventArgs eventArgs) {
            dropPVRBtn.Size = new Size(
                (pvrModuleLayoutGB.Size.Width - pvrModuleLayoutGB.Padding.Horizontal - 3) / 2,
                dropPVRBtn.Size.Height
            );
            useHexForRecognizeBtn.Size = dropPVRBtn.Size;
        }

        /// <summary>
        /// The same sizing runs on client-size changes as well, keeping both buttons equal.
        /// </summary>
        private void pvrLayoutFP_ClientSizeChanged(object sender, EventArgs eventArgs) {
            dropPVRBtn.Size = new Size(
                (pvrModuleLayoutGB.Size.Width - pvrModuleLayoutGB.Padding.Horizontal - 3) / 2,
                dropPVRBtn.Size.Height
            );
            useHexForRecognizeBtn.Size = dropPVRBtn.Size;
        }
        private void useHexForRecognizeBtn_Click(object sender, EventArgs e) {
            NavigationRun(2);
        }
        private void dropPVRBtn_Click(object sender, EventArgs e) {
            NavigationRun(1);
        }
    }
}
#pragma warning restore 1591
