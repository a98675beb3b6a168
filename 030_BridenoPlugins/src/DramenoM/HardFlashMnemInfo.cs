/*
 * Parses one fixed-layout mnemonic record from a binary stream and decides whether it is usable.
 * The constructor reads a four-unit name through HardFlash.ReadStr, then two 16-bit fields. It
 * sets Valid from the name's length and from a per-character check against a regex that all
 * instances share. The static constructor builds that regex once, from an entry fetched through
 * GetString.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Forms;
using System.Windows.Media.Animation;
using System.IO;
using System.Media;
using Ext_DataSet = System.Data.DataSet;
using System.Runtime.CompilerServices;

namespace DramenoM
{
    public class HardFlashMnemInfo
    {
        private string mnem;
        private int recPoint;
        private int flags;
        private bool valid;

        /// <summary>
        /// Shared by every instance and tested against one character at a time, so it must describe
        /// a single allowed character.
        /// </summary>
        private static Regex mnemCharPattern;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static HardFlashMnemInfo()
        {
            InitializeRuntime();
            mnemCharPattern = new Regex((string)GetString(254));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HardFlashMnemInfo(BinaryReader br)
        {
            InitializeRuntime();
            Mnem = HardFlash.ReadStr(br, 4);
            // BinaryReader reads little-endian, so the bytes 0x34 0x12 give 0x1234 (4660). The
            // value is widened to int and is never negative.
            RecPoint = br.ReadUInt16();
            Flags = br.ReadUInt16();
            // A name of zero or one character, such as "A", is invalid and skips the character
            // check.
            Valid = Mnem.Length > 1;
            if (!Valid)
                return;
            // There is no early exit: once a character fails, Valid stays false while the loop
            // runs to the end.
            for (int i = 0; i < Mnem.Length; i++)
            {
                if (!mnemCharPattern.IsMatch(Mnem[i].ToString()))
                    Valid = false;
            }
        }

        public string Mnem
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return mnem;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                mnem = value;
            }
        }
        public int RecPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return recPoint;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                recPoint = value;
            }
        }
        public int Flags
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return flags;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                flags = value;
            }
        }
        public bool Valid
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return valid;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                valid = value;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Builds the name, a looked-up fragment, Flags formatted with a looked-up format
            // string, and a closing fragment.
            return Mnem + (string)GetString(228) + Flags.ToString((string)GetString(240)) + (string)GetString(248);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeRuntime()
        {
            jqf9C4uwty1npQ2wttN.rLb46Nu87TrXedVwKyt.aCjOhQvz3achN();
        }

        /// <summary>
        /// Returns an object looked up by index, and callers cast it to string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetString(int index)
        {
            return HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(index);
        }
    }
}
