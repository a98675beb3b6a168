namespace DramenoM
{
    /// <summary>
    /// Describes one probe command and encodes it as an ASCII string.
    /// </summary>
    public class DramenoCmdDesc
    {
        int toolType;
        string name;
        int cmdCode;
        int minValue;
        int maxValue;
        /// <summary>
        /// Defaults to one byte, but the constructor always overwrites it with argSize.
        /// </summary>
        int argSizeBytes=1;

        string[] cmdNames;
        int[] cmdValues;

        //Получить тип инструмента (зонда)
        public int ToolType
        {
            get => toolType;
            set
            {
                toolType = value;
            }
        }

        public string Name
        {
            get => name;
            set
            {
                name = value;
            }
        }

        public int CmdCode
        {
            get => cmdCode;
            set
            {
                cmdCode = value;
            }
        }

        public int MinValue
        {
            get => minValue;
            set
            {
                minValue = value;
            }
        }

        public int MaxValue
        {
            get => maxValue;
            set
            {
                maxValue = value;
            }
        }

        public int ArgSizeBytes
        {
            get => argSizeBytes;
            set
            {
                argSizeBytes = value;
            }
        }

        public string[] CmdNames
        {
            get => cmdNames;
            set
            {
                cmdNames = value;
            }
        }

        public int[] CmdValues
        {
            get => cmdValues;
            set
            {
                cmdValues = value;
            }
        }

        public DramenoCmdDesc(int type, string name, int code, int min, int max, int argSize, params string[] cmdNames)
        {
            this.ToolType = type;
            this.Name = name;
            this.CmdCode = code;
            this.MinValue = min;
            this.MaxValue = max;
            this.ArgSizeBytes = argSize;

            // A null or empty name list leaves MinValue and MaxValue exactly as passed and
            // CmdNames null.
            if (cmdNames != null)
            {

                if (cmdNames.Length > 0)
                {
                    // When named values are given, the upper bound is derived from their count and
                    // the max argument is discarded; three names give the range min..2, so a
                    // name's index is its value.
                    this.MaxValue = cmdNames.Length - 1;
                    this.CmdNames = cmdNames;
                }
            }
            
        }

        /// <summary>
        /// Сконструировать ASCII строку, содержащую закодированную команду, используя заранее заданную информацию об инструменте. 
        /// К ситуациям, когда нужны дополнительные параметры, относится Изменение значения 
        /// параметра с заданным адресом в инструменте;
        /// </summary>
        /// <param name="adr">адрес параметра</param>
        /// <param name="val">значение параметра</param>
        /// <returns>Строка, содержащая команду</returns>
        public string GetCmd(int adr, int val)
        {
            // A new DramenoCmd is built on every call from the current CmdCode and ArgSizeBytes, so
            // changing those properties affects later commands; adr and val are passed through
            // without checking against MinValue or MaxValue.
            DramenoCmd dramenoCmd = new DramenoCmd( this.CmdCode, this.ArgSizeBytes, adr, val);
            return dramenoCmd.GetStringCmd();
        }
    }
}
