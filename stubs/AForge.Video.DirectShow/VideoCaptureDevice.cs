// Stand-in for AForge.Video.DirectShow (AForge.Video.DirectShow.dll): DirectShow capture devices do not exist
// here, so the device list is empty and a capture device never gives a frame.
using System;
using System.Collections;
using AForge.Video;

namespace AForge.Video.DirectShow
{
    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11D0-BD3B-00A0C911CE86");
    }

    public class FilterInfo
    {
        public FilterInfo(string monikerString) { MonikerString = monikerString; Name = monikerString; }
        public string Name { get; }
        public string MonikerString { get; }
    }

    /// <summary>The devices of a category: none on this machine.</summary>
    public class FilterInfoCollection : ReadOnlyCollectionBase
    {
        public FilterInfoCollection(Guid category) { }
        public FilterInfo this[int index] => (FilterInfo)InnerList[index];
    }

    public class VideoCaptureDevice
    {
        public VideoCaptureDevice(string deviceMoniker) { Source = deviceMoniker; }

        public string Source { get; }
        public bool IsRunning => false;

        /// <summary>Never raised: there is no device to deliver frames.</summary>
        public event NewFrameEventHandler NewFrame { add { } remove { } }

        public void Start() { }
        public void Stop() { }
    }
}
