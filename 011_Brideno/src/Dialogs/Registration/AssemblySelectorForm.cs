/*
 * A modal WinForms dialog for editing an Asm object. The first list shows each entry's
 * AssemblyName. The second list is filled from the selected entry's AssociatedFiles when the
 * selection changes, and from Asm.PltEntries after a board is added or removed. Add and remove
 * handlers change Asm.Entries and the list box together, so entries and list items stay in the
 * same order. Apply and save-and-exit call Asm.SaveWithoutPlt and clear the flag exposed by
 * DoSaveAsm, while exit closes without saving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Dialogs.Registration
{
    public class AssemblySelectorForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListBox asm_listbox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button add_asm_button;
        private System.Windows.Forms.GroupBox pm_groupbox;
        private System.Windows.Forms.Button add_board_button;
        private System.Windows.Forms.Button rem_board_button;
        private System.Windows.Forms.ListBox associated_pm_listbox;
        private System.Windows.Forms.Button remove_asm_button;
        private System.Windows.Forms.Button apply_button;
        private System.Windows.Forms.Button save_and_exit;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        public System.Windows.Forms.Button Options_button;
        private System.Windows.Forms.Button exit_button;

        public AssemblySelectorForm(Asm asm)
        {
            InitializeComponent();
            asm_listbox.SelectionMode = SelectionMode.One;
            asm_listbox.Enabled = true;
            Asm = asm;
            asm_listbox.Items.Clear();
            foreach (var item in Asm.Entries)
                asm_listbox.Items.Add(item.AssemblyName);
            // Setting SelectedIndex to 0 raises SelectedIndexChanged, which enables the board
            // button and loads the second list; with no entries the board button stays disabled.
            if (asm_listbox.Items.Count > 0)
                asm_listbox.SelectedIndex = 0;
            else
            {
                add_board_button.Enabled = false;
            }
        }

        public Asm Asm
        {
            get; set;
        }

        /// <summary>
        /// Starts true and is cleared by onApplyClicked and reformatAsm, whether or not the save
        /// worked; read and written through DoSaveAsm.
        /// </summary>
        bool m_doSaveModifiedAsm = true;

        private void refreshAsmAssociations()
        {
            associated_pm_listbox.Items.Clear();
            foreach (var item in Asm.PltEntries)
                associated_pm_listbox.Items.Add(item.PMName);
        }

        private string getSelectedAsmName()
        {
            return (string)asm_listbox.SelectedItem;
        }

        public bool DoSaveAsm
        {
            get { return m_doSaveModifiedAsm; }
            set { m_doSaveModifiedAsm = value; }
        }

        private void add_asm_button_Click(object sender, EventArgs e)
        {
            // The new entry gets an empty name; selecting it raises SelectedIndexChanged, whose
            // First lookup returns the earliest entry with that name, so two empty-named entries
            // resolve to the first one.
            var entry = new AsmEntry();
            entry.AssemblyName = "";
            Asm.Entries.Add(entry);
            asm_listbox.Items.Add(entry.AssemblyName);
            asm_listbox.SelectedIndex = asm_listbox.Items.Count - 1;
        }

        private void remove_asm_button_Click(object sender, EventArgs e)
        {
            if (asm_listbox.SelectedIndex == -1)
                return;
            var assemblyName = (string)asm_listbox.SelectedItem;
            // Removes the first entry whose name matches, so with duplicate names the earliest one
            // goes, while the list box loses the selected row.
            int p1 = 0;
            foreach(var item in Asm.Entries)
            {
                if(item.AssemblyName == assemblyName)
                {
                    Asm.Entries.RemoveAt(p1);
                    break;
                }
                ++p1;
            }
            asm_listbox.Items.RemoveAt(asm_listbox.SelectedIndex);
        }

        private void add_board_button_Click(object sender, EventArgs e)
        {
            // PltEntries may be null, so it is created before its names are passed to the
            // selector.
            if (Asm.PltEntries == null)
                Asm.PltEntries = new List<PltAsmEntry>();
            BoardSelectorForm form = new BoardSelectorForm(Asm.PltEntries.Select(p=>p.PMName).ToList());
            if (form.ShowDialog(this) != DialogResult.OK)
                return;
            PltAsmEntry e1;
            // A board name already present shows a message and nothing is added.
            if(Asm.PltEntries.HasElement(p=>p.PMName == form.BoardName, out e1))
            {
                MessageBox.Show("PM уже был добавлен");
                return;
            }

            Asm.PltEntries.Add(new PltAsmEntry(form.BoardName));
            associated_pm_listbox.Items.Add(form.BoardName);
        }

        void reformatAsm()
        {
            // The flag is cleared before Close so it is already false when the form closes.
            m_doSaveModifiedAsm = false;
            this.Close();
        }

        private void rem_board_button_Click(object sender, EventArgs e)
        {
            string name = (string)associated_pm_listbox.SelectedItem;
            // SelectedItem is null when no board row is selected.
            if(name == null)
            {
                MessageBox.Show("board is null");
                return;
            }

            Asm.RemovePlt(name);
            // The list is rebuilt from PltEntries rather than removing one row, so it matches
            // whatever RemovePlt left.
            refreshAsmAssociations();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        void onApplyClicked()
        {
            // The wait cursor covers only the synchronous save; failure shows a message, but the
            // flag is cleared either way.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            var f = Asm.SaveWithoutPlt();
            Cursor.Current = Cursors.Default;
            m_doSaveModifiedAsm = false;
            if (f != AsmSaveResult.SaveSuccess)
                MessageBox.Show("Ошибка при сохранении");
        }

        private void asm_listbox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (asm_listbox.SelectedItem == null)
            {
                add_board_button.Enabled = false;
                return;
            }
            add_board_button.Enabled = true;
            // First throws if no entry has the selected name, so Entries and the list box must be
            // kept in step.
            var entry = Asm.Entries.First(p => p.AssemblyName == (string)asm_listbox.SelectedItem);
            associated_pm_listbox.Items.Clear();
            foreach (var item in entry.AssociatedFiles)
                associated_pm_listbox.Items.Add(item);
        }

        private void apply_button_Click(object sender, EventArgs e)
        {
            onApplyClicked();
        }

        private void save_and_exit_Click(object sender, EventArgs e)
        {
            onApplyClicked();
            // DialogResult is OK even when the save failed, because onApplyClicked only shows a
            // message.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void exit_button_Click(object sender, EventArgs e)
        {
            // Also returns OK, but saves nothing and leaves the save flag unchanged.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void edit_registration_Click(object sender, EventArgs e)
        {
            var dlg = new RegistrationForm(true);
            dlg.ShowDialog(this);
        }

        /// <summary>
        /// Builds the controls, applies sizes and texts from the form's resources, and wires each
        /// button and the assembly list to its handler.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AssemblySelectorForm));
            this.asm_listbox = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.add_asm_button = new System.Windows.Forms.Button();
            this.pm_groupbox = new System.Windows.Forms.GroupBox();
            this.add_board_button = new System.Windows.Forms.Button();
            this.rem_board_button = new System.Windows.Forms.Button();
            this.associated_pm_listbox = new System.Windows.Forms.ListBox();
            this.remove_asm_button = new System.Windows.Forms.Button();
            this.apply_button = new System.Windows.Forms.Button();
            this.save_and_exit = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.Options_button = new System.Windows.Forms.Button();
            this.exit_button = new System.Windows.Forms.Button();
            this.pm_groupbox.SuspendLayout();
            this.SuspendLayout();

            this.asm_listbox.FormattingEnabled = true;
            resources.ApplyResources(this.asm_listbox, "asm_listbox");
            this.asm_listbox.Name = "asm_listbox";
            this.asm_listbox.SelectedIndexChanged += new System.EventHandler(this.asm_listbox_SelectedIndexChanged);

            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";

            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";

            resources.ApplyResources(this.add_asm_button, "add_asm_button");
            this.add_asm_button.Name = "add_asm_button";
            this.add_asm_button.UseVisualStyleBackColor = true;
            this.add_asm_button.Click += new System.EventHandler(this.add_asm_button_Click);

            this.pm_groupbox.Controls.Add(this.add_board_button);
            this.pm_groupbox.Controls.Add(this.rem_board_button);
            this.pm_groupbox.Controls.Add(this.associated_pm_listbox);
            resources.ApplyResources(this.pm_groupbox, "pm_groupbox");
            this.pm_groupbox.Name = "pm_groupbox";
            this.pm_groupbox.TabStop = false;

            resources.ApplyResources(this.add_board_button, "add_board_button");
            this.add_board_button.Name = "add_board_button";
            this.add_board_button.UseVisualStyleBackColor = true;
            this.add_board_button.Click += new System.EventHandler(this.add_board_button_Click);

            resources.ApplyResources(this.rem_board_button, "rem_board_button");
            this.rem_board_button.Name = "rem_board_button";
            this.rem_board_button.UseVisualStyleBackColor = true;
            this.rem_board_button.Click += new System.EventHandler(this.rem_board_button_Click);

            this.associated_pm_listbox.FormattingEnabled = true;
            resources.ApplyResources(this.associated_pm_listbox, "associated_pm_listbox");
            this.associated_pm_listbox.Name = "associated_pm_listbox";

            resources.ApplyResources(this.remove_asm_button, "remove_asm_button");
            this.remove_asm_button.Name = "remove_asm_button";
            this.remove_asm_button.UseVisualStyleBackColor = true;
            this.remove_asm_button.Click += new System.EventHandler(this.remove_asm_button_Click);

            resources.ApplyResources(this.apply_button, "apply_button");
            this.apply_button.Name = "apply_button";
            this.apply_button.UseVisualStyleBackColor = true;
            this.apply_button.Click += new System.EventHandler(this.apply_button_Click);

            resources.ApplyResources(this.save_and_exit, "save_and_exit");
            this.save_and_exit.Name = "save_and_exit";
            this.save_and_exit.UseVisualStyleBackColor = true;
            this.save_and_exit.Click += new System.EventHandler(this.save_and_exit_Click);

            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";

            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";

            resources.ApplyResources(this.Options_button, "Options_button");
            this.Options_button.Name = "Options_button";
            this.Options_button.UseVisualStyleBackColor = true;
            this.Options_button.Click += new System.EventHandler(this.edit_registration_Click);

            resources.ApplyResources(this.exit_button, "exit_button");
            this.exit_button.Name = "exit_button";
            this.exit_button.UseVisualStyleBackColor = true;
            this.exit_button.Click += new System.EventHandler(this.exit_button_Click);

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.exit_button);
            this.Controls.Add(this.Options_button);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.save_and_exit);
            this.Controls.Add(this.apply_button);
            this.Controls.Add(this.remove_asm_button);
            this.Controls.Add(this.pm_groupbox);
            this.Controls.Add(this.add_asm_button);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.asm_listbox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AssemblySelectorForm";
            this.pm_groupbox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
