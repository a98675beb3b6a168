/*
 * Carries a received V6TcpMessage to event handlers; the message is set once in the constructor
 * and is read-only outside the class.
 */
using System;

namespace Brideno
{
    public class V6MessageEventArgs : EventArgs
    {
        private V6TcpMessage _Message;

        
        public V6MessageEventArgs(V6TcpMessage m)
        {
            Message = m;
        }

        /// <summary>
        /// Возвращает полученное сообщение
        /// </summary>
        public V6TcpMessage Message
        {
            get { return _Message; }
            private set { _Message = value; }
        }
    }
}
