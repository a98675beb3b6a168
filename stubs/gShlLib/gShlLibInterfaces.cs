// Stand-in for the coclass and event interfaces of the outside gShlLib COM type library that its
// interop files (008_gShlLib) name but do not hold: gShellDir, gPaletteObject and their event
// interfaces. Declarations only, as the type library gives them; the COM server itself is not here.
namespace gShlLib
{
    using System.Runtime.InteropServices;

    [ComImport, Guid("8CAFDA01-BA04-11D8-896B-0004ACC503B1"), CoClass(typeof(gShellDirClass))]
    public interface gShellDir : IgShellDir, IgShellDirEvents_Event
    {
    }

    [ComImport, Guid("8EF6FAC0-D717-11D8-896B-0004ACC503B1"), CoClass(typeof(gPaletteObjectClass))]
    public interface gPaletteObject : IgPaletteObject, IgPaletteObjectEvents_Event
    {
    }

    [ComImport, Guid("8CAFDA03-BA04-11D8-896B-0004ACC503B1"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IgShellDirEvents
    {
    }

    [ComVisible(false)]
    public interface IgShellDirEvents_Event
    {
    }

    [ComImport, Guid("9011785E-394D-4848-9D11-E05A2FF09FC9"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IgINIFileObjectEvents
    {
    }

    [ComVisible(false)]
    public interface IgINIFileObjectEvents_Event
    {
    }

    [ComVisible(false)]
    public interface IgPaletteObjectEvents_Event
    {
    }
}
