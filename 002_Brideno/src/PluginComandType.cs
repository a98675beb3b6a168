/*
 * Plugin command kinds; each name's suffix equals its implicit value, from 0 to 10.
 */
using Brideno.Grpc;

namespace Brideno
{
    public enum PluginComandType
    {
        OpenWindow_0,
        CloseWindow_1,
        ReDraw_2,
        StartRecord_3,
        StopRecord_4,
        RawFrameReceived_5,
        DrawSpectr_6,
        DrawAkk_7,
        OpenDeviceControlWindow_8,
        Timer_9,
        ChangeAkk_10
    }
}
