namespace Brideno.Plugins
{
    public class Kaskad60ModuleCmd
    {
        /// <summary>
        /// Code and Cmd are both 16-bit values, so anything assigned must fit in 0..65535.
        /// </summary>
        private ushort code;
        private string name;
        private ushort cmd;

        public Kaskad60ModuleCmd(string name, ushort cmd, ushort code)
		{ this.name = name; this.cmd = cmd; this.code = code; }
        
        public ushort Code { 
            get { return code; }
            set { code = value; }
        }
        public string Name { 
            get { return name; }
            set { name = value; }
        }
        public ushort Cmd {
            get { return cmd; }
            set { cmd = value; }
        }
    }
}
