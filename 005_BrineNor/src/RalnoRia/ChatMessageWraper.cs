using Brideno.GeoCloudClient;

namespace RalnoRia
{
    /// <summary>
    /// A chat message as ChatTabControl lists it: My marks the station's own messages, which the
    /// template shows on the other side.
    /// </summary>
    public class ChatMessageWraper
    {
        public ChatMessage Message { get; set; }
        public bool My { get; set; }
    }
}
