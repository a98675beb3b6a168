/*
 * Nine kinds of station data without display texts, valued 0 to 8 in declared order.
 */
namespace Brideno.GeoCloudClient
{
  public enum StationDataType
  {
    CurrentData,
    PltInfo,
    PltPicture,
    PltPictureAlfa,
    WellInfo,
    DesktopImage,
    DesktopImageAlfa,
    RemoteAccessPremission,
    GTIData,
  }
}
