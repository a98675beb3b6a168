using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Brideno.Controls;

namespace Brideno.Dialogs
{
    /// <summary>
    /// Converts autonomous-tool HRZ files to LAS/GDT through HrzReaderUniversalFormHelper: the
    /// files are chosen here, an optional depth-time LAS file sets the intervals.
    /// </summary>
    public class HrzReaderUniversalForm : Form
    {
        private readonly ListView files_listView = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
        private readonly CheckBox stak_checkBox = new CheckBox { Text = "Файл стоянок", Dock = DockStyle.Bottom };
        private readonly List<HrzFileInfo> files = new List<HrzFileInfo>();
        private readonly LasDepthTimeSelectorHelper depthSelector = new LasDepthTimeSelectorHelper();
        private readonly HrzReaderUniversalFormHelper helper = new HrzReaderUniversalFormHelper();

        public HrzReaderUniversalForm()
        {
            Text = "Обработка HRZ";
            Width = 700;
            Height = 450;
            StartPosition = FormStartPosition.CenterParent;
            files_listView.Columns.Add("Файл", 250);
            files_listView.Columns.Add("Прибор", 150);
            files_listView.Columns.Add("Начало", 130);
            files_listView.Columns.Add("Конец", 130);
            Controls.Add(files_listView);
            var add = new Button { Text = "Добавить HRZ...", Dock = DockStyle.Bottom };
            add.Click += (s, e) => AddFiles();
            var depth = new Button { Text = "Файл глубин...", Dock = DockStyle.Bottom };
            depth.Click += async (s, e) =>
            {
                await depthSelector.OpenDepthTimeFile(LasDepthTimeSelectorHelper.DepthLasType.Standard);
                // The whole depth file is taken as one interval.
                if (depthSelector.FileOpened && depthSelector.Times.Count > 0 && !depthSelector.IntervalsSelected)
                    depthSelector.TimeIntervals.Add(new LasDepthTimeInterval(depthSelector.Times.Keys.Min(), depthSelector.Times.Keys.Max(), depthSelector.Times));
            };
            var make = new Button { Text = "Создать файлы", Dock = DockStyle.Bottom };
            make.Click += async (s, e) =>
            {
                try { await helper.MakeFiles(depthSelector, files, stak_checkBox.Checked); }
                catch (Exception ex) { MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error); }
            };
            Controls.Add(stak_checkBox);
            Controls.Add(add);
            Controls.Add(depth);
            Controls.Add(make);
        }

        private void AddFiles()
        {
            using (var dlg = new OpenFileDialog { Multiselect = true, Filter = "HRZ (*.hrz)|*.hrz|*.*|*.*" })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                foreach (string f in dlg.FileNames)
                {
                    try
                    {
                        var info = new HrzFileInfo(f);
                        files.Add(info);
                        files_listView.Items.Add(new ListViewItem(new[] { info.FileName, info.DeviceName, info.Start.ToString(), info.End.ToString() }));
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(this, f + ": " + ex.Message, Text);
                    }
                }
            }
        }
    }
}
