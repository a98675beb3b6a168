/*
 * Holds an IP address and three port numbers that FromJson fills from JSON by matching the
 * property names exactly, including case.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Brideno.Registrators
{
    public class HorizInitTCPAns
    {
        public static HorizInitTCPAns FromJson(string json) => JsonSerializer.Deserialize<HorizInitTCPAns>(json);

        public string IpAddr { get; set; }
        public int ComPort { get; set; }
        public int MainPort { get; set; }
        public int HorizPort { get; set; }
    }
}
