/*
 * Declares COM interop types for a shell library: dual interfaces for a palette object and a
 * directory object, a dispatch event interface, and connection-point plumbing for the events. Each
 * event provider wraps the object's IConnectionPointContainer and only looks up the connection
 * point on first subscription. In the palette provider, each added handler gets its own sink
 * helper, registered with Advise and kept in a list with its cookie. Removing a handler finds its
 * sink, calls Unadvise and, once the list empties, releases the connection point so the next add
 * looks it up again.
 */
namespace gShlLib
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// ClassInterfaceType.None exposes only the implemented event interface to COM, and FHidden
    /// hides the type from type-library browsers.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class IgShellDirEvents_SinkHelper : IgShellDirEvents
    {
        /// <summary>
        /// Holds the cookie that Advise returns, which Unadvise needs later; it stays 0 until a
        /// provider registers the sink.
        /// </summary>
        public int m_dwCookie;

        internal IgShellDirEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
        }
    }

    internal sealed partial class IgShellDirEvents_EventProvider : IgShellDirEvents_Event, IDisposable
    {
        /// <summary>
        /// Set from the constructor argument; the other two fields stay null until Init runs.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;

        public IgShellDirEvents_EventProvider(object pConnectionPointContainer)
        {
            // The cast runs immediately, so an object that is not a connection-point container
            // throws InvalidCastException here rather than at first subscription.
            this.m_ConnectionPointContainer = (IConnectionPointContainer) pConnectionPointContainer;
        }

        public void Dispose()
        {
            // No finalizer is declared, so Dispose only stops the GC from finalizing.
            GC.SuppressFinalize(this);
        }

        private void Init()
        {
            IConnectionPoint ppCP = null;
            // Guid(byte[]) requires exactly 16 bytes, and it reads the first four, two and two
            // bytes in little-endian order.
            Guid guid = new Guid(new byte[] { 
                3, 0xda, 0xaf, 140, 4, 0xba, 0xd8, 0x11, 0x89, 0x6b, 0, 4, 0xac, 0xc5, 3, 0xb1
             });
            // The runtime turns a failing HRESULT into a COMException, so a container without this
            // event interface throws here.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref guid, out ppCP);
            this.m_ConnectionPoint = ppCP;
            // A fresh list is created on every Init, which drops any sink helpers recorded
            // earlier.
            this.m_aEventSinkHelpers = new ArrayList();
        }
    }

    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class IgINIFileObjectEvents_SinkHelper : IgINIFileObjectEvents
    {
        public int m_dwCookie;

        internal IgINIFileObjectEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
        }
    }

    internal sealed partial class IgINIFileObjectEvents_EventProvider : IgINIFileObjectEvents_Event, IDisposable
    {
        private IConnectionPointContainer m_ConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;

        public IgINIFileObjectEvents_EventProvider(object pConnectionPointContainer)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer) pConnectionPointContainer;
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        private void Init()
        {
            IConnectionPoint ppCP = null;
            Guid guid = new Guid(new byte[] { 
                0x5e, 120, 0x11, 0x90, 0x4d, 0x39, 0x48, 0x48, 0x9d, 0x11, 0xe0, 90, 0x2f, 240, 0x9f, 0xc9
             });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref guid, out ppCP);
            this.m_ConnectionPoint = ppCP;
            this.m_aEventSinkHelpers = new ArrayList();
        }
    }

    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class IgPaletteObjectEvents_SinkHelper : IgPaletteObjectEvents
    {
        /// <summary>
        /// Stays null until the add accessor assigns it, which happens only after Advise has
        /// already registered the sink.
        /// </summary>
        public IgPaletteObjectEvents_OnDlgApplyEventHandler m_OnDlgApplyDelegate;
        public int m_dwCookie;

        internal IgPaletteObjectEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnDlgApplyDelegate = null;
        }

        /// <summary>
        /// The COM source calls this by DispId 1; a callback that arrives between Advise and the
        /// delegate assignment finds null and is ignored.
        /// </summary>
        public void OnDlgApply()
        {
            if (this.m_OnDlgApplyDelegate != null)
            {
                this.m_OnDlgApplyDelegate();
            }
        }
    }

    internal sealed partial class IgPaletteObjectEvents_EventProvider : IgPaletteObjectEvents_Event, IDisposable
    {
        private IConnectionPointContainer m_ConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;

        public IgPaletteObjectEvents_EventProvider(object pConnectionPointContainer)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer) pConnectionPointContainer;
        }

        public event IgPaletteObjectEvents_OnDlgApplyEventHandler OnDlgApply
        {
            add
            {
                // Locking the provider makes Init, the sink list and the connection point change
                // together across concurrent add and remove calls.
                lock (this)
                {
                    // This is null before the first add and again after the last handler is
                    // removed, so a later add looks up the connection point again.
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    IgPaletteObjectEvents_SinkHelper pUnkSink = new IgPaletteObjectEvents_SinkHelper();
                    int pdwCookie = 0;
                    this.m_ConnectionPoint.Advise(pUnkSink, out pdwCookie);
                    pUnkSink.m_dwCookie = pdwCookie;
                    pUnkSink.m_OnDlgApplyDelegate = value;
                    // The list keeps the helper reachable and lets remove find its cookie later.
                    this.m_aEventSinkHelpers.Add(pUnkSink);
                }
            }
            remove
            {
                lock (this)
                {
                    // The list is null when no handler was added or after the last one was
                    // removed, so removing then does nothing.
                    if (this.m_aEventSinkHelpers != null)
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        // The search stops at the first match, so a handler added twice needs two
                        // removes to end both subscriptions.
                        for (int i = 0; i < count; i++)
                        {
                            IgPaletteObjectEvents_SinkHelper helper = (IgPaletteObjectEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                            if (helper.m_OnDlgApplyDelegate != null)
                            {
                                // Delegate equality compares target and method, so a newly built
                                // delegate for the same method on the same instance still matches.
                                bool sameHandler = helper.m_OnDlgApplyDelegate.Equals(value);
                                if (sameHandler)
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(i);
                                    this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                    // count was read before RemoveAt. For example, with one
                                    // handler count is 1, the list is now empty, and the
                                    // connection point is released and both fields are reset.
                                    if (count <= 1)
                                    {
                                        Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                        this.m_ConnectionPoint = null;
                                        this.m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        private void Init()
        {
            IConnectionPoint ppCP = null;
            Guid guid = new Guid(new byte[] { 
                0xc2, 250, 0xf6, 0x8e, 0x17, 0xd7, 0xd8, 0x11, 0x89, 0x6b, 0, 4, 0xac, 0xc5, 3, 0xb1
             });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref guid, out ppCP);
            this.m_ConnectionPoint = ppCP;
            this.m_aEventSinkHelpers = new ArrayList();
        }
    }

    /// <summary>
    /// 4160 is 0x1040, which combines FDual (0x40) and FDispatchable (0x1000), so the interface can
    /// be called through its vtable or by DispId.
    /// </summary>
    [Guid("8EF6FAC0-D717-11D8-896B-0004ACC503B1"), TypeLibType((short) 4160), ComImport]
    public interface IgPaletteObject
    {
        /// <summary>
        /// When a caller omits X and Y, -1 is passed for each; the result is a COM boolean
        /// marshaled to bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        bool ShowDlg([In] int ParentHWND, [In] int X = -1, [In] int Y = -1);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        void LoadFromFile([In, MarshalAs(UnmanagedType.BStr)] string FileName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        void SaveToFile([In, MarshalAs(UnmanagedType.BStr)] string FileName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        void CreateStdPalette([In] sh_plt_StdPalettes StdPltID);
        /// <summary>
        /// The result is marshaled from a VARIANT to object, so the caller must cast it according
        /// to the requested format.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetPalette([In] sh_plt_PaletteFormats pltfmt);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        void SetPalette([In, MarshalAs(UnmanagedType.Struct)] object PltArray);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object ConvertPalette([MarshalAs(UnmanagedType.Struct), In] object PltArray, [In] sh_plt_PaletteFormats ToFormat);
    }

    /// <summary>
    /// InterfaceType 2 is InterfaceIsIDispatch, so the event source calls OnDlgApply through
    /// IDispatch::Invoke using its DispId rather than through a vtable.
    /// </summary>
    [Guid("8EF6FAC2-D717-11D8-896B-0004ACC503B1"), InterfaceType((short) 2), TypeLibType((short) 0x1000), ComImport]
    public interface IgPaletteObjectEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void OnDlgApply();
    }

    /// <summary>
    /// ComVisible(false) keeps the delegate type out of the exported type library; only the
    /// provider's event uses it.
    /// </summary>
    [ComVisible(false)]
    public delegate void IgPaletteObjectEvents_OnDlgApplyEventHandler();

    [Guid("8CAFDA01-BA04-11D8-896B-0004ACC503B1"), ComImport, TypeLibType((short) 4160)]
    public interface IgShellDir
    {
        /// <summary>
        /// The directory is chosen by a DirID value and returned as a BSTR converted to string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetGepardDir([In] sh_dir_Constants DirID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void SetGepardDir([In] sh_dir_Constants DirID, [In, MarshalAs(UnmanagedType.BStr)] string Path);
        /// <summary>
        /// Unlike the palette dialog, this dialog returns nothing, and it also takes a caption;
        /// omitted X and Y are passed as -1.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        void ShowDlg([In] int ParentHWND, [In, MarshalAs(UnmanagedType.BStr)] string Caption, [In] int X = -1, [In] int Y = -1);
    }
}
