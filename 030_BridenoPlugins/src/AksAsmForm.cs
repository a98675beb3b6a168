/*
 * Lets the user build an ordered list of pipe items and adapters in selectedPipeDgv, shows totals
 * for it, and writes the order into an Asm registration. Adapters come from impListBox and can be
 * moved or removed with the buttons in panel1. Adding or removing an entry recomputes the summary
 * label from GetSummaryItems. ApplySelection turns the list into the registration's Selected
 * collection; both the save button and the image button call it first, so each works from the
 * current list order.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brideno.Registration;

#endregion

namespace Brideno.Plugins
{
    public class AksAsmForm : Form
    {
        /// <summary>
        /// Registration whose Available entries are matched by name and whose Selected collection
        /// is rebuilt by ApplySelection.
        /// </summary>
        private Asm _asmRegistration;

        public AksAsmForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Writes length, weight and diameter lines to lMessage; for lengths 2 and 3.5, weights 0.4
        /// and 0.6 and diameters 0.5 and 0.8 it shows 5.5 m, 1.0 t and 0.8 m.
        /// </summary>
        private void UpdateAsmRegistration()
        {
            var ags = GetSummaryItems();
            decimal summaryLength = 0;
            decimal summaryWeight = 0;
            decimal sumDiam = 0;
            var message = "";
            // The guard matters because LINQ Max throws on an empty sequence; an empty list shows
            // zeros instead.
            if (ags.Length > 0)
            {
                summaryLength = ags.Sum(a => a.Length);
                summaryWeight = ags.Sum(a => a.Weight);
                sumDiam = ags.Max(a => a.Diam);
            }
            else
            {
                message = "";
            }

            message += $"Длина: {summaryLength}м. {Environment.NewLine}";
            message += $"Вес: {summaryWeight}т. {Environment.NewLine}";
            message += $"Максимальный диаметр: {sumDiam}м. {Environment.NewLine}";

            lMessage.Text = message;
        }

        /// <summary>
        /// Common shape for both entry kinds, so sums and maximum are taken without type checks.
        /// </summary>
        private class AsmSummaryItem
        {
            private decimal _weight;

            private decimal _length;

            private decimal _diam;

            public decimal Weight
            {
                get { return _weight; }
                set { _weight = value; }
            }

            public decimal Length
            {
                get { return _length; }
                set { _length = value; }
            }

            public decimal Diam
            {
                get { return _diam; }
                set { _diam = value; }
            }
        }

        /// <summary>
        /// Maps each list entry to a summary item in list order; entries of any other type are
        /// skipped. Pipe items supply Len as their length.
        /// </summary>
        private AsmSummaryItem[] GetSummaryItems()
        {
            var result = new List<AsmSummaryItem>();
            foreach (var entry in selectedPipeDgv.Items)
            {
                if (entry is AksAsm.AksAsmItem asmItem)
                {
                    result.Add(new AsmSummaryItem
                    {
                        Diam = asmItem.Diam,
                        Length = asmItem.Len,
                        Weight = asmItem.Weight
                    });
                }
                else if (entry is AdapterAsmEntry adapterEntry)
                {
                    result.Add(new AsmSummaryItem
                    {
                        Diam = adapterEntry.Diam,
                        Length = adapterEntry.Length,
                        Weight = adapterEntry.Weight
                    });
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Walks the list in order, collecting adapters until the next pipe item, which receives
        /// them as UpperAdapters. For [A1, A2, P1, A3, P2], P1 gets [A1, A2], P2 gets [A3], and
        /// Selected becomes A1, A2, P1's match, A3, P2's match. Adapters after the last pipe item
        /// enter Selected but are attached to no pipe item.
        /// </summary>
        private void ApplySelection()
        {
            var pendingAdapters = new List<AdapterAsmEntry>();
            _asmRegistration.Selected.Clear();
            foreach (var entry in selectedPipeDgv.Items)
            {
                if (entry is AksAsm.AksAsmItem asmItem)
                {
                    // ToArray takes a snapshot before Clear, so the array given to this item is
                    // not emptied by the reset for the next group.
                    asmItem.UpperAdapters = pendingAdapters.ToArray();
                    pendingAdapters.Clear();
                    // Selected receives the Available entry whose GetName equals the item's
                    // Plt.Name, not the list item itself.
                    var available = _asmRegistration.Available.FirstOrDefault(a => a.GetName() == asmItem.Plt.Name);
                    _asmRegistration.Selected.Add(available);
                }
                else if (entry is AdapterAsmEntry adapterEntry)
                {
                    _asmRegistration.Selected.Add(adapterEntry);
                    pendingAdapters.Add(adapterEntry);
                }
            }
        }

        /// <summary>
        /// Selection must be applied before Save so the saved registration matches the list.
        /// </summary>
        private void buttonPlus_Click(object sender, EventArgs e)
        {
            ApplySelection();
            _asmRegistration.Save();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Panel1's move and remove buttons are usable only while an adapter is selected.
            panel1.Enabled = selectedPipeDgv.SelectedItem is AdapterAsmEntry;
        }

        private void buttonMinus_Click(object sender, EventArgs e)
        {
            // Adds the CloneXml result for the adapter picked in impListBox to the end of the
            // list, then refreshes the totals.
            if (impListBox.SelectedItem is AdapterAsmEntry adapterEntry)
            {
                selectedPipeDgv.Items.Add(ObjectExtensions.CloneXml(adapterEntry));
                UpdateAsmRegistration();
            }
        }

        private void buttonUp_Click(object sender, EventArgs e)
        {
            // Moves the selection to index + 1; with three items, index 1 goes to 2, while index 2
            // is left alone.
            if (selectedPipeDgv.SelectedIndex < 0 || selectedPipeDgv.SelectedItem == null)
                return;

            if (selectedPipeDgv.SelectedIndex + 1 < selectedPipeDgv.Items.Count)
            {
                var index = selectedPipeDgv.SelectedIndex;
                var item = selectedPipeDgv.SelectedItem;
                // Clearing and then restoring the selection around the remove and insert keeps the
                // moved item selected and re-runs the selection handler, so panel1 follows it.
                selectedPipeDgv.SelectedItem = null;
                selectedPipeDgv.Items.Remove(item);
                selectedPipeDgv.Items.Insert(index + 1, item);
                selectedPipeDgv.SelectedItem = item;
            }
        }

        private void buttonDown_Click(object sender, EventArgs e)
        {
            // Moves the selection to index - 1; index 0 returns early, and index 2 becomes 1.
            if (selectedPipeDgv.SelectedIndex <= 0 || selectedPipeDgv.SelectedItem == null)
                return;

            var index = selectedPipeDgv.SelectedIndex;
            var item = selectedPipeDgv.SelectedItem;
            selectedPipeDgv.SelectedItem = null;
            selectedPipeDgv.Items.Remove(item);
            selectedPipeDgv.Items.Insert(index - 1, item);
            selectedPipeDgv.SelectedItem = item;
        }

        private void buttonRegister_Click(object sender, EventArgs e)
        {
            // Removes the selected entry and recomputes the totals; reordering does not, since
            // sums and maximum ignore order.
            if (selectedPipeDgv.SelectedItem != null)
            {
                var item = selectedPipeDgv.SelectedItem;
                selectedPipeDgv.Items.Remove(item);
                UpdateAsmRegistration();
            }
        }

        private void btn_CreateImage_Click(object sender, EventArgs e)
        {
            // Applies the selection without saving, then decodes the bytes from GetAsmImage as a
            // bitmap and shows it modally.
            ApplySelection();
            var imageForm = new AsmImageWindowForm(
                new Bitmap(new MemoryStream(_asmRegistration.GetAsmImage(_asmRegistration.AsnImageYCoef))));
            imageForm.ShowDialog();
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private IContainer components = null;

        private Button buttonUp;

        private Button buttonDown;

        private Button buttonRegister;

        private Label label1;

        /// <summary>
        /// Ordered working list that ApplySelection and GetSummaryItems read.
        /// </summary>
        private ListBox selectedPipeDgv;

        private Label label2;

        /// <summary>
        /// Source of adapters that buttonMinus appends to the working list.
        /// </summary>
        private ListBox impListBox;

        private Button buttonPlus;

        private Button buttonMinus;

        /// <summary>
        /// Holds the move and remove buttons; its Enabled state is set from the current selection.
        /// </summary>
        private Panel panel1;

        private GroupBox groupBox1;

        private Label lMessage;

        private Button btnCreateImage;

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(Brideno.Plugins.AksAsmForm));
            buttonRegister = new Button();
            buttonUp = new Button();
            buttonDown = new Button();
            label1 = new Label();
            selectedPipeDgv = new ListBox();
            label2 = new Label();
            impListBox = new ListBox();
            buttonPlus = new Button();
            buttonMinus = new Button();
            panel1 = new Panel();
            groupBox1 = new GroupBox();
            lMessage = new Label();
            btnCreateImage = new Button();
            panel1.SuspendLayout();
            groupBox1.SuspendLayout();
            SuspendLayout();
            //
            // buttonRegister
            //
            resources.ApplyResources(buttonRegister, "buttonRegister");
            buttonRegister.Name = "buttonRegister";
            buttonRegister.UseVisualStyleBackColor = true;
            buttonRegister.Click += buttonRegister_Click;
            //
            // buttonUp
            //
            resources.ApplyResources(buttonUp, "buttonUp");
            buttonUp.Name = "buttonUp";
            buttonUp.UseVisualStyleBackColor = true;
            buttonUp.Click += buttonUp_Click;
            //
            // buttonDown
            //
            resources.ApplyResources(buttonDown, "buttonDown");
            buttonDown.Name = "buttonDown";
            buttonDown.UseVisualStyleBackColor = true;
            buttonDown.Click += buttonDown_Click;
            //
            // label1
            //
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            //
            // selectedPipeDgv
            //
            resources.ApplyResources(selectedPipeDgv, "selectedPipeDgv");
            selectedPipeDgv.FormattingEnabled = true;
            selectedPipeDgv.Name = "selectedPipeDgv";
            selectedPipeDgv.SelectedIndexChanged += listBox1_SelectedIndexChanged;
            //
            // label2
            //
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            //
            // impListBox
            //
            resources.ApplyResources(impListBox, "impListBox");
            impListBox.FormattingEnabled = true;
            impListBox.Name = "impListBox";
            //
            // buttonPlus
            //
            resources.ApplyResources(buttonPlus, "buttonPlus");
            buttonPlus.Name = "buttonPlus";
            buttonPlus.UseVisualStyleBackColor = true;
            buttonPlus.Click += buttonPlus_Click;
            //
            // buttonMinus
            //
            resources.ApplyResources(buttonMinus, "buttonMinus");
            buttonMinus.Name = "buttonMinus";
            buttonMinus.UseVisualStyleBackColor = true;
            buttonMinus.Click += buttonMinus_Click;
            //
            // panel1
            //
            panel1.Controls.Add(buttonUp);
            panel1.Controls.Add(buttonDown);
            panel1.Controls.Add(buttonRegister);
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            //
            // groupBox1
            //
            groupBox1.Controls.Add(lMessage);
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            //
            // lMessage
            //
            resources.ApplyResources(lMessage, "lMessage");
            lMessage.Name = "lMessage";
            //
            // btnCreateImage
            //
            resources.ApplyResources(btnCreateImage, "btnCreateImage");
            btnCreateImage.Name = "btnCreateImage";
            btnCreateImage.UseVisualStyleBackColor = true;
            btnCreateImage.Click += btn_CreateImage_Click;
            //
            // AksAsmForm
            //
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(btnCreateImage);
            Controls.Add(groupBox1);
            Controls.Add(panel1);
            Controls.Add(buttonMinus);
            Controls.Add(buttonPlus);
            Controls.Add(label2);
            Controls.Add(impListBox);
            Controls.Add(label1);
            Controls.Add(selectedPipeDgv);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AksAsmForm";
            panel1.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
