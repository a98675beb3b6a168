/*
 * Declares the managed COM interop view of two creatable coclasses and the enums their methods
 * take. Every method is an extern InternalCall stub, so the runtime forwards the call to the
 * unmanaged COM object and nothing runs in managed code. gPaletteObjectClass loads, saves, builds,
 * reads, writes and converts a palette. The palette data crosses the boundary as VARIANTs.
 * gShellDirClass reads and writes directory paths keyed by sh_dir_Constants and shows its own
 * dialog.
 */
namespace gShlLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The derived class gPaletteObjectClass implements the following

    /// coclasses:

    ///     gPaletteObject

    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]

    [Guid("8EF6FAC4-D717-11D8-896B-0004ACC503B1")]

    [ClassInterface(ClassInterfaceType.None)]

    [ComSourceInterfaces("gShlLib.IgPaletteObjectEvents\0\0")]

    [ComImport()]

    public class gPaletteObjectClass : IgPaletteObject, gPaletteObject, IgPaletteObjectEvents_Event

    {

        /// <summary>
        /// When a caller omits X or Y, the C# compiler inserts -1 at the call site. The unmanaged
        /// object decides what -1 means.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]

        [DispId(4)]

        public virtual extern bool ShowDlg(

            [In()] int ParentHWND, 

            [In()] int X = -1, 

            [In()] int Y = -1);

        

        /// <summary>
        /// The string is marshaled as a BSTR for the duration of the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]

        [DispId(5)]

        public virtual extern void LoadFromFile(

            [MarshalAs(UnmanagedType.BStr)] [In()] string FileName);

        

        [MethodImpl(MethodImplOptions.InternalCall)]

        [DispId(6)]

        public virtual extern void SaveToFile(

            [MarshalAs(UnmanagedType.BStr)] [In()] string FileName);

        

        /// <summary>
        /// The enum travels as its underlying int, so the member values must match the type
        /// library.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]

        [DispId(7)]

        public virtual extern void CreateStdPalette([In()] sh_plt_StdPalettes StdPltID);

        

        /// <summary>
        /// UnmanagedType.Struct on an object return denotes a COM VARIANT, which the marshaler
        /// unwraps into a managed object. The DispIds here do not follow declaration order, and
        /// late-bound callers dispatch by these numbers.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]

        [DispId(3)]

        [return: MarshalAs(UnmanagedType.Struct)]

        public virtual extern object GetPalette([In()] sh_plt_PaletteFormats pltfmt);

        

        /// <summary>
        /// Takes a VARIANT of the kind GetPalette or ConvertPalette returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]

        [DispId(8)]

        public virtual extern void SetPalette([In()] [MarshalAs(UnmanagedType.Struct)] object PltArray);

        

        /// <summary>
        /// Takes a palette VARIANT and the target format, and returns the result as another
        /// VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]

        [DispId(9)]

        [return: MarshalAs(UnmanagedType.Struct)]

        public virtual extern object ConvertPalette(

            [In()] [MarshalAs(UnmanagedType.Struct)] object PltArray, 

            [In()] sh_plt_PaletteFormats ToFormat);

    }

    /// <summary>
    /// The derived class gShellDirClass implements the following

    /// coclasses:

    ///     gShellDir

    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]

    [Guid("8CAFDA05-BA04-11D8-896B-0004ACC503B1")]

    [ClassInterface(ClassInterfaceType.None)]

    [ComSourceInterfaces("gShlLib.IgShellDirEvents\0\0")]

    [ComImport()]

    public class gShellDirClass : IgShellDir, gShellDir, IgShellDirEvents_Event

    {

        /// <summary>
        /// Returns the BSTR path the unmanaged object holds for DirID.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]

        [DispId(1)]

        [return: MarshalAs(UnmanagedType.BStr)]

        public virtual extern string GetGepardDir([In()] sh_dir_Constants DirID);

        

        [MethodImpl(MethodImplOptions.InternalCall)]

        [DispId(2)]

        public virtual extern void SetGepardDir(

            [In()] sh_dir_Constants DirID, 

            [MarshalAs(UnmanagedType.BStr)] [In()] string Path);

        

        /// <summary>
        /// Unlike the palette dialog, this one takes a caption and returns nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]

        [DispId(3)]

        public virtual extern void ShowDlg(

            [In()] int ParentHWND, 

            [MarshalAs(UnmanagedType.BStr)] [In()] string Caption, 

            [In()] int X = -1, 

            [In()] int Y = -1);

    }

    /// <summary>
    /// The enum defines Gepard constants for standard directories.

    /// </summary>
    [Guid("8CAFDA07-BA04-11D8-896B-0004ACC503B1")]

    public enum sh_dir_Constants

    {

        

        /// <summary>
        /// The explicit values are the IDs sent across COM, so renumbering members would change
        /// which directory is addressed.
        /// </summary>
        ROOT = 0,

        

        DAT = 1,

        

        DLL = 2,

        

        DOC = 3,

        

        ICO = 4,

        

        TLS = 5,

        

        LIT = 6,

        

        PAL = 7,

        

        SCR = 8,

        

        REP = 9,

        

        EXP = 10

    }

    /// <summary>
    /// Enum sh_plt_PaletteFormats

    /// </summary>
    [Guid("41181A20-2C2D-11DA-AD06-0004ACC503B1")]

    public enum sh_plt_PaletteFormats

    {

        

        pf3x256 = 1,

        

        pf256x3 = 2,

        

        /// <summary>
        /// Although it is declared third, pf1x256 is 0, so default(sh_plt_PaletteFormats) equals
        /// pf1x256.
        /// </summary>
        pf1x256 = 0,

        

        pfMMatrix = 3

    }

    /// <summary>
    /// Enum sh_plt_StdPalettes

    /// </summary>
    [Guid("AAB976C0-F201-11D8-AD01-0004ACC503B1")]

    public enum sh_plt_StdPalettes

    {

        

        /// <summary>
        /// Numbering starts at 1, so default(sh_plt_StdPalettes) is 0, which names no member.
        /// </summary>
        pltJET = 1,

        

        pltChlumberger = 2,

        

        pltGray = 3,

        

        pltBone = 4,

        

        pltThermic = 5,

        

        pltRainbow = 6,

        

        pltRomantic = 7,

        

        pltCool = 8,

        

        pltEarth = 9,

        

        pltFlag = 10,

        

        pltHKC = 11,

        

        pltHot = 12,

        

        pltHSV = 13,

        

        pltMenthol = 14,

        

        pltNeon = 15,

        

        pltPink = 16

    }
}
