/*
 * Defines the request and reply messages exchanged over gRPC: a raw XML payload, a
 * connection-check flag, lists of titled info messages, a mnemonic for an address, and lists of
 * named channel values. Each member's DataMember Order fixes its position in the serialized
 * message. Renumbering or reusing an Order therefore breaks compatibility with peers built against
 * the current numbers.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brideno.Grpc
{
    [DataContract]
    public class XmlDataRequest
    {
        [DataMember(Order = 1)]
        public byte[] XmlData { get; set; }
    }

    [DataContract]
    public class CheckConnectionReply
    {
        /// <summary>
        /// IsConnected defaults to true, so a reply created without setting it reports a live
        /// connection.
        /// </summary>
        [DataMember(Order = 1)]
        public bool IsConnected { get; set; } = true;
    }
    [DataContract]
    public class MessagesReply
    {
        [DataMember(Order = 1)]
        public List<InfoMessage> Messages { get; set; } = new List<InfoMessage>();
    }

    [DataContract]
    public class InfoMessage
    {
        [DataMember(Order = 1)]
        public string Title { get; set; }

        [DataMember(Order = 2)]
        public string Message { get; set; }

        [DataMember(Order = 3)]
        public int MessageType { get; set; }
    }

    [DataContract]
    public class SetMnemRequest
    {
        [DataMember(Order = 1)]
        public int Adr { get; set; }

        [DataMember(Order = 2)]
        public string Mnem { get; set; }
    }

    [DataContract]
    public class ChannelData
    {
        /// <summary>
        /// The empty constructor lets the serializer create the object before it fills Name and
        /// Value.
        /// </summary>
        public ChannelData()
        {

        }

        public ChannelData(string name, double value)
        {
            Name = name;
            Value = value;
        }
        [DataMember(Order = 1)]
        public string Name { get; set; }
        [DataMember(Order = 2)]
        public double Value { get; set; }
    }

    [DataContract]
    public class ChannelsCalculatedReply
    {
        [DataMember(Order = 1)]
        public List<ChannelData> Values { get; set; } = new List<ChannelData>();
    }

    
}
