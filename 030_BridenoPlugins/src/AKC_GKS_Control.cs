/*
 * Shows one channel reading and sends commands via AksAsm.Current. SetData reads "AKS_Value" when
 * the checkbox is checked, otherwise "AKS_Address"; toggling the checkbox or pressing Test sends a
 * four-int command whose first element packs Adress into the bits above the low ten.
 */
using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public partial class AKC_GKS_Control : UserControl
    {
        private int adress = 10;
        public int Adress
        {
            get { return adress; }
            set { adress = value; }
        }

        public AKC_GKS_Control()
        {
            InitializeComponent();
        }

        public void SetData(Brideno.RegistredData data)
        {
            // -1 stays when the control is disabled or the key is missing, so the label shows
            // "@@".
            int value = -1;
            if (Enabled)
            {
                if (chkSelect.Checked)
                {
                    if (data.Chanels.ContainsKey("AKS_Value"))
                        value = (int)data.Chanels["AKS_Value"];
                }
                else if (data.Chanels.ContainsKey("AKS_Address"))
                    value = (int)data.Chanels["AKS_Address"];
            }
            if (value >= 0)
                labCurrVal.Text = value.ToString();
            else
                labCurrVal.Text = "@@"; 
        }

        private void chkSelect_CheckedChanged(object sender, EventArgs e)
        {            
            bool chk = chkSelect.Checked;
            numAdress.Enabled = !chk;
            btnTest.Enabled = !chk;
            // With Adress 10: (10 << 10) | 999 = 10240 + 999 = 11239.
            var sendadr = (Adress << 10) | 999;
            AksAsm.Current.SendCmd(new int[] {sendadr, 0, 1, chk ? 1 : 0});
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            int val = (int)numAdress.Value;
            // The last element is numAdress's value, limited to 0 to 1023 by the designer.
            var sendadr = (Adress << 10) | 1000;
            AksAsm.Current.SendCmd(new int[] {sendadr, 0, 1, val});
        }
        
        private void labCurrVal_Click(object sender, EventArgs e)
        {
        }
    }
}
