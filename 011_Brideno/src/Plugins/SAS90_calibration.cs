/*
 * Holds one captured reading: Calc rescales V into V_ZV for a temperature tk, then divides V_ZV by
 * a factor built from T and ruzp to give D, and ToLWI renders the reading as a list view row of
 * Num, T, D, V and V_ZV.
 */
using Brideno;
using Brideno.Connection;
using Brideno.Plugins;
using Brideno.Registration;
using Brideno.Traces;
using Brideno.Utils;
using System;
using System.Windows.Forms;
namespace Brideno.Plugins
{
    public class CapturedValue
    {
        public int Num { get; set; } = 0;
        public double T { get; set; } = 0;
        public double D { get; set; } = 0;
        public double V { get; set; } = 0;
        public double V_ZV { get; set; } = 0;
        public static double CalcVZV(double v, double tk)
        {
            if(tk <= 0)
            {
                return v;
            }
            else
            {
                // The log uses at least 10, so any v under 10 gets the same exponent as v = 10.
                double n = 0.107327345 + 0.0374261904 * Math.Log(v < 10 ? 10 : v);
                return v * Math.Pow((273.15 + 20) / (273.15 + tk), n);
            }
        }
        /// <summary>
        /// Example: t = 0 and ruzp = 0 give 150 × 273.15 / 273150 = 0.15, so D = V_ZV / 0.15.
        /// </summary>
        public static double CalcD(double v_zv, double t, double ruzp) => v_zv / (((150-ruzp)*(273.15+t))/273150) ;
        public void Calc(double tk,double ruzp)
        {
            V_ZV = CalcVZV(V, tk);
            D = CalcD(V_ZV, T,ruzp);
            
        }
        public ListViewItem ToLWI()
        {
            return new ListViewItem(Num.ToString())
            {

                SubItems = { T.ToString("0.0"), D.ToString("0.0"), V.ToString("0.0000"), V_ZV.ToString("0.0000") }
            } ;
        }
        

    }
}

namespace Brideno.Plugins

{
}
