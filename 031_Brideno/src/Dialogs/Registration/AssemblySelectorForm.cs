/*
 * Lets the user build an ordered selection from an assembly's available entries and save it.
 * Setting Asm rebuilds both list boxes, and every other handler edits Asm and then refills them,
 * so Asm is the single source of truth behind what is shown. Named filters are plain text files
 * beside Asm.FileName, one entry name per line. The combo box lists them, with a placeholder at
 * index 0 meaning no filter. The last filter chosen is remembered per assembly file in
 * UserSettings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Dialogs.Registration
{
    public partial class AssemblySelectorForm : Form
    {

        
        /// <summary>
        /// Backing field; always set it through the Asm property so both lists are rebuilt.
        /// </summary>
        private Asm _Asm;
        public Asm Asm
        {
            get { return _Asm; }
            set
            {
                _Asm = value;
                FillAvailable();
                FillSelected();
            }
        }

        /// <summary>
        /// When false, OK only closes the dialog and leaves saving the Asm to the caller.
        /// </summary>
        public bool DoSaveAsm { get; set; } = true;

        public AssemblySelectorForm(Asm asm)
        {
            InitializeComponent();
            Err_label.Text = "";
            // Filter_comboBox has no selection yet, so this first fill shows every available entry
            // unfiltered.
            Asm = asm;

            var filters = Directory.GetFiles(Path.GetDirectoryName(Asm.FileName), "*.filter");
            if (filters.Length > 0)
            {
                Filter_comboBox.Items.Clear();
                Filter_comboBox.Items.Add("Нет");
                Filter_comboBox.Items.AddRange(filters.Select(f => Path.GetFileNameWithoutExtension(f)).ToArray());

                var filter = Brideno.UserSettings.Get(Path.GetFileNameWithoutExtension(Asm.FileName) + "_Filter");
                // Choosing an item here raises SelectedIndexChanged, which refills the available
                // list with the filter applied and writes the choice back to UserSettings.
                if (filter is string && Filter_comboBox.Items.Contains(filter))
                {
                    Filter_comboBox.SelectedItem = filter;
                }
                else
                {
                    Filter_comboBox.SelectedIndex = 0;
                }

                Filter_panel.Visible = true;
            }
            else
            {
                Filter_panel.Visible = false;
            }
        }

        private string GetFilterFileName(string filterName)
        {
            var fileName = Path.Combine(Path.GetDirectoryName(Asm.FileName), filterName) + ".filter";
            return fileName;
        }

        /// <summary>
        /// Returns null when the file is missing, which callers treat as no filtering; an existing
        /// empty file gives an empty list instead.
        /// </summary>
        private List<string> GetFilter(string filterName)
        {
            var fileName = GetFilterFileName(filterName);
            if (fileName != null && File.Exists(fileName))
            {
                return File.ReadAllLines(fileName).ToList();
            }

            return null;
        }

        private List<string> GetFilter()
        {
            // Index 0 is the placeholder entry, so it and no selection (-1) both mean no filter.
            if (Filter_comboBox.SelectedIndex > 0)
            {
                return GetFilter(Filter_comboBox.SelectedItem.ToString());
            }

            return null;
        }
        
        private void FillAvailable()
        {
            AvailableItems_listBox.Items.Clear();

            // Reorders Asm.Available itself rather than only the display, so the sorted order is
            // kept if the Asm is saved.
            if (Asm.SortElements)
            {
                //Сортировка
                var available = new List<AsmEntry>(Asm.Available);
                Asm.Available.Clear();
                Asm.Available.AddRange(available.OrderBy(e => e.GetName()).ToArray());
            }

            var filter = GetFilter();

            foreach (var item in Asm.Available)
            {
                // Matching is an exact, case-sensitive name comparison; with an empty filter file
                // nothing is shown.
                if (filter == null || filter.Contains(item.GetName()))
                {
                    AvailableItems_listBox.Items.Add(item);
                }
            }
        }

        private void FillSelected()
        {
            Selected_listBox.Items.Clear();

            foreach (var item in Asm.Selected)
            {
                Selected_listBox.Items.Add(item);
            }
            
            // Refreshes the description and the position check on every refill, so reordering or
            // deleting entries updates the error label right away.
            AsmDescription_label.Text = Asm.Selected.Description;
            Err_label.Text = Asm.CheckPositions();


        }

        private void OK_button_Click(object sender, EventArgs e)
        {
            if (DoSaveAsm)
            {
                Asm.Save();
            }
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void Move_button_Click(object sender, EventArgs e)
        {
            if (AvailableItems_listBox.SelectedItem is AsmEntry)
            {
                // The entry stored in Asm.Selected is the CloneXml result, not the listed object.
                // No duplicate check is made, so the same entry can be added several times.
                var entry = (AvailableItems_listBox.SelectedItem as AsmEntry).CloneXml() as AsmEntry;
                Asm.Selected.Add(entry);

                FillSelected();
            }
        }

        private void Options_button_Click(object sender, EventArgs e)
        {
            // ConfigForm works on the CloneXml result, which becomes Asm only when the dialog
            // returns OK.
            var asm = Asm.CloneXml<Asm>();
            var cf = new ConfigForm(asm, false, PropertySort.NoSort);
            if (cf.ShowDialog() == DialogResult.OK)
            {
                Asm = asm;
                FillAvailable();
            }
        }

        //При смене порядка или удалении объекта обновляет Asm.Selected
        private void UpdateAsmSelected()
        {
            // Rebuilds Asm.Selected from the list box order; FillSelected then clears the list box
            // and refills it from Asm.Selected.
            Asm.Selected.Clear();
            foreach (var item in Selected_listBox.Items)
            {
                if (item is AsmEntry)
                {
                    Asm.Selected.Add(item as AsmEntry);
                }
            }
            FillSelected();
        }

        private void Down_button_Click(object sender, EventArgs e)
        {
            // Requires an item that is not the last. With 3 items and index 1 selected, the item
            // is removed and reinserted at index 2.
            if (Selected_listBox.SelectedIndex >= 0 
                && Selected_listBox.SelectedItem != null 
                && Selected_listBox.SelectedIndex + 1 < Selected_listBox.Items.Count)
            {            
                var i = Selected_listBox.SelectedIndex;
                var item = Selected_listBox.SelectedItem;

                Selected_listBox.SelectedItem = null;
                Selected_listBox.Items.Remove(item);
                Selected_listBox.Items.Insert(i + 1, item);

                UpdateAsmSelected();

                // FillSelected cleared the selection. The same object was put back, so reselecting
                // by reference works.
                Selected_listBox.SelectedItem = item;
            }
        }

        private void Up_button_Click(object sender, EventArgs e)
        {
            // Index 0 is excluded, because the first item cannot move up.
            if (Selected_listBox.SelectedIndex > 0 
                && Selected_listBox.SelectedItem != null
                && Selected_listBox.SelectedIndex > 0)
            {
                var i = Selected_listBox.SelectedIndex;
                var item = Selected_listBox.SelectedItem;

                Selected_listBox.SelectedItem = null;
                Selected_listBox.Items.Remove(item);
                Selected_listBox.Items.Insert(i - 1, item);

                UpdateAsmSelected();

                Selected_listBox.SelectedItem = item;
            }
        }

        private void Delete_button_Click(object sender, EventArgs e)
        {
            if (Selected_listBox.SelectedItem != null)
            {
                var item = Selected_listBox.SelectedItem;
                Selected_listBox.Items.Remove(item);
                UpdateAsmSelected();
            }
        }

        private void Cancel_button_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void Err_label_Click(object sender, EventArgs e)
        {
            
        }

        private void Filter_comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores null when nothing is selected, under the key built from the assembly file
            // name plus "_Filter".
            Brideno.UserSettings.Set(Path.GetFileNameWithoutExtension(Asm.FileName) + "_Filter", Filter_comboBox.SelectedItem?.ToString());

            EditFilter_button.Visible = Filter_comboBox.SelectedIndex > 0;

            FillAvailable();
        }

        private void EditFilter(string filterName)
        {
            var filter = GetFilter(filterName);
            // Candidates are all available names, not just the ones that pass the current filter.
            var available = Asm.Available.Select(a => a.GetName()).ToList();

            // Does nothing when the filter file does not exist.
            if (filter != null)
            {
                var dlg = new ItemsSelectionDlg(available, false);
                dlg.SetSelected(filter);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    var items = dlg.SelectedItems.Select(i => i.ToString()).ToList();
                    // The names are saved sorted and one per line, the same format GetFilter
                    // reads.
                    items.Sort();

                    File.WriteAllLines(GetFilterFileName(filterName), items);

                    FillAvailable();
                }
            }
        }

        private void EditFilter_button_Click(object sender, EventArgs e)
        {
            var id = Filter_comboBox.SelectedItem.ToString();
            EditFilter(id);
        }

        private void AddFilter_button_Click(object sender, EventArgs e)
        {
            var dlg = new Brideno.Registration.GetStringDlg() { Text = "Название фильтра" };
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                var name = dlg.Selected;
                if (!string.IsNullOrWhiteSpace(name))
                {
                    var fileName = GetFilterFileName(name);

                    // The empty file must exist before EditFilter, because GetFilter returns null
                    // for a missing file and the editor would not open.
                    if (!File.Exists(fileName))
                    {
                        File.Create(fileName).Close();
                        Filter_comboBox.Items.Add(name);
                        // Selecting the new, still empty filter empties the available list until
                        // the user saves some names in the editor.
                        Filter_comboBox.SelectedItem = name;
                        EditFilter(name);
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("Фильтр с данным именем уже существует", "Добавление фильтра", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Необходимо указать название", "Добавление фильтра", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void удалитьФильтрToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Filter_comboBox.SelectedIndex > 0 && Filter_comboBox.SelectedItem != null)
            {
                var idToRemove = Filter_comboBox.SelectedItem.ToString();

                if (MessageBox.Show("Вы действительно хотите удалить " + idToRemove + "?", "Удаление фильтра", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    File.Delete(GetFilterFileName(idToRemove));

                    Filter_comboBox.Items.Remove(Filter_comboBox.SelectedItem);

                    // Switching to the placeholder raises SelectedIndexChanged, which shows the
                    // unfiltered list and stores the placeholder as the remembered choice.
                    Filter_comboBox.SelectedIndex = 0;
                }
            }
        }

        private void Filter_contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Disables deletion while the placeholder or nothing is selected.
            удалитьФильтрToolStripMenuItem.Enabled = Filter_comboBox.SelectedIndex > 0;
        }

        private void AsmPicture_button_Click_1(object sender, EventArgs e)
        {
            var img = AsmExtentions.GetAsmImage(Asm, Asm.AsnImageYCoef);
            var f = new AsmImageWindowForm(img);
            f.ShowDialog();
        }
    }
}
