/*
 * A dialog in which the user picks LAS files, sees them listed with their sizes, then converts
 * each listed file through LasToHrz.Convert. A progress window is shown during the work, and the
 * dialog reports either completion or the first error.
 */
using Brideno.Registrators.Horiz;
using System;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Registrators.Horiz
{
    public partial class LasToHrzForm : Form
    {
        public LasToHrzForm()
        {
            InitializeComponent();

            // Column widths are adjusted only after InitializeComponent has created listView1.
            UIUtils.ApplyScaleToColumns(listView1);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        private void OpenFiles_button_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog
            {
                Filter = RegFilters.LAS,
                Multiselect = true
            };

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // A confirmed selection replaces the whole list, while cancelling leaves the
                // previous list in place.
                listView1.Items.Clear();
                foreach (var filename in dialog.FileNames)
                {
                    // The row shows only the file name, and Tag keeps the full path that the
                    // conversion later reads.
                    ListViewItem item = new ListViewItem(System.IO.Path.GetFileName(filename))
                    {
                        Tag = filename
                    };
                    // Size in megabytes: 3,145,728 bytes / 1024 / 1024 gives "3.00 МБ".
                    item.SubItems.Add(((decimal)new System.IO.FileInfo(filename).Length / 1024 / 1024).ToString("0.00") + " МБ");
                    listView1.Items.Add(item);

                }

                Convert_button.Enabled = listView1.Items.Count > 0;
            }
        }

        private void Convert_button_Click(object sender, EventArgs e)
        {
            // isOpen records whether the progress window opened, so Close is called only in that
            // case.
            bool isOpen = Progress.Show("Обработка", false, false);
            try
            {
                foreach (ListViewItem item in listView1.Items.Cast<ListViewItem>())
                {
                    string filename = item.Tag as string;
                    // Items without a string Tag, or whose file no longer exists, are skipped
                    // without notice.
                    if (filename != null && System.IO.File.Exists(filename))
                    {
                        LasToHrz.Convert(filename);
                    }
                }
                if (isOpen)
                {
                    Progress.Close();
                }

                MessageBox.Show("Выполнено", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                if (isOpen)
                {
                    Progress.Close();
                }
                // An exception ends the loop: files already converted stay converted, and later
                // files are not processed.
                MessageBox.Show("Ошибка при преобразовании файлов: \r\n" + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (isOpen)
                {
                    Progress.Close();
                }
            }
        }
    }
}
