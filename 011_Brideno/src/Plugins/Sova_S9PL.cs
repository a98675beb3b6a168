using System;
using System.Collections.Generic;
using Brideno;

namespace Brideno.Plugins
{
    public class Sova_S9PL:SovaAsmProc
    {
        public override string Mnemonic => null;
        public override void ReadHeaderData(int dataCode, int headData) { }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void FillChannels(Dictionary<int, string> ch) { }
        public override int ModuleCode { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get {
                int moduleType = 0x0000;
                int moduleNumber = 0x11;
                int moduleVersion = 0x00;
                // The type goes in bits 16 and up, the number in bits 8-15 and the version in bits
                // 0-7, so number and version must each fit in one byte. Here the result is
                // 0x001100.
                return moduleType << 16 | moduleNumber << 8 | moduleVersion;
            } }
        public override string ModuleName { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return "Ś9PL"; } }
    }

    public class Sova_C9UV : SovaAsmProc
    {
        public override string Mnemonic => null;
        public override string ModuleName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return "Ś9PUV"; }
        }
        public override int ModuleCode
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                int moduleType = 0x0004;
                int moduleNumber = 0x11;
                int moduleVersion = 0x00;
                // Packed as 0x041100. It differs from Ś9PU (0x041000) only in the number byte.
                return moduleType << 16 | moduleNumber << 8 | moduleVersion;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void FillChannels(Dictionary<int, string> ch) { }
    }

    public class Sova_C9U : SovaAsmProc
    {
        public override string Mnemonic => null;
        public override string ModuleName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return "Ś9PU"; }
        }
        public override int ModuleCode
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                int moduleType = 0x0004;
                int moduleNumber = 0x10;
                int moduleVersion = 0x00;
                // Packed as 0x041000.
                return moduleType << 16 | moduleNumber << 8 | moduleVersion;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void FillChannels(Dictionary<int, string> ch) { }
    }
}
