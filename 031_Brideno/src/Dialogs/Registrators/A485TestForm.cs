/*
 * Shows a registrator's data channels and reader state. OnDataReceived pushes each event's DataB
 * into the channel list, and the timer keeps the state label current between events while the
 * registrator is connected.
 */
using Brideno.Controls.Registration;
using System;
using System.Windows.Forms;

namespace Brideno.Dialogs.Registrators
{
    public partial class A485TestForm : Form
    {
        Brideno.Registrators.A485Registrator Reg;
        
        public A485TestForm(Brideno.Registrators.A485Registrator reg)
        {
            InitializeComponent();
            Reg = reg;
        }

        public void OnDataReceived(object sender, DataReceiveEventArgs e)
        {
            // A data event that arrives after the form is closed returns here without updating its
            // controls.
            if(IsDisposed) return;
            DataB_Control.SetData(e.Data.DataB);
            State_label.Text = Reg.Reader.State;
        }

        protected KBKAListControl DataB_Control;

        private void timer1_Tick(object sender, EventArgs e)
        {
            if(IsDisposed || !Reg.Connected) return;
            State_label.Text = Reg.Reader.State;
        }

    }
}
