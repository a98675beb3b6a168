/*
 * A user control that edits a wave descriptor through two drop-down lists. SetMONMode fills the
 * frequency-kind list and must run before SetDescriptor or GetDescriptor, which map between the
 * descriptor's numbers and the list selections. WaveName is stored and copied into the group box
 * title on load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brideno;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public partial class AKC_MAK_MP_WAVE_SELECTOR_Control : UserControl
    {
        public AKC_MAK_MP_WAVE_SELECTOR_Control()
        {
            InitializeComponent();
        }

        string waveName = null;

        public void SetMONMode(bool mon)
        {
            cbFreqKind.Items.Clear();
            var k = AKC_MAK_MP_WaveDescriptor.GetIzlList(mon);
            cbFreqKind.Items.AddRange(k.Select(i => Brideno.EnumTypeConverter.GetEnumName((object)i)).ToArray());
            // Index 0 needs at least one item, so an empty list makes this throw.
            cbFreqKind.SelectedIndex = 0;
        }

        public void SetDescriptor(AKC_MAK_MP_WaveDescriptor d)
        {
            cbFreqKind.SelectedItem = Brideno.EnumTypeConverter.GetEnumName((AKC_MAK_MP_IZL)d.IzlNum);
            // ReceiverNum is used directly as an index into the eight fixed receiver entries.
            cbReceiver.SelectedIndex = d.ReceiverNum;
        }

        public AKC_MAK_MP_WaveDescriptor GetDescriptor()
        {
            int icf = 0;
            foreach (var i in Enum.GetValues(typeof(AKC_MAK_MP_IZL)))
            {
                // Items are matched by display name; if none matches, icf stays 0.
                if (cbFreqKind.SelectedItem.ToString() == Brideno.EnumTypeConverter.GetEnumName(i))
                {
                    icf = (int)(AKC_MAK_MP_IZL)i;
                }
            }

            var result = new AKC_MAK_MP_WaveDescriptor() { IzlNum = icf, ReceiverNum = cbReceiver.SelectedIndex };

            return result;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Setting WaveName after load does not update this title.
            gbTsMavWave.Text = WaveName;
        }

        public string WaveName
        {
            get
            {
                return waveName;
            }
            set
            {
                waveName = value;
            }
        }
    }
}
