using Brideno.Devices.SerialPorts;


namespace Brideno.GeoCloudClient
{
    public partial class CloudClient 
    {
         
    }
}
