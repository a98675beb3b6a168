/*
 * Groups a device's identifying fields with its channel readings and formats them as a text
 * report: the header lines, a blank line, then one line per channel from that channel's ToString.
 */
using System.Text;

namespace Brideno.Plugins;
public class SafPresData
{
    public string DeviceName { get; set; }
    public string ToolSN { get; set; }
    public string DateTime { get; set; }
    public string Counter { get; set; }
    public SafPresChannel[] Channels { get; set; }
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.AppendLine($"Device Name: {DeviceName}");
        sb.AppendLine($"Tool SN: {ToolSN}");
        sb.AppendLine($"Counter: {Counter}");
        sb.AppendLine();
        // Channels must be non-null here or the loop throws; DateTime is left out of the report.
        foreach (var channel in Channels)
        {
            sb.AppendLine(channel.ToString());
        }
        return sb.ToString();
    }
}
