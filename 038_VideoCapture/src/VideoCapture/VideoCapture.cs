/*
 * Wraps a Video for Windows capture window. All methods except GetDevices work on the one hWnd
 * field, so ConnectToWindow has to run first; until then the handle is null, IsWindow reports no
 * window, and each method returns false without sending anything. GetFrameBMP brings a frame back
 * through the clipboard.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace VideoCapture
{
	public class VideoCapture 
	{
	    private const uint WM_CAP_EDIT_COPY = 1054;
	    private const uint WM_CAP_DLG_VIDEOFORMAT = 1065;
	    private const uint WM_CAP_DLG_VIDEODISPLAY = 1067;
	    private const uint WM_CAP_SET_PREVIEW = 1074;
	    private const uint WM_CAP_SET_OVERLAY = 1075;
	    private const uint WM_CAP_SET_PREVIEWRATE = 1076;
	    private const uint WM_CAP_SET_SCALE = 1077;

	    private const uint WM_CAP_DRIVER_CONNECT = 1034;
	    private const uint WS_CHILD = 0x40000000;
	    private const uint WS_VISIBLE = 0x10000000;

	    /// <summary>
	    /// Set by ConnectToWindow and read by every other instance method; a later ConnectToWindow
	    /// call replaces it.
	    /// </summary>
	    private unsafe HWND__*  hWnd;

/**********************************************/
/* GetDevices - Names of the capture drivers  */
/**********************************************/
	    public unsafe string[] GetDevices()
        {
            // Only drivers that answer are added, so a list position can differ from the driver
            // index. If only drivers 0 and 2 exist, the result has two entries and entry 1 is
            // driver 2, the number ConnectToWindow expects.
            var devices = new System.Collections.Generic.List<string>();
            // These are 80-byte ANSI buffers on the stack, and the 80 passed with each one limits
            // what the driver writes. new string(sbyte*) reads the name up to its terminating
            // zero.
            sbyte* name = stackalloc sbyte[80];
            sbyte* version = stackalloc sbyte[80];
            // Video for Windows numbers its capture drivers 0 to 9.
            for (uint i = 0; i < 10; i++)
                if (Module.capGetDriverDescriptionA(i, name, 80, version, 80) != 0)
                    devices.Add(new string(name));
            return devices.ToArray();
        }

/**********************************************/
/* ConnectToWindow - Capture window + driver  */
/**********************************************/
	    [return : MarshalAs(UnmanagedType.U1)]
	    public unsafe bool ConnectToWindow(int ParentHWND, int Driver, int Width, int Height)
        {
            // The window has no name, uses child and visible styles, and sits at 0,0 in the parent
            // with the requested size; the int parent handle is cast directly to a pointer.
            hWnd = Module.capCreateCaptureWindowA(null, WS_CHILD | WS_VISIBLE, 0, 0, Width, Height, (HWND__*)ParentHWND, 0);
            // Returns true only when the window exists and the driver-connect message returns
            // nonzero; a failed create skips the message.
            return ((Module.IsWindow(hWnd) != 0 ? Module.SendMessageA(hWnd, WM_CAP_DRIVER_CONNECT, (uint)Driver, 0) : 0) != 0);
        }
	    
/**********************************************/
/* EnableOverlay - Enable/Disable Overlay     */
/**********************************************/
	    [return : MarshalAs(UnmanagedType.U1)] 
	    public unsafe bool EnableOverlay([MarshalAs(UnmanagedType.U1)]  bool OnOf)
        {
            return ((Module.IsWindow(hWnd) != 0 ? Module.SendMessageA(hWnd, WM_CAP_SET_OVERLAY , ((OnOf  ? 1u : 0u)), 0) : 0) != 0);
        }
        
/**********************************************/
/* EnablePreview - Enable/Disable Preview     */
/**********************************************/
	    [return : MarshalAs(UnmanagedType.U1)] 
	    public unsafe bool EnablePreview([MarshalAs(UnmanagedType.U1)]  bool OnOf)
        {
            // These fixed settings are sent on every call, before preview is switched: a 10
            // millisecond preview rate and scaling to the window.
            bool bPreviewScalesIt = true;
            int iPreviewRate = 10;

	        if (Module.IsWindow(hWnd) != 0)
	            Module.SendMessageA(hWnd , WM_CAP_SET_PREVIEWRATE , (uint)iPreviewRate, 0);
	        if (Module.IsWindow(hWnd) != 0)
	            Module.SendMessageA(hWnd , WM_CAP_SET_SCALE , bPreviewScalesIt ?  1u : 0u, 0);
	        // Only the reply to the preview on/off message is returned; the rate and scale replies
	        // are ignored.
	        return ((Module.IsWindow(hWnd) != 0 ? Module.SendMessageA(hWnd, WM_CAP_SET_PREVIEW , ((OnOf ? 1u : 0u)), 0) : 0) != 0);
        }
	    
/**********************************************/
/* Disconnect - Disconnect Driver             */
/**********************************************/
	    [return : MarshalAs(UnmanagedType.U1)] 
	    public unsafe bool Disconnect()
        {
            return ((Module.IsWindow(hWnd)!= 0 ? Module.SendMessageA(hWnd, 1035, 0, 0) : 0) != 0);
        }

/**********************************************/
/* VideoFormatDialog - Display Dialog Box     */
/**********************************************/
	    [return : MarshalAs(UnmanagedType.U1)] 
	    public unsafe bool VideoFormatDialog()
        {
            return ((Module.IsWindow(hWnd)!= 0 ? Module.SendMessageA(hWnd, WM_CAP_DLG_VIDEOFORMAT, 0, 0) : 0) != 0);
        }
        
/**********************************************/
/* VideoSourceDialog - Display Dialog Box     */
/**********************************************/
	    [return : MarshalAs(UnmanagedType.U1)] 
	    public unsafe bool VideoSourceDialog()
        {
            return ((Module.IsWindow(hWnd) != 0 ? Module.SendMessageA(hWnd, 1066, 0, 0) : 0) != 0);
        }
        
/**********************************************/
/* VideoDisplayDialog - Display Dialog Box    */
/**********************************************/
	    [return : MarshalAs(UnmanagedType.U1)] 
	    public unsafe bool VideoDisplayDialog()
        {
            return ((Module.IsWindow(hWnd)!= 0 ? Module.SendMessageA(hWnd, WM_CAP_DLG_VIDEODISPLAY, 0, 0) : 0) != 0);
        }	    
	    
/**********************************************/
/* GetFrameBMP - Get a Single Frame           */
/**********************************************/
	    public unsafe global::System.Drawing.Bitmap GetFrameBMP()
        {
            // The 1x1 bitmap is returned unchanged when the clipboard holds no Bitmap, and its
            // type is the clipboard format looked up.
            Bitmap b = null;
            IDataObject id = null;

            b = new Bitmap(1, 1);

            // Without a live window no copy is sent, yet the clipboard is still read, so any
            // bitmap already there is returned.
            if (Module.IsWindow(hWnd) != 0)
                Module.SendMessageA(hWnd, WM_CAP_EDIT_COPY, 0, 0);
            // The clipboard is read after the frame is copied to it.
            id = Clipboard.GetDataObject();
            if(id.GetDataPresent(b.GetType()))
            {
                b = (Bitmap)id.GetData(b.GetType());
                
            }
            return b;
        }
    }
}
