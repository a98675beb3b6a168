/*
 * Kinds of new-item commands; members take implicit values 0 through 4.
 */
namespace Brideno.Standard
{
    public enum NewItemUICommand
    {
        NewCurve,
        NewDeviceConstants,
        NewHorizChannelEntry,
        NewAsmEntry,
        NewResearchMethod
    }
}
