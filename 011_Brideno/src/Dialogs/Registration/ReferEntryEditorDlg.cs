/*
 * Shows one ReferEntry in a dialog, lets the user edit its name, description and comment, and
 * saves it with ReferEntry.Commit. Two constructors take an existing entry for editing and wire up
 * the OK, Save and Create buttons. The third loads an entry from a file path and shows it
 * read-only. The Save button and the closing handler both copy the trimmed box texts into the
 * entry and compare the password box with a fixed string. A match switches BridenoProject.Instance
 * into administrator mode; any other text stamps UserId 1002 before committing, and a failed
 * Commit is signalled with a beep.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Dialogs.Registration
{
    public class ReferEntryEditorDlg : Form
    {
        /// <summary>
        /// Entry shown by the dialog; the constructors set it, and the Save, OK and closing
        /// handlers all read and update it.
        /// </summary>
        private ReferEntry referEntry;
        private IContainer components;
        private TextBox passwordTextBox;
        private RichTextBox descriptionTextBox;
        private Button createButton;
        private Button okButton;
        private Button saveButton;
        private Label commentLabel;
        private RichTextBox commentTextBox;
        private Label passwordLabel;
        private Label descriptionLabel;
        private TextBox nameTextBox;
        private Label nameLabel;
        private Label fileNameLabel;
        private TextBox fileNameTextBox;

        /// <summary>
        /// Lets callers read the entry after the dialog closes; setting it does not refresh the
        /// text boxes, which are filled only in the constructors.
        /// </summary>
        public ReferEntry ReferEntry {
            get {
                return this.referEntry;
            }
            set {
                this.referEntry = value;
            }
        }

        /// <summary>
        /// Edit constructor. disableName is copied straight into nameTextBox.Enabled and its
        /// negation into ReadOnly, so true leaves the name editable and false locks it.
        /// </summary>
        public ReferEntryEditorDlg(ReferEntry entry, bool disableName)
        {
            this.InitializeComponent();
            foreach (TextBox textBox in this.Controls.OfType<TextBox>())
            {
                // Only text boxes whose Tag converts to the string "Value" get the auto-height
                // behavior; Convert.ToString turns a null Tag into an empty string, so untagged
                // boxes are skipped.
                if (Convert.ToString(textBox.Tag) == "Value")
                {
                    TextBox valueBox = textBox;
                    valueBox.Multiline = true;
                    // Grows the box to two lines when its text is longer than 18 characters and
                    // shrinks it back otherwise. A 25-character value at height 17 becomes 32, and
                    // cutting it to 10 characters at height 32 returns it to 17. The height bounds
                    // keep the handler from changing a height it has already set when it is raised
                    // again.
                    valueBox.Resize += delegate(object s, EventArgs arg)
                    {
                        if (valueBox.Text.Length > 18 && valueBox.Height < 34)
                        {
                            valueBox.Height = 32;
                        }
                        else
                        {
                            if (valueBox.Text.Length <= 18 && valueBox.Height > 17)
                            {
                                valueBox.Height = 17;
                            }
                        }
                    };
                    valueBox.TextAlign = HorizontalAlignment.Right;
                    valueBox.Size = new Size(213, 17);
                    valueBox.BringToFront();
                }
            }
            this.referEntry = entry;
            this.fileNameTextBox.Enabled = false;
            this.fileNameTextBox.ReadOnly = true;
            this.nameTextBox.Enabled = disableName;
            this.nameTextBox.ReadOnly = !disableName;
            // The file name is built from the entry Id, so Id 7 gives "УБР-7.rx"; the box is
            // disabled and read-only, so it only displays the name.
            this.fileNameTextBox.Text = "УБР-" + this.referEntry.Id.ToString() + ".rx";
            this.nameTextBox.Text = this.referEntry.Name;
            this.descriptionTextBox.Text = this.referEntry.Description;
            this.commentTextBox.Text = this.referEntry.Comment;
            // The password box always starts empty; its text is read only by the OK, Save and
            // closing handlers.
            this.passwordTextBox.Text = "";
            this.PerformLayout();
            // The closing handler commits the entry whenever the dialog closes with a result other
            // than Cancel.
            this.FormClosing += this.ReferEntryEditorDlg_FormClosing;
            this.okButton.Click += this.OkButton_Click;
            this.saveButton.Click += this.SaveButton_Click;
            this.createButton.Click += this.CreateButton_Click;
        }

        /// <summary>
        /// Same as the two-argument constructor, except that the name box is always editable.
        /// </summary>
        public ReferEntryEditorDlg(ReferEntry entry)
        {
            this.InitializeComponent();
            foreach (TextBox textBox in this.Controls.OfType<TextBox>())
            {
                if (Convert.ToString(textBox.Tag) == "Value")
                {
                    TextBox valueBox = textBox;
                    valueBox.Multiline = true;
                    valueBox.Resize += delegate(object s, EventArgs arg)
                    {
                        if (valueBox.Text.Length > 18 && valueBox.Height < 34)
                        {
                            valueBox.Height = 32;
                        }
                        else
                        {
                            if (valueBox.Text.Length <= 18 && valueBox.Height > 17)
                            {
                                valueBox.Height = 17;
                            }
                        }
                    };
                    valueBox.TextAlign = HorizontalAlignment.Right;
                    valueBox.Size = new Size(213, 17);
                    valueBox.BringToFront();
                }
            }
            this.referEntry = entry;
            this.fileNameTextBox.Enabled = false;
            this.fileNameTextBox.ReadOnly = true;
            this.nameTextBox.Enabled = true;
            this.nameTextBox.ReadOnly = false;
            this.fileNameTextBox.Text = "УБР-" + this.referEntry.Id.ToString() + ".rx";
            this.nameTextBox.Text = this.referEntry.Name;
            this.descriptionTextBox.Text = this.referEntry.Description;
            this.commentTextBox.Text = this.referEntry.Comment;
            this.passwordTextBox.Text = "";
            this.PerformLayout();
            this.FormClosing += this.ReferEntryEditorDlg_FormClosing;
            this.okButton.Click += this.OkButton_Click;
            this.saveButton.Click += this.SaveButton_Click;
            this.createButton.Click += this.CreateButton_Click;
        }

        /// <summary>
        /// View constructor: reads the entry from fileName and shows every field read-only, with
        /// the window title carrying only the file part of the path.
        /// </summary>
        public ReferEntryEditorDlg(string fileName)
        {
            this.InitializeComponent();
            foreach (TextBox textBox in this.Controls.OfType<TextBox>())
            {
                if (Convert.ToString(textBox.Tag) == "Value")
                {
                    TextBox valueBox = textBox;
                    valueBox.Multiline = true;
                    valueBox.Resize += delegate(object s, EventArgs arg)
                    {
                        if (valueBox.Text.Length > 18 && valueBox.Height < 34)
                        {
                            valueBox.Height = 32;
                        }
                        else
                        {
                            if (valueBox.Text.Length <= 18 && valueBox.Height > 17)
                            {
                                valueBox.Height = 17;
                            }
                        }
                    };
                    valueBox.TextAlign = HorizontalAlignment.Right;
                    valueBox.Size = new Size(213, 17);
                    valueBox.BringToFront();
                }
            }
            this.referEntry = new ReferEntry(fileName);
            this.Text = "Просмотр справочника - " + Path.GetFileName(fileName);
            this.fileNameTextBox.Enabled = false;
            this.fileNameTextBox.ReadOnly = true;
            this.nameTextBox.Enabled = false;
            this.nameTextBox.ReadOnly = true;
            this.fileNameTextBox.Text = "УБР-" + this.referEntry.Id.ToString() + ".rx";
            this.nameTextBox.Text = this.referEntry.Name;
            this.descriptionTextBox.Text = this.referEntry.Description;
            this.descriptionTextBox.ReadOnly = true;
            this.commentTextBox.Text = this.referEntry.Comment;
            this.commentTextBox.ReadOnly = true;
            this.passwordTextBox.Text = "";
            this.PerformLayout();
            // Create, password and Save controls are hidden and no Click handlers are attached
            // here, so the OK button, relabelled to close, ends the dialog only through its
            // designer DialogResult of OK.
            this.createButton.Visible = false;
            this.passwordTextBox.Visible = false;
            this.passwordLabel.Visible = false;
            this.FormClosing += this.ReferEntryEditorDlg_FormClosing;
            this.okButton.Text = "Закрыть";
            this.saveButton.Visible = false;
        }

        private void ReferEntryEditorDlg_FormClosing(object sender, EventArgs e)
        {
            ReferEntry entry = this.referEntry;
            entry.Name = this.nameTextBox.Text.Trim();
            entry.Description = this.descriptionTextBox.Text.Trim();
            entry.Comment = this.commentTextBox.Text.Trim();
            // On Cancel, a difference reported by Equals brings up a Yes/No/Cancel prompt: No
            // turns the result into OK, while Yes or Cancel keeps it as Cancel.
            if (this.DialogResult == DialogResult.Cancel)
            {
                if (!entry.Equals(this.referEntry))
                {
                    string text = "Подтвердите выход\nСправочник \"" + this.referEntry.Name + "\" был изменён.\nСохранить его?";
                    string caption = "Закрыть справочник \"" + this.referEntry.Name + "\"";
                    DialogResult dr = MessageBox.Show(text, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                    if (!dr.Equals(DialogResult.No))
                    {
                        this.DialogResult = DialogResult.Cancel;
                    }
                    else
                    {
                        this.DialogResult = DialogResult.OK;
                    }
                }
            }
            else
            {
                // A password that matches the fixed string logs the event and sets the
                // project-wide Administrator flag. Any other text, including an empty box, assigns
                // UserId 1002 instead.
                bool flag3 = string.Equals(this.passwordTextBox.Text, "<admin-password>", StringComparison.Ordinal);
                if (flag3)
                {
                    EventLogger.RaiseGlobalOut(2, 0, "Администратор подключился к системе!");
                    BridenoProject.Instance.Administrator = true;
                }
                else
                {
                    entry.UserId = 1002;
                }
                // When Commit returns false, the result is reset to None and a beep signals the
                // failure; on success, entry is stored back into referEntry.
                if (!entry.Commit())
                {
                    this.DialogResult = DialogResult.None;
                    Kernel32.Beep(100);
                }
                else
                {
                    this.referEntry = entry;
                }
            }
        }

        /// <summary>
        /// The password check runs first, so a matching password sets Administrator before the
        /// protocol-file test. RetrieveFromProtocolFile is called on every click. When it returns
        /// true and the project is not in administrator mode, the handler beeps instead of calling
        /// Close; otherwise Close starts the closing handler.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            bool flag = string.Equals(this.passwordTextBox.Text, "<admin-password>", StringComparison.Ordinal);
            if (flag)
            {
                EventLogger.RaiseGlobalOut(2, 0, "Администратор подключился к системе!");
                BridenoProject.Instance.Administrator = true;
            }
            bool flag2 = this.referEntry.RetrieveFromProtocolFile() && !BridenoProject.Instance.Administrator;
            if (flag2)
            {
                Kernel32.Beep(100);
            }
            else
            {
                this.Close();
            }
        }

        /// <summary>
        /// Commits the edited fields without closing the dialog. The administrator and UserId
        /// handling matches the closing handler, and a failed Commit only beeps.
        /// </summary>
        private void SaveButton_Click(object sender, EventArgs e)
        {
            this.referEntry.Name = this.nameTextBox.Text.Trim();
            this.referEntry.Description = this.descriptionTextBox.Text.Trim();
            this.referEntry.Comment = this.commentTextBox.Text.Trim();
            bool flag = string.Equals(this.passwordTextBox.Text, "<admin-password>", StringComparison.Ordinal);
            if (flag)
            {
                EventLogger.RaiseGlobalOut(2, 0, "Администратор подключился к системе!");
                BridenoProject.Instance.Administrator = true;
            }
            else
            {
                this.referEntry.UserId = 1002;
            }
            if (!this.referEntry.Commit())
            {
                Kernel32.Beep(100);
            }
        }

        /// <summary>
        /// Refuses creation when the project already holds at least ReferEntryKeyCountMax entries.
        /// With a maximum of 10 and 10 entries, the error box appears; below the limit the handler
        /// does nothing further.
        /// </summary>
        private void CreateButton_Click(object sender, EventArgs e)
        {
            bool flag = BridenoProject.Instance.ReferEntries.Count >= BridenoProject.Instance.RegConfiguration.ReferEntryKeyCountMax;
            if (flag)
            {
                string text = "Невозможно создать справочник.\nКоличество справочников не должно превышать ";
                text = text + Convert.ToString(BridenoProject.Instance.RegConfiguration.ReferEntryKeyCountMax) + " штук.";
                MessageBox.Show(text, "Ошибка создания справочника", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Frees the designer components, then calls the base Dispose through finally, even if
        /// freeing them throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && this.components != null)
                {
                    this.components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Builds every control and sets positions, sizes and tab order between SuspendLayout and
        /// ResumeLayout, so the form lays itself out once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.passwordTextBox = new TextBox();
            this.descriptionTextBox = new RichTextBox();
            this.createButton = new Button();
            this.okButton = new Button();
            this.saveButton = new Button();
            this.commentLabel = new Label();
            this.commentTextBox = new RichTextBox();
            this.passwordLabel = new Label();
            this.descriptionLabel = new Label();
            this.nameTextBox = new TextBox();
            this.nameLabel = new Label();
            this.fileNameLabel = new Label();
            this.fileNameTextBox = new TextBox();
            this.SuspendLayout();
            this.passwordTextBox.PasswordChar = '●';
            this.passwordTextBox.Location = new Point(354, 75);
            this.passwordTextBox.Size = new Size(261, 20);
            this.passwordTextBox.TabIndex = 2;
            this.descriptionTextBox.BackColor = SystemColors.ScrollBar;
            this.descriptionTextBox.Location = new Point(12, 135);
            this.descriptionTextBox.Size = new Size(603, 140);
            this.descriptionTextBox.TabIndex = 3;
            this.createButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.createButton.Location = new Point(495, 485);
            this.createButton.Size = new Size(120, 42);
            this.createButton.TabIndex = 7;
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(371, 485);
            this.okButton.Size = new Size(120, 42);
            this.okButton.TabIndex = 6;
            this.saveButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.saveButton.Location = new Point(247, 485);
            this.saveButton.Size = new Size(120, 42);
            this.saveButton.TabIndex = 5;
            this.commentLabel.Location = new Point(30, 355);
            this.commentLabel.Size = new Size(126, 13);
            this.commentTextBox.BackColor = SystemColors.ScrollBar;
            this.commentTextBox.Location = new Point(12, 372);
            this.commentTextBox.Size = new Size(603, 100);
            this.commentTextBox.TabIndex = 4;
            this.passwordLabel.RightToLeft = RightToLeft.Yes;
            this.passwordLabel.Location = new Point(12, 78);
            this.passwordLabel.Size = new Size(100, 13);
            this.descriptionLabel.RightToLeft = RightToLeft.Yes;
            this.descriptionLabel.Location = new Point(12, 115);
            this.descriptionLabel.Size = new Size(100, 13);
            this.nameTextBox.Location = new Point(384, 45);
            this.nameTextBox.Size = new Size(231, 22);
            this.nameTextBox.TabIndex = 1;
            this.nameLabel.RightToLeft = RightToLeft.Yes;
            this.nameLabel.Location = new Point(12, 48);
            this.nameLabel.Size = new Size(94, 13);
            this.fileNameLabel.RightToLeft = RightToLeft.Yes;
            this.fileNameLabel.Location = new Point(12, 19);
            this.fileNameLabel.Size = new Size(94, 13);
            this.fileNameTextBox.Location = new Point(384, 16);
            this.fileNameTextBox.Size = new Size(231, 22);
            this.fileNameTextBox.TabIndex = 0;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(627, 536);
            this.Controls.Add(this.fileNameTextBox);
            this.Controls.Add(this.fileNameLabel);
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.nameTextBox);
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.commentTextBox);
            this.Controls.Add(this.commentLabel);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.createButton);
            this.Controls.Add(this.descriptionTextBox);
            this.Controls.Add(this.passwordTextBox);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.Manual;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
