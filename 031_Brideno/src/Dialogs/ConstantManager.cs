/*
 * Shows a dialog with one tab per instrument name returned by the Planshet, each tab holding a
 * ConstantManagerControl bound to that instrument's constants collection, which is loaded from, or
 * newly created as, a .constants file under RegPaths.ConstPath. A ChangedChanged event from any
 * collection sets Changed, which enables the Save button. Saving writes each collection and then
 * the Planshet. On closing, each tab's control is first asked whether to block the close, and only
 * after that is the user prompted about unsaved changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Brideno.Dialogs
{
    public partial class ConstantManager : Form
    {
        private Brideno.Registration.Planshet _Planshet;

        public Brideno.Registration.Planshet Planshet
        {
            get { return _Planshet; }
            set { _Planshet = value; }
        }
        /// <summary>
        /// Holds the collections in the same order as the tabs, so SaveAll writes every collection
        /// the dialog shows.
        /// </summary>
        List<Brideno.Registration.ConstantsCollection> Modules = new List<Brideno.Registration.ConstantsCollection>();

        public ConstantManager(Brideno.Registration.Planshet plt)
        {
            _Planshet = plt;
            InitializeComponent();

            string [] pribors = plt.GetVariblePribors();

            // With no instrument names, every line curve gets plt.PriborName as its ConstantSourse
            // and the names are requested again, so the second call can return that name.
            if (pribors.Length == 0)
            {
                foreach (Brideno.Registration.LineCurve cdp in plt.LineCurves)
                {
                    cdp.ConstantSourse = plt.PriborName;
                }

                pribors = plt.GetVariblePribors();
            }
            foreach (string pribor in pribors)
            {
                string path = RegPaths.ConstPath + pribor + @".constants";

                Brideno.Registration.ConstantsCollection cons;

                // A missing file is written at once from a new empty collection, so the path
                // exists the next time the dialog opens.
                if (File.Exists(path))
                {
                    cons = Brideno.Registration.ConstantsCollection.FromFile(path);
                }
                else
                {
                    cons = new Brideno.Registration.ConstantsCollection();
                    cons.Save(path);
                }

                // Any edit inside a collection reaches OnChanged through this subscription,
                // marking the whole dialog as changed.
                cons.ChangedChanged += new EventHandler<EventArgs>(OnChanged);
                Modules.Add(cons);

                Controls.Registration.ConstantManagerControl c = new Brideno.Controls.Registration.ConstantManagerControl(cons, plt);
                c.Dock = System.Windows.Forms.DockStyle.Fill;
                TabPage tab = new TabPage(pribor.ToUpper());
                tab.Controls.Add(c);
                modules_tabControl.TabPages.Add(tab);
            }
        }

        bool _Changed = false;

        public bool Changed
        {
            get { return _Changed; }
            // Setting the flag also enables or disables Save_button, so the button is only
            // clickable while there is something to save.
            set
            {
                _Changed = value;
                Save_button.Enabled = _Changed;
            }
        }

        void OnChanged(object sender, EventArgs e)
        {
            Changed = true;
        }

        private void ConstantManager_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Saves each collection, then the Planshet. Called by the Save button and by a Yes answer
        /// while closing.
        /// </summary>
        void SaveAll()
        {
            foreach (Brideno.Registration.ConstantsCollection c in Modules)
            {
                c.Save();
            }

            Planshet.Save(); ;
        }

        private void Save_button_Click(object sender, EventArgs e)
        {
            SaveAll();
            Changed = false;
        }

        private void ConstantManager_FormClosing(object sender, FormClosingEventArgs e)
        {
            foreach (TabPage tp in modules_tabControl.TabPages)
            {
                foreach (Control c in tp.Controls)
                {
                    // The first control whose OnClosing returns true cancels the close, and
                    // controls in later tabs are not asked.
                    if (c is Controls.Registration.ConstantManagerControl && (c as Controls.Registration.ConstantManagerControl).OnClosing())
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }

            // Cancel keeps the form open, Yes saves everything and then closes, and No closes
            // without saving.
            if (Changed)
            {
                DialogResult res = MessageBox.Show("Metrology has changed.\r\n Save changes?".Loc("Константы или калибровки были изменены.\r\nСохранить изменения?"), this.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                if (res == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
                else if (res == DialogResult.Yes)
                {
                    SaveAll();
                }

            }
        }
    }
}
