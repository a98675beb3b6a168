namespace DramenoM
{
    /// <summary>
    /// Описание команд
    /// </summary>
    public class DramenoCmdDesc
    {
        /// <summary>
        /// Argument size in bytes. DramenoCmd halves it, so 1, 2 and 4 select the one-byte,
        /// word-plus-byte and two-word forms.
        /// </summary>
        public int ArgSizeBytes { get; set; } = 1;

        /// <summary>
        /// When names are given, MaxValue becomes their count minus one, replacing max. Values then
        /// run from MinValue to the last name index.
        /// </summary>
        public DramenoCmdDesc(int type, string name, int code, int min, int max, int argSize, params string[] cmdNames)
        {
            ToolType = type;
            Name = name;
            CmdCode = code;
            MinValue = min;
            MaxValue = max;
            ArgSizeBytes = argSize;
            if (cmdNames != null && cmdNames.Length > 0)
            {
                MaxValue = cmdNames.Length - 1;
                CmdNames = cmdNames;
            }

        }

        /// <summary>
        /// 0 - Каротажная длина и данные
        /// 1- Сменный признак 1
        /// 2- Сменный признак 2
        /// </summary>
        public int ToolType { get; set; }

        /// <summary>
        /// Наименование
        /// </summary>
        public string Name { get; set; }

        public int CmdCode { get; set; }
        public int MinValue { get; set; }
        public int MaxValue { get; set; }

        public string[] CmdNames { get; set; }

        /// <summary>
        /// Параллельно отсылаемое значение, если сняты напрваления значения идут по порядку, если имен нет - от MinValue - MaxValue
        /// </summary>
        public int[] CmdValues { get; set; }

        public string GetCmd(int adr,int val)
        {
            return new DramenoCmd(CmdCode, ArgSizeBytes, adr, val).GetStringCmd();
        }

    }
}
