/*
 * Shows file paths in a details list view, one row per path, with the file name and full path in
 * each row, and every row selected at start. Pressing OK copies the full paths of the rows still
 * selected into _FileNames. FileName and FileNames then read that array, and either property can
 * also overwrite it directly. The designer layout gives the list view four columns and six groups,
 * but the constructor adds rows without assigning any group.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Brideno
{
    public class PasteGDTDialog : Form
    {
        public PasteGDTDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>Lists the GDT paths read from the clipboard, all picked; OK hands on the picked ones.</summary>
        public PasteGDTDialog(List<string> sections) : this()
        {
            // A null list is replaced by an empty one, so the dialog opens with no rows instead of
            // failing in the loop.
            this.sections = sections ?? new List<string>();
            foreach (string s in this.sections)
                this.listView.Items.Add(new ListViewItem(new[] { System.IO.Path.GetFileName(s), s }) { Selected = true });
            // The handler reads the second subitem, which is the full path, not the shown name. If
            // nothing is selected, _FileNames becomes an empty array and FileName returns null.
            this.okButton.Click += (o, e) => this._FileNames = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<ListViewItem>(this.listView.SelectedItems), i => i.SubItems[1].Text));
        }

        public string FileName
        {
            get
            {
                // The check covers both a dialog never confirmed (null array) and one confirmed
                // with no rows selected (empty array).
                if (this._FileNames != null && this._FileNames.Length > 0)
                {
                    return this._FileNames[0];
                }
                return null;
            }
            set
            {
                // Setting a single name replaces any earlier list. A null value yields a
                // one-element array holding null, so FileName returns null again.
                this._FileNames = new string[] { value };
            }
        }

        public string[] FileNames
        {
            get
            {
                return this._FileNames;
            }
            set
            {
                this._FileNames = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ListViewGroup listViewGroup = new System.Windows.Forms.ListViewGroup("Patient-Stammdaten", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup2 = new System.Windows.Forms.ListViewGroup("Fall-Stammdaten", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup3 = new System.Windows.Forms.ListViewGroup("Ergebnisdaten", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup4 = new System.Windows.Forms.ListViewGroup("Überweiser-Stammdaten", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup5 = new System.Windows.Forms.ListViewGroup("Körpermaße", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup6 = new System.Windows.Forms.ListViewGroup("Orientierende Anzeigen", System.Windows.Forms.HorizontalAlignment.Left);
            this.cancelButton = new Button();
            this.okButton = new Button();
            this.listView = new ListView();
            this.textColumn = new ColumnHeader();
            this.keyColumn = new ColumnHeader();
            this.typeColumn = new ColumnHeader();
            this.sourceColumn = new ColumnHeader();
            base.SuspendLayout();
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.okButton.Anchor = AnchorStyles.Bottom;
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Name = "okButton";
            this.listView.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.listView.Columns.AddRange(new ColumnHeader[]
            {
                this.textColumn,
                this.keyColumn,
                this.typeColumn,
                this.sourceColumn
            });
            this.listView.Groups.AddRange(new ListViewGroup[]
            {
                listViewGroup,
                listViewGroup2,
                listViewGroup3,
                listViewGroup4,
                listViewGroup5,
                listViewGroup6
            });
            this.listView.Name = "listView";
            this.listView.View = View.Details;
            base.AcceptButton = this.okButton;
            base.CancelButton = this.cancelButton;
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.listView);
            base.Controls.Add(this.okButton);
            base.Controls.Add(this.cancelButton);
            base.Name = "PasteGDTDialog";
            base.ResumeLayout(false);
        }

        private Button cancelButton;
        private Button okButton;
        private System.ComponentModel.IContainer components = null;
        private ListView listView;
        private ColumnHeader textColumn;
        private ColumnHeader typeColumn;
        private ColumnHeader keyColumn;
        private ColumnHeader sourceColumn;
        private List<string> sections = new List<string>();

        private string sectionPath;

        public string[] _FileNames;
    }
}
