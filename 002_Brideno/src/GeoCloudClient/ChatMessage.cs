using System;

namespace Brideno.GeoCloudClient
{
    /// <summary>
    /// A chat message between station and cloud users, as the hub and the chat API carry it (and
    /// the monitoring server's link, through the BinaryFormatter).
    /// </summary>
    [Serializable]
    public class ChatMessage
    {
        /// <summary>
        /// Tells one message from another (the chat history leaves out the message just shown).
        /// </summary>
        public string Id { get; set; } = Guid.NewGuid().ToString();
        public string SenderLogin { get; set; }
        public string SenderName { get; set; }
        public string ReceiverLogin { get; set; }
        public string ReceiverName { get; set; }
        public string Message { get; set; }
        public DateTime Time { get; set; } = DateTime.Now;
    }

    public class ChatMessageEventArgs : EventArgs
    {
        public ChatMessage Message { get; set; }
    }

    /// <summary>
    /// One line of the cloud connection log.
    /// </summary>
    public class CloudEventItem
    {
        public DateTime Time { get; set; } = DateTime.Now;
        public string Event { get; set; }
        public int Level { get; set; }
    }
}
