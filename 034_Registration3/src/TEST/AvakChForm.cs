/*
 * Groups the tablet's channels by the middle part of their names, lets the user pick a starting
 * module number for each group, and opens an editor with the channels renumbered from those
 * starts. The constructor reads and groups the channels, then adds one spinner per group,
 * restoring values saved under the "AvakChForm" key. Every spinner change saves all spinner values
 * back under that key. The button rereads the channels, offsets each group by its spinner value
 * and shows them in the editor dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;

namespace Registration3.TEST
{
    public partial class AvakChForm : Form
    {
        public AvakChForm()
        {
            InitializeComponent();
            var channels = ReadChannels();
            var users = UserSettings.Get("AvakChForm") as Dictionary<string, int>;
            FillControls(channels, users);
        }

        /// <summary>
        /// Parses everything after the first two characters of the source, so "!M5" gives 5; a
        /// source whose tail isn't an integer throws.
        /// </summary>
        int GetIndexFromChannel(ChanelInfo channel)
        {
            return int.Parse(channel.ChanelSource.Substring(2));
        }

        /// <summary>
        /// Renumbers a group to start at 1 while keeping gaps: sources !M7, !M8, !M10 become !M1,
        /// !M2, !M4.
        /// </summary>
        void FixupChannelNumbers(List<ChanelInfo> channels)
        {
            int n = channels.Min(GetIndexFromChannel);
            foreach (var channel in channels)
            {
                channel.ChanelSource = "!M" + (GetIndexFromChannel(channel) - n + 1);
            }
        }

        Dictionary<string, List<ChanelInfo>> ReadChannels()
        {
            var planshet = Planshet.FromFile(RegPaths.App + "\\HARDWARE\\Планшет.status");
            var r = new Dictionary<string, List<ChanelInfo>>();
            foreach (ChanelInfo ch in planshet.Channels)
            {
                var parts = ch.ChanelName.Split('_');
                // Only names with at least three underscore-separated parts are kept, so "A_Mod_1"
                // joins group "mod". A group's list is created only when its first channel is
                // added, so Min never runs on an empty list.
                if (parts.Length > 2)
                {
                    var name = parts[1].ToLower();
                    if (!r.ContainsKey(name))
                        r.Add(name, new List<ChanelInfo>());
                    r[name].Add(ch);
                }
            }
            foreach (var chs in r.Values)
            {
                FixupChannelNumbers(chs);
            }
            return r;
        }

        void FillControls(Dictionary<string, List<ChanelInfo>> channels, Dictionary<string, int> savedUsers)
        {
            foreach (string key in channels.Keys)
            {
                GroupBox gb = new GroupBox() { Text = key.ToUpper(), AutoSize = true };
                NumericUpDown usersUpDown = new NumericUpDown() { Minimum = 1, Maximum = 100000, Tag = key };
                // Value is set before ValueChanged is attached, so restoring a saved count doesn't
                // trigger a save.
                if (savedUsers != null && savedUsers.ContainsKey(key))
                {
                    usersUpDown.Value = savedUsers[key];
                }
                usersUpDown.ValueChanged += (sender, e) =>
                {
                    var newUsers = GetNewUsersCounts();
                    UserSettings.Set("AvakChForm", newUsers);
                };
                gb.Controls.Add(usersUpDown);
                usersUpDown.Location = new System.Drawing.Point(10, 20);

                flowLayoutPanel1.Controls.Add(gb);
            }
        }
        void FixupChannelNumbers(Dictionary<string, List<ChanelInfo>> channels)
        {
            foreach (string nameChannel in channels.Keys)
            {
                var chs = channels[nameChannel];
                var newUsers = GetNewUsersCounts();
                if (newUsers.ContainsKey(nameChannel))
                {
                    // Offsets the 1-based numbers so the group starts at the spinner value: with
                    // 10, !M1..!M3 become !M10..!M12.
                    int user = newUsers[nameChannel];
                    foreach (ChanelInfo ch in chs)
                        ch.ChanelSource = "!M" + (GetIndexFromChannel(ch) + user - 1);
                }
            }
        }
        Dictionary<string, int> GetNewUsersCounts()
        {
            Dictionary<string, int> users = new Dictionary<string, int>();
            // Keys come from each spinner's Tag, which is its group name, so Add sees no
            // duplicates.
            foreach (Control control in flowLayoutPanel1.Controls.Cast<Control>())
            {
                foreach (Control subcontrol in control.Controls.Cast<Control>())
                {
                    if (subcontrol is NumericUpDown && subcontrol.Tag != null && subcontrol.Tag is string)
                    {
                        int user = (int)(subcontrol as NumericUpDown).Value;
                        users.Add(subcontrol.Tag as string, user);
                    }
                }
            }
            return users;
        }
        void button1_Click(object sender, EventArgs e)
        {
            ChanelInfoCollection chChanels = new ChanelInfoCollection();
            // Channels are read again and renumbered from 1 before the spinner offsets are
            // applied.
            var _channels = ReadChannels();
            FixupChannelNumbers(_channels);
            foreach (List<ChanelInfo> saveChanels in _channels.Values)
            {
                chChanels.AddRange(saveChanels);
            }

            new RenamableItemListEditorDlg(chChanels).ShowDialog();
        }
    }
}
