/*
 * Lets the user review the depth marks found in a recording session, derive a corrected depth for
 * each mark from a fixed spacing between marks, and then rebuild the session with every record
 * moved to its corrected depth. The constructor scans the session once and collects marks in
 * recording-direction order. Calc then rewrites flags and corrected depths on the shared MMItems
 * list, and SetLVIs redraws the list view from that list; changing the window or spacing, deleting
 * a mark or assigning a depth reruns both. Correct_button_Click uses only valid marks: it maps
 * each record through GetDepth into a new session on a temporary file and swaps that session into
 * the interval.
 */
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Dialogs.Registration
{
    public partial class IntervalMMCorrectionForm : Form
    {
        /// <summary>
        /// Interval whose Session is read here and replaced by the corrected session on success.
        /// </summary>
        RecordInterval Interval;

        /// <summary>
        /// Tolerance window, read live from the control; the designer limits it to 0.1–3 with one
        /// decimal place.
        /// </summary>
        decimal WinSize => MMWin_numericUpDown.Value;

        decimal MMDistance => MMDistance_numericUpDown.Value;

        /// <summary>
        /// Marks kept in recording order, so index 0 is the reference mark for Calc.
        /// </summary>
        List<MMItem> MMItems = new List<MMItem>();

        public IntervalMMCorrectionForm(RecordInterval interval)
        {
            InitializeComponent();

            Interval = interval;

            var session = interval.Session;

            // A session index is depth in hundredths, so index 12345 becomes depth 123.45.
            for (long ind = session.MinIndex; ind <= session.MaxIndex; ind += session.Step)
            {
                var mm = session.GetMM(ind);

                if (mm != null && mm.MMPresent)
                {
                    var item = new MMItem()
                    {
                        Depth = (decimal)ind / 100,
                    };

                    MMItems.Add(item);
                }
            }

            // Upward recordings are walked with depth increasing and others with depth decreasing,
            // matching the sign k in Calc.
            if (interval.IntervalInfo.Direction == RecDirection.Up)
            {
                MMItems = MMItems.OrderBy(i => i.Depth).ToList();
            }
            else
            {
                MMItems = MMItems.OrderByDescending(i => i.Depth).ToList();
            }

            Calc();

            SetLVIs();
        }

        void Calc()
        {
            // Corrected depths step upward in value for Up recordings and downward otherwise.
            decimal k = Interval.IntervalInfo.Direction == RecDirection.Up ? 1 : -1;

            if (MMItems.Count > 0)
            {
                // The first mark anchors the chain: its corrected depth is its raw depth, and
                // Valid treats it as valid regardless of other flags.
                MMItems[0].First = true;
                MMItems[0].CorrectDepth = MMItems[0].Depth;

                // Only the last valid mark serves as the reference, so a false mark never shifts
                // later marks.
                int prev_ind = 0;

                for (int i = 1; i < MMItems.Count; i++)
                {
                    var prev_mm = MMItems[prev_ind];
                    var cur_mm = MMItems[i];

                    cur_mm.Diff = Math.Abs((prev_mm.Depth - prev_mm.Offset) - (cur_mm.Depth - cur_mm.Offset));

                    // A mark is accepted when its gap is close to a whole number of spacings, more
                    // than half a spacing, and fewer than 10 spacings. With spacing 10 and window
                    // 1, gap 19.7 rounds to 2 spacings, |19.7−20| = 0.3 < 0.5, so it is accepted
                    // with one missed mark; gap 14 gives |14−10| = 4 and is rejected. Decimal
                    // Math.Round rounds halves to even.
                    bool tangible = Math.Abs(cur_mm.Diff - Math.Round(cur_mm.Diff / MMDistance) * MMDistance) < (WinSize / 2.0m) &&
                                    cur_mm.Diff > MMDistance / 2.0m && (int)Math.Round(cur_mm.Diff / MMDistance) < 10;

                    // Rejected marks keep whatever CorrectDepth they had before, but only valid
                    // marks show or use it.
                    if (tangible)
                    {
                        int spacingCount = (int)Math.Round(cur_mm.Diff / MMDistance);

                        cur_mm.HasMissed = spacingCount > 1;

                        cur_mm.CorrectDepth = prev_mm.CorrectDepth + spacingCount * MMDistance * k;
                    }

                    cur_mm.False = !tangible;

                    if (cur_mm.Valid)
                    {
                        prev_ind = i;
                    }
                }
            }
        }

        /// <summary>
        /// Numbering counts only the rows shown, so hiding false marks renumbers the list.
        /// </summary>
        void SetLVIs()
        {
            listView1.Items.Clear();

            foreach (var mm in MMItems)
            {
                if (!HideFalseMM_checkBox.Checked || mm.Valid)
                {

                    var ind = listView1.Items.Count + 1;

                    var lvi = new ListViewItem(ind.ToString())
                    {
                        Tag = mm,
                    };

                    string depth = mm.Depth.ToString("0.00");

                    // With a manual offset the raw depth is followed by the offset-adjusted depth.
                    if (mm.Offset != 0)
                    {
                        depth = $"{depth} -> {mm.Depth - mm.Offset:0.00}";
                    }

                    lvi.SubItems.Add(depth);
                    lvi.SubItems.Add(mm.Valid ? mm.CorrectDepth.ToString("0.00") : "--");
                    lvi.SubItems.Add(mm.Diff.ToString("0.00"));
                    lvi.SubItems.Add(mm.Status());

                    if (mm.IsManual)
                    {
                        lvi.ForeColor = Color.Blue;
                    }

                    // Gray is set after blue, so an invalid manual mark shows gray.
                    if (!mm.Valid)
                    {
                        lvi.ForeColor = Color.Gray;
                    }

                    listView1.Items.Add(lvi);
                }
            }
        }

        public class MMItem
        {
            /// <summary>
            /// Checks run in priority order: first, false, disabled, then correct with or without
            /// missed marks.
            /// </summary>
            public string Status()
            {
                if (First)
                {
                    return "Первая";
                }

                if (False)
                {
                    return "Ложная";
                }

                if (Disabled)
                {
                    return "Отключена";
                }

                if (HasMissed)
                {
                    return "Корректная (есть пропущенные)";
                }

                return "Корректная";
            }

            public decimal Depth { get; set; }

            public decimal CorrectDepth { get; set; }

            public decimal Diff { get; set; }

            public bool Valid => First || (!False && !Disabled);

            public bool First { get; set; }

            public bool HasMissed { get; set; }

            public bool False { get; set; }

            public bool Disabled { get; set; }

            public bool IsManual { get; set; }

            public override string ToString()
            {
                return $"{Depth} -> {CorrectDepth}";
            }

            /// <summary>
            /// Raw depth minus the depth the user assigned; Calc and GetDepth subtract it before
            /// comparing or interpolating.
            /// </summary>
            public decimal Offset { get; set; }
        }



        private void Correct_button_Click(object sender, EventArgs e)
        {
            // Sorted by raw depth ascending whatever the direction, which GetDepth needs to find
            // the mark at or below a depth and the one after it.
            var marks = MMItems.Where(m => m.Valid).OrderBy(m => m.Depth).ToList();

            if (marks.Count < 2)
            {
                MessageBox.Show("Необходимо как минимум 2 истинные метки", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Records beyond the outermost marks are shifted by the same amount as the nearest end
            // mark.
            var correct_shift_min = marks.First().Depth - marks.First().CorrectDepth;
            var correct_shift_max = marks.Last().Depth - marks.Last().CorrectDepth;

            var progress = Progress.Show("Коррекция глубины", false, false);

            try
            {
                var src_session = Interval.Session;
                var dest_session = new RecSession(src_session.Step);

                dest_session.Start(System.IO.Path.GetTempFileName(), false);

                // Step count used only to scale the progress display.
                int total = (int)((src_session.MaxIndex - src_session.MinIndex) / src_session.Step);
                int process = 0;

                var max_mark = marks.Max(m => m.Depth);
                var min_mark = marks.Min(m => m.Depth);

                for (long ind = src_session.MinIndex; ind <= src_session.MaxIndex; ind += src_session.Step)
                {
                    var depth = (decimal)ind / 100;

                    Progress.SetValue(process++, total);

                    var record = src_session.GetData(ind);

                    if (record != null)
                    {
                        var newDepth = GetDepth((decimal)ind / 100, marks);

                        // These overrides replace the GetDepth result at and beyond the end marks.
                        if (depth <= min_mark)
                        {
                            newDepth = depth - correct_shift_min;
                        }

                        if (depth >= max_mark)
                        {
                            newDepth = depth - correct_shift_max;
                        }

                        // For example, a new depth of 123.456 becomes 12345 after truncation and
                        // is then rounded to the session step.
                        record.DestIndex = src_session.RoundToStep((long)(newDepth * 100));

                        var dest_record = dest_session.GetData(record.DestIndex);

                        // When a record has already landed on this index with a mark present, that
                        // mark is carried onto the incoming record so it is kept.
                        if (dest_record != null && dest_record.MM != null && dest_record.MM.MMPresent)
                        {
                            record.MM = dest_record.MM;
                        }

                        Console.WriteLine((decimal)record.DestIndex/100);

                        dest_session.AddRecord(record);
                    }
                }

                // The source is closed only after every record has been copied and the interval
                // points at the new session and its range.
                Interval.Session = dest_session;
                Interval.IntervalInfo.Diapason = new DepthDiapason(dest_session.MinIndex, dest_session.MaxIndex);

                src_session.Close();

                // If anything throws, the exception propagates and the dialog stays open; the
                // finally block still closes the progress window.
                DialogResult = DialogResult.OK;
                Close();
            }
            finally
            {
                if (progress)
                {
                    Progress.Close();
                }
            }
        }

        /// <summary>
        /// Linearly interpolates between the two surrounding marks. With marks at 100 (corrected
        /// 100) and 110 (corrected 120) and no offsets, d = 105 gives k = 0.5 and returns 110. Past
        /// the last mark it returns d minus that mark's offset; below the first mark it returns d
        /// unchanged.
        /// </summary>
        static decimal GetDepth(decimal d, List<MMItem> marks)
        {
            var item = marks.LastOrDefault(i => i.Depth <= d);

            if (item != null)
            {
                var i = marks.IndexOf(item);

                if (i + 1 < marks.Count)
                {
                    var item2 = marks[i + 1];

                    var k = (d - item.Depth) / (item2.Depth - item.Depth);

                    var y1 = item.CorrectDepth - item.Offset;
                    var y2 = item2.CorrectDepth - item2.Offset;

                    return y1 + k * (y2 - y1);
                }
                else
                {
                    return d - item.Offset;
                }
            }

            return d;
        }

        /// <summary>
        /// The sender passed to handlers is the selected mark's raw depth as a boxed decimal, not
        /// the form.
        /// </summary>
        public event EventHandler<EventArgs> MarkSelected;

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            удалитьМеткуToolStripMenuItem.Enabled = SelectedMark != null;
        }

        private void удалитьМеткуToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (SelectedMark != null)
            {
                // After removal Calc runs again, so if the first mark was removed the next one
                // becomes the anchor.
                MMItems.Remove(SelectedMark);
            }

            Calc();
            SetLVIs();
        }

        MMItem SelectedMark
        {
            get
            {
                if (listView1.SelectedItems.Count > 0)
                {
                    return listView1.SelectedItems[0].Tag as MMItem;
                }

                return null;
            }
        }

        private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (SelectedMark != null)
            {
                MarkSelected?.Invoke(SelectedMark.Depth, EventArgs.Empty);
            }
        }

        private void MMWin_numericUpDown_ValueChanged(object sender, EventArgs e)
        {
            Calc();
            SetLVIs();
        }

        private void MMDistance_numericUpDown_ValueChanged(object sender, EventArgs e)
        {
            Calc();
            SetLVIs();
        }

        private void HideFalseMM_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            // Only visibility changes, so Calc is not rerun.
            SetLVIs();
        }

        private void назначитьГлубинуToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (SelectedMark != null && MMItems.Contains(SelectedMark))
            {
                var form = new GetNewMMDepthForm()
                {
                    Text = "Укажите значение глубины",
                };

                decimal depth;

                if (form.ShowDialog() == DialogResult.OK)
                {
                    if (decimal.TryParse(form.SelectedText.NormDecimal(), out depth))
                    {
                        // Typing 250.00 for a mark read at 250.30 gives an offset of 0.30.
                        var offset = SelectedMark.Depth - depth;

                        // The selected mark always gets the offset; with ShiftOther, every later
                        // mark in recording order gets the same offset.
                        for (int i = MMItems.IndexOf(SelectedMark); i < MMItems.Count; i++)
                        {
                            if (i == MMItems.IndexOf(SelectedMark) || form.ShiftOther)
                            {
                                MMItems[i].Offset = offset;
                            }
                        }

                        Calc();
                        SetLVIs();

                    }
                    else
                    {
                        MessageBox.Show("Неверный формат глубины", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }
    }
}
