/*
 * Event data that hands a connected RegTcpClient, set once at construction, to its handlers.
 */
using System;

namespace Brideno
{
    public class ClientConnectedEventArgs : EventArgs
    {
        private RegTcpClient _client;
        public RegTcpClient Client { get => _client; }

        public ClientConnectedEventArgs(RegTcpClient client)
        {
            _client = client;
        }
    }
}
