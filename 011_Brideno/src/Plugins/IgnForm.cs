/*
 * Windows Forms window built around a ZedGraph control, three labels and a panel, constructed with
 * a spectrum size. It declares calls to draw named float data, refresh curves, set status and
 * value text, and set a radiation flag with a count, plus a Graph property typed as the ZedGraph
 * control.
 */
using System.ComponentModel;
using System.Windows.Forms;
using ZedGraph;

namespace Brideno.Plugins{
    public class IgnForm : Form{
        bool clsing;

        IContainer components;
        ZedGraphControl zedGraphControl1;
        Label label1;
        Label label2;
        Label label3;
        Panel panel1;

        public ZedGraphControl Graph{
            get{
                return null;
            }
        }

        public IgnForm(int specSize)
        {
        }

        public void DrawData(string name, float[] z){
        }

        public void UpdateCurves()
        {
        }

        public void SetStatus(string txt)
        {
        }

        public void RealClose(){
        }

        /// <summary>
        /// Matches FormClosingEventHandler; when attached to FormClosing, setting e.Cancel keeps
        /// the form open.
        /// </summary>
        void IgnForm_FormClosing(object sender, FormClosingEventArgs e){
        }

        public void SetVals(string str)
        {
        }

        public void SetRadiation(bool rad, int count)
        {
        }

        protected override void Dispose(bool disposing){
        }

        void InitializeComponent()
        {
        }
    }//class
}
