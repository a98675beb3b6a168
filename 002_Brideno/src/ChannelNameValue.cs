/*
 * A data holder pairing a channel name with its numeric value, used to send channel values to the
 * proxy and read them back.
 */
namespace Brideno
{
    public class ChannelNameValue
    {
        public ChannelNameValue() { }
        public ChannelNameValue(string name, double value)
        {
            Name = name;
            Value = value;
        }
        public string Name { get; set; }
        public double Value { get; set; }
    }
}
