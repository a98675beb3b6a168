/*
 * A small Windows Forms dialog that lets the user pick a plan folder and then run a web-service
 * update. Browse opens a folder picker that starts at RegPaths.PlanshPath and writes the last
 * segment of the chosen path into the plan label. Update calls Utils.UpdateWS. InitializeComponent
 * builds the layout through static helpers that take plain object arguments and cast them to the
 * control type they set. Every control name and caption comes from StringTable by integer index.
 */
using System;
using Brideno;
using System.Windows.Forms;
using System.IO;


namespace Brideno.Dialogs
{

    /// <summary>
    /// Summary description for UpdateWSDataDlg.
    /// </summary>
    public class UpdateWSDataDlg : System.Windows.Forms.Form
    {
        /// <summary>
        /// PltPath has no field of its own: reading or writing it goes straight to planLabel's
        /// text, so the label on screen is the only copy of the chosen value.
        /// </summary>
        private string PltPath
        {
            get { return planLabel.Text; }
            set { planLabel.Text = value; }
        }

        private System.Windows.Forms.Button updateButton;
        private System.Windows.Forms.GroupBox planGroupBox;
        private System.Windows.Forms.Label planLabel;
        private System.Windows.Forms.Button browseButton;
        /// <summary>
        /// components starts as null, and Dispose checks for null before releasing it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private void OnUpdateClick(object a, System.EventArgs b)
        {
            // The update runs synchronously inside the click handler, so the dialog cannot respond
            // until Utils.UpdateWS returns.
            RunWebServiceUpdate();
        }

