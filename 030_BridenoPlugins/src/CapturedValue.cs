/*
 * Holds one captured reading: it derives V_ZV from V and tk, then D from V_ZV, T and ruzp, and
 * shows Num, T, V_ZV and D as a list row whose Tag is the reading itself.
 */
using Brideno.Registration;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class CapturedValue
    {
        public int Num { get; set; }
        public double T { get; set; }
        public double D { get; set; }
        public double V { get; set; }
        public double V_ZV { get; set; }

        public static double CalcVZV(double v, double tk)
        {
            return 150000 / (0.2 * v + tk);
        }

        public static double CalcD(double v_zv, double t, double ruzp)
        {
            return ((t * 0.2 * v_zv) / 1000 / 2.0 + ruzp) * 2;
        }
        /// <summary>
        /// V_ZV must be set first because D uses it; e.g. V=1000, tk=50 gives 150000/250=600, then
        /// T=10, ruzp=5 gives (1.2/2+5)*2=11.2.
        /// </summary>
        public void Calc(double tk, double ruzp)
        {
            V_ZV = CalcVZV(V, tk);
            D = CalcD(V_ZV, T, ruzp);
        }
        public ListViewItem ToLWI()
        {
            return new ListViewItem(Num.ToString())
            {
                SubItems = {
                    this.T.ToString("0.00"),
                    this.V_ZV.ToString("0.00"),
                    this.D.ToString("0.00")
                },
                Tag = this
            };
        }
    }
}
