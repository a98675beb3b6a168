/*
 * Declares a DialogBase subclass that builds its curves in a loop and returns fixed device,
 * platform, driver and prefix strings.
 */
using System;
using System.Resources;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Dialog_5IKD 
    /// </summary>
    public class Dialog_5IKD : DialogBase
    {
        static Dialog_5IKD Instance;

        protected override string DllPrefix { get { return ("Dialog_5IKD"); } }
        protected override string ChannlePrefix { get { return ($"kjodsp"); } }
        public override string DevName { get { return ("MongerDMP"); } }
        public override string PltName { get { return ("NK660"); } }
        public override string Driver { get { return ("MP5IDL"); } }
        protected override void InitCurves()
        {
            // Adds 34 entries, indices 0 to 33, each named "N" plus its index, so i = 7 yields
            // "N7".
            for (int i = 0; i < 34; i++)
            {
                Curves.Add(new DialogCurveInfo(i, String.Format("N{0}", i)));
            }//for
        }


        public Dialog_5IKD()
        {
        }
    }
}