        private void OnBrowseClick(object a, System.EventArgs b)
        {
            System.Windows.Forms.FolderBrowserDialog
    c = default;
            c = 
                    new System.Windows.Forms.FolderBrowserDialog();
            // The picker is seeded with the stored plan path, so browsing starts from that folder.
            c.SelectedPath = (string)GetPlanPath();
            // On Cancel, or on any result other than OK, the label keeps its previous text.
            if (c.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            // Only the last path segment is kept, with any extension removed: choosing
            // C:\Plans\North.old shows North in the label.
            PltPath = 
                            (string)GetFolderName((string)GetSelectedPath(c));
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container is released only on the Dispose() path, not when disposing
            // is false.
            if (disposing)
            {
                if (components != null)
                {
                    DisposeObject(components);
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every control name and caption in InitializeComponent is resolved through this index
        /// lookup or a direct call to the same StringTable method.
        /// </summary>
        private static object GetString(int a)
        {
            return StringTable.Strings.FqYXV7RdmY(a);
        }

        /// <summary>
        /// The key must be a string, or the cast throws.
        /// </summary>
        private static object
    ReadSetting(object a)
        {
            return Brideno.UserSettings.Get((string)a);
        }

        private static object
    GetControlText(object a)
        {
            return ((System.Windows.Forms.Control)a).Text;
        }

        private static object
    RunWebServiceUpdate()
        {
            return Brideno.Utils.UpdateWS();
        }

        private static object
    GetPlanPath()
        {
            return Brideno.RegPaths.PlanshPath;
        }

        private static object
    GetSelectedPath(object a)
        {
            return ((System.Windows.Forms.FolderBrowserDialog)a).SelectedPath;
        }

        /// <summary>
        /// For a drive root such as C:\, the result is an empty string, which leaves the label
        /// blank.
        /// </summary>
        private static object
    GetFolderName(object a)
        {
            return System.IO.Path.GetFileNameWithoutExtension((string)a);
        }

        /// <summary>
        /// This helper and the setters below it cast their object argument to the control type they
        /// touch, so passing the wrong kind of object fails at run time with InvalidCastException
        /// rather than at compile time.
        /// </summary>
        private static void
    DisposeObject(object a)
        {
            ((System.IDisposable)a).Dispose();
        }

        private static void
    SuspendControlLayout(object a)
        {
            ((System.Windows.Forms.Control)a).SuspendLayout();
        }

        private static void
    SetLocation(object a, System.Drawing.Point b)
        {
            ((System.Windows.Forms.Control)a).Location = b;
        }

        private static void
    SetControlName(object a, object b)
        {
            ((System.Windows.Forms.Control)a).Name = (string)b;
        }

        private static void
    SetSize(object a, System.Drawing.Size b)
        {
            ((System.Windows.Forms.Control)a).Size = b;
        }

        private static void
    SetTabIndex(object a, int b)
        {
            ((System.Windows.Forms.Control)a).TabIndex = b;
        }

        private static void
    SetUseVisualStyleBackColor(object a, bool b)
        {
            ((System.Windows.Forms.ButtonBase)a).UseVisualStyleBackColor = b;
        }

        private static void
    AddClickHandler(object a, object b)
        {
            ((System.Windows.Forms.Control)a).Click += (System.EventHandler)b;
        }

        private static object
    GetControlCollection(object a)
        {
            return ((System.Windows.Forms.Control)a).Controls;
        }

        private static void
    AddControl(object a, object b)
        {
            ((System.Windows.Forms.Control.ControlCollection)a).Add((System.Windows.Forms.Control)b);
        }

        /// <summary>
        /// With TabStop false, focus never lands on the group box itself, while the Browse button
        /// inside it keeps its own tab index.
        /// </summary>
        private static void
    SetTabStop(object a, bool b)
        {
            ((System.Windows.Forms.GroupBox)a).TabStop = b;
        }

        private static void
    SetText(object a, object b)
        {
            ((System.Windows.Forms.Control)a).Text = (string)b;
        }

        private static void
    SetAutoSize(object a, bool b)
        {
            ((System.Windows.Forms.Control)a).AutoSize = b;
        }

        private static void
    SetAutoScaleDimensions(object a, System.Drawing.SizeF b)
        {
            ((System.Windows.Forms.ContainerControl)a).AutoScaleDimensions = b;
        }

        private static void
    SetAutoScaleMode(object a, System.Windows.Forms.AutoScaleMode b)
        {
            ((System.Windows.Forms.ContainerControl)a).AutoScaleMode = b;
        }

        private static void
    SetClientSize(object a, System.Drawing.Size b)
        {
            ((System.Windows.Forms.Form)a).ClientSize = b;
        }

        private static object
    GetChildControls(object a)
        {
            return ((System.Windows.Forms.Control)a).Controls;
        }

        private static void
    SetFormName(object a, object b)
        {
            ((System.Windows.Forms.Control)a).Name = (string)b;
        }

        private static void
    SetStartPosition(object a, System.Windows.Forms.FormStartPosition b)
        {
            ((System.Windows.Forms.Form)a).StartPosition = b;
        }

        private static void
    PerformControlLayout(object a)
        {
            ((System.Windows.Forms.Control)a).PerformLayout();
        }

        /// <summary>
        /// Suspends both the form's and the group box's layout while controls are sized and
        /// captioned. It then nests the Browse button and label in the group box and adds the group
        /// box and Update button to the form. Layout resumes on the group box before the form.
        /// AutoScaleMode.Font with 6x13 base dimensions rescales the 269x150 client area when the
        /// system font differs.
        /// </summary>
        private void InitializeComponent()
        {
            updateButton = new System.Windows.Forms.Button();
            planGroupBox = new System.Windows.Forms.GroupBox();
            browseButton = new System.Windows.Forms.Button();
            planLabel = new System.Windows.Forms.Label();
            planGroupBox.SuspendLayout();
            SuspendControlLayout(this);

            SetLocation(updateButton, new System.Drawing.Point(12, 107));
            SetControlName(updateButton, GetString(812));
            SetSize(updateButton, new System.Drawing.Size(81, 34));
            SetTabIndex(updateButton, 0);
            updateButton.Text = StringTable.Strings.FqYXV7RdmY(842);
            SetUseVisualStyleBackColor(updateButton, true);
            AddClickHandler(updateButton, new System.EventHandler(OnUpdateClick));

            ((System.Windows.Forms.Control.ControlCollection)GetControlCollection(planGroupBox)).Add((System.Windows.Forms.Control)browseButton);
            AddControl(GetControlCollection(planGroupBox), planLabel);
            SetLocation(planGroupBox, new System.Drawing.Point(12, 12));
            planGroupBox.Name = StringTable.Strings.FqYXV7RdmY(862);
            SetSize(planGroupBox, new System.Drawing.Size(221, 71));
            SetTabIndex(planGroupBox, 1);
            SetTabStop(planGroupBox, false);
            SetText(planGroupBox, GetString(884));

            SetLocation(browseButton, new System.Drawing.Point(6, 42));
            browseButton.Name = (string)GetString(918);
            SetSize(browseButton, new System.Drawing.Size(75, 23));
            SetTabIndex(browseButton, 1);
            SetText(browseButton, GetString(962));
            SetUseVisualStyleBackColor(browseButton, true);
            AddClickHandler(browseButton, new System.EventHandler(OnBrowseClick));

            SetAutoSize(planLabel, true);
            SetLocation(planLabel, new System.Drawing.Point(6, 16));
            SetControlName(planLabel, GetString(976));
            SetSize(planLabel, new System.Drawing.Size(114, 13));
            SetTabIndex(planLabel, 0);
            SetText(planLabel, GetString(1006));

            SetAutoScaleDimensions(this, new System.Drawing.SizeF(6f, 13f));
            SetAutoScaleMode(this, System.Windows.Forms.AutoScaleMode.Font);
            SetClientSize(this, new System.Drawing.Size(269, 150));
            AddControl(this.Controls, planGroupBox);
            AddControl(GetChildControls(this), updateButton);
            SetFormName(this, GetString(1044));
            SetStartPosition(this, System.Windows.Forms.FormStartPosition.CenterScreen);
            SetText(this, GetString(1078));
            planGroupBox.ResumeLayout(false);
            PerformControlLayout(planGroupBox);
            this.ResumeLayout(false);
        }
    }
}
