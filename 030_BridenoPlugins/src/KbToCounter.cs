/*
 * Parses a keyboard column and multiplier from the activation argument, then sets each received
 * record's counter from that byte scaled by the multiplier and passes the counter to the connected
 * registrator.
 */
using Brideno;
using System;

namespace Brideno.Plugins
{
    public class KbToCounter : BasePlugin
    {
        private int column = 0;
        private double coEff = 1.0d;

        private int Column
        {
            get { return column; }
            set { column = value; }
        }

        private double CoEff
        {
            get { return coEff; }
            set { coEff = value; }
        }

        public void ReadArguments()
        {
            var args = Argument.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < args.Length; i++)
            {
                // Entries without exactly one '=' are skipped, and names are matched
                // case-insensitively after trimming.
                var t = args[i].Split(new char[] { '=' });
                if (t.Length != 2) continue;

                var name = t[0].ToLower().Trim();
                var sVal = t[1].Trim();

                if (name == "interface.keyboard.column")
                {
                    int iVal = 0;
                    // The argument is 1-based, so column=3 stores index 2.
                    if (int.TryParse(sVal, out iVal)) Column = iVal - 1;
                }
                if (name == "interface.keyboard.coeff")
                {
                    double dVal = 0.0d;
                    if (double.TryParse(sVal.NormDecimal(), out dVal)) CoEff = dVal;
                }
            }
        }

        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            ReadArguments();
        }

        public override void RegDataReceived(RegData raw)
        {
            base.RegDataReceived(raw);

            // Index 0 (the default) and indexes past the byte array leave the counter untouched;
            // with index 2 and multiplier 0.5, a byte of 200 gives a counter of 100.
            if (Column > 0 && Column < raw.DataB.Length)
                raw.Counter = (ushort)(raw.DataB[Column] * CoEff);

            // Runs even when the counter was not rewritten.
            if (Registrator.CurrentConnected)
                Registrator.Current.ChangeCounter(raw.Counter);
        }
    }
}
