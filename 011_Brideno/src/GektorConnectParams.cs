using System;

namespace Brideno
{
    /// <summary>
    /// Внешние параметры соединения с Гектором
    /// </summary>
    public class GektorConnectParams
    {
        private string comPortName;
        private int baudRate;
        private ushort[] channelParams;
        private string acpChannelsNumbers;

        /// <summary>
        /// Stores the array reference and strings exactly as passed, with no null or format check;
        /// callers that change the array afterwards change these parameters too. BaudRate is not a
        /// constructor argument and starts at 0, so it must be set through the property before use.
        /// </summary>
        public GektorConnectParams(String comPortName, ushort[] prms, String acp)
        {
            this.comPortName = comPortName;
            this.baudRate = 0;
            this.channelParams = prms;
            this.acpChannelsNumbers = acp;
        }

        /// <summary>
        /// Имя портак которому следует подключиться к гектору
        /// </summary>
        public string ComPortName
        {
            get
            {
                return comPortName;
            }
            set
            {
                comPortName = value;
            }
        }
        /// <summary>
        /// Скорость порта
        /// </summary>
        public int BaudRate
        {
            get
            {
                return baudRate;
            }
            set
            {
                baudRate = value;
            }
        }
        /// <summary>
        /// Параметры канада
        /// </summary>
        public UInt16[] Params
        {
            get
            {
                return channelParams;
            }
            // Replaces the reference only; a null or empty array is accepted as is.
            set
            {
                channelParams = value;
            }
        }
        /// <summary>
        /// Строка с номерами колец, которые следует удерживать на экране перед началом испытаний
        /// </summary>
        public string GektorAcpChannelsNumbers
        {
            get
            {
                return acpChannelsNumbers;
            }
            set
            {
                acpChannelsNumbers = value;
            }
        }
    }
}
