/*
 * Supplies device plugins for the registration pipeline. Two classes add GKS device types that
 * report status channel 0, have no header record and build no frames. KbToCounter reads a bias and
 * an optional scale factor from its argument string when activated, then derives a counter from
 * the tv samples of each received record. KND_Invert mirrors every tv sample against 4500 in
 * place.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Brideno.Registration;
using Brideno.Plugins.GKS;
using Brideno.Plugins.GKCT;

namespace Brideno.Plugins
{
    public class GTR_SGK : BaseGKS
    {
        public override int StatusChNum { get { return 0; } }
        public override byte[] GetHeader()
        {
            throw new Exception("This device does not provide header record");
        }
        public override byte[] GetFrame(RegData rd)
        {
            return null;
        }
        public override object GetControl(object param)
        {
            return null;
        }
    }

    public class KbToCounter : BasePlugin
    {
        int tvBias;
        double vtFactor;
        public KbToCounter() : base() { }

        int TvBias
        {
            get { return tvBias; }
            set { tvBias = value; }
        }

        double VtFactor
        {
            get { return vtFactor; }
            set { vtFactor = value; }
        }

        public void ReadArguments()
        {
            if (argument != null)
            {
                // Any of these separators works, so "100;0.5" gives tvBias 100 and vtFactor 0.5;
                // token counts other than one or two leave both fields unchanged.
                string[] args = argument.Split(new string[] { ",", ";", "-", " ", "\t" }, StringSplitOptions.RemoveEmptyEntries);
                if (args.Length == 1)
                    tvBias = int.Parse(args[0]);
                else if (args.Length == 2)
                {
                    tvBias = int.Parse(args[0]);
                    vtFactor = double.Parse(args[1]);
                }
            }
            else
                tvBias = 0;
        }

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            // ReadArguments parses the inherited argument field, not the parameter.
            ReadArguments();

        }
        public override void RegDataReceived(RegData raw)
        {
            foreach (ushort ur12 in raw.tv)
            {
                // Example: sample 300, bias 100, factor 0.5 gives tv 200 and counter 100; samples
                // below the bias clamp to 0.
                int tv = ur12 - tvBias;
                if (tv < 0) tv = 0;
                // A zero factor means no scaling.
                if (vtFactor != 0)
                    raw.counter = (uint)((double)tv * vtFactor);
                else
                    raw.counter = (uint)tv;
            }
        }
    }
    public class KND_Invert : BasePlugin
    {
        public override void RegDataReceived(RegData raw)
        {
            for (int i = 0; i < raw.tv.Count; i++)
                raw.tv[i] = Flip(raw.tv[i]);
        }

        ushort Flip(ushort a)
        {
            int s = 4500 - a;
            // Samples above 4500 go negative and the cast wraps them, so 4600 becomes 65436.
            return (ushort)s;
        }
    }
    public class SGK_48 : BaseGKS
    {
        public override int StatusChNum { get { return 0; } }
        public override byte[] GetHeader() { throw new Exception("This device does not provide header record"); }
        public override byte[] GetFrame(RegData rd)
        {
            return null;
        }
    }
}
