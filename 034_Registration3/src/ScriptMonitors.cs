/*
 * Two monitors that configure themselves from a RegScriptCmd's numeric and string parameters and
 * return one value per record: ScriptChMonitor looks it up by channel name in the registered data,
 * and ScriptRdMonitor reads a 1-based position in rd.DataB.
 */
using Brideno;

namespace Registration3
{
    public class ScriptChMonitor : ScriptMonitor
    {
        private string sourceCh;

        public ScriptChMonitor(RegScriptCmd cmd) : base(cmd)
        {
            if (cmd.NumericParams.Length != 0)
                CheckValue = new double?((double)(ushort)cmd.NumericParams[0]);
            if (cmd.StringParams.Length != 0)
                this.sourceCh = cmd.StringParams[0].Trim().ToLower();
            if (cmd.StringParams.Length > 1)
                SigUnsigHex = cmd.StringParams[1].Trim().ToLower();
        }

        public override string GetSourceStr()
        {
            return this.sourceCh;
        }

        public override double GetValue(RegData rd, RegistredData data)
        {
            // An unknown channel yields NaN instead of throwing.
            return data.Chanels.ContainsKey(this.sourceCh) ? data.Chanels[this.sourceCh] : double.NaN;
        }

        protected override string GetValStr(double val)
        {
            if (this.SigUnsigHex == "hex")
                return "0x" + ((int)val).ToString("x");
            return val.ToString();
        }
    }

    public class ScriptRdMonitor : ScriptMonitor
    {
        private int rdNum;

        public int RdNum
        {
            get
            {
                return this.rdNum;
            }
            set
            {
                this.rdNum = value;
            }
        }

        public ScriptRdMonitor(RegScriptCmd cmd) : base(cmd)
        {
            // Defaults to 1, the first element, when no numeric parameter is given.
            this.rdNum = 1;
            if (cmd.NumericParams.Length != 0)
            {
                this.RdNum = (int)cmd.NumericParams[0];
                if (cmd.NumericParams.Length > 1)
                    this.CheckValue = new double?((double)(ushort)cmd.NumericParams[1]);
            }
            if (cmd.StringParams.Length != 0)
            {
                this.SigUnsigHex = cmd.StringParams[0].Trim();
            }
        }

        public override string GetSourceStr()
        {
            return string.Format("#{0}", this.RdNum);
        }

        public override double GetValue(RegData rd, RegistredData data)
        {
            // RdNum is 1-based, so #1 reads DataB[0].
            return (double)rd.DataB[this.RdNum - 1];
        }
    }
}
