/*
 * Builds a read-only view of a file header. It draws the tool assembly as an image and lists every
 * browsable, non-null header property grouped by its category. The assembly's dead-end lengths are
 * listed in a separate group. The image can be saved as PNG or copied to the clipboard from its
 * context menu.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Registrators.Horiz
{
    public partial class HrzHeaderViewer : Form
    {
        public HrzHeaderViewer(HrzHeader h)
        {
            InitializeComponent();

            UIUtils.ApplyScaleToColumns(listView);

            // The tool name is found first by `DevID` matching `PribType` (the last match wins),
            // then by exact name. If neither matches, an empty name is passed to `DrawAsm`.
            string pribName = "";
            foreach (HorizAsmItem item in h.Asm.Items)
            {

                if (item.DevID == h.PribType)
                {
                    pribName = item.Name;
                }
            }
            if (pribName.Length == 0)
            {
                foreach (HorizAsmItem item in h.Asm.Items)
                {
                    if (item.Name == h.PribName)
                    {
                        pribName = item.Name;
                    }
                }
            }
            // The item methods are updated before drawing and before `GetDeadEnds` is called
            // below.
            h.Asm.UpdateItemsMethods();
            Image img = HorizAsmDraw.DrawAsm(pribName, h.Asm);
            // The picture box takes the image's size so the auto-scrolling panel can scroll over
            // large drawings.
            this.Asm_pictureBox.Width = img.Width;
            this.Asm_pictureBox.Height = img.Height;
            this.Asm_pictureBox.Image = img;
            this.Asm_pictureBox.Invalidate();


            var itemslv = new List<ListViewItem>();
            var groups = new Dictionary<string, ListViewGroup>();
            // Properties are read through `TypeDescriptor`, so each uses its display name,
            // category and type converter. Each distinct category gets one `ListViewGroup`.
            foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(typeof(HrzHeader)).Cast<PropertyDescriptor>().Where(p => p.IsBrowsable))
            {
                var val = pd.GetValue(h);
                if (val != null)
                {
                    var valstr = pd.Converter.ConvertToString(val);
                    var item = new ListViewItem(pd.DisplayName);
                    item.SubItems.Add(valstr);

                    var group = pd.Category;
                    if (!groups.ContainsKey(group))
                    {
                        groups.Add(group, new ListViewGroup(group, group));
                    }

                    item.Group = groups[group];
                    itemslv.Add(item);
                }
            }
            this.listView.Groups.AddRange(groups.Values.ToArray());
            this.listView.Items.AddRange(itemslv.ToArray());

            // This group is added after the header groups. Each entry shows its length followed by
            // a metre suffix.
            ListViewGroup DeadGroup = new ListViewGroup("Мертвые концы","Мертвые концы");
            this.listView.Groups.Add(DeadGroup);

            var deads = h.Asm.GetDeadEnds();
            foreach (string key in deads.Keys)
            {
                this.listView.Items.Add(new ListViewItem(new string[] { key, deads[key].ToString() + " м" }, DeadGroup));
            }
        }

        private void сохранитьИзображениеВФайлToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = string.Format("{0} (*{1}) | *{1}", "Изображение png", ".png");
            // The save dialog is shown only when an image exists.
            if (this.Asm_pictureBox.Image != null)
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    this.Asm_pictureBox.Image.Save(dlg.FileName, System.Drawing.Imaging.ImageFormat.Png);
                }
            }
        }

        private void копироватьИзображениеToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.Asm_pictureBox.Image != null)
            {
                Clipboard.SetImage(this.Asm_pictureBox.Image);
            }
        }
    }
}
