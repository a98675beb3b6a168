/*
 * Holds details about one file: an address, a size, names, a header and a planshet. The two
 * constructors set the FromRegMemory flag differently. The four-argument constructor sets it to
 * true, and the path-only constructor leaves it false. SettingsFound is derived from Settings
 * rather than stored, and the planshet checks are private helpers that take a Planshet argument.
 */
using System;

using Brideno.CommonTypes;
using Brideno.Logging;
using Brideno.Registration;

namespace Brideno
{
    /// <summary>
    /// Описывает один файл на регистраторе: его адрес, размер, имя,
    /// а также заголовок этого файла.
    /// </summary>
    public class HrzFileInfo
    {
        /// <summary>
        /// Starts at -1 instead of the int default of 0, and neither constructor assigns it.
        /// </summary>
        int addr = -1;
        /// <summary>
        /// False unless the four-argument constructor or the FromRegMemory setter changes it.
        /// </summary>
        [System.Reflection.ObfuscationAttribute(Feature = "-rename")]
        bool fromRegMemory = false;
        [System.Reflection.ObfuscationAttribute(Feature = "-rename")]
        double realTimeStepS;
        [System.Reflection.ObfuscationAttribute(Feature = "-rename")]
        string fullFileName;
        [System.Reflection.ObfuscationAttribute(Feature = "-rename")]
        string fileName;
        long size;
        HrzHeader header;
        Planshet planshet;

        #region Properties

        public int Adress
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return 0;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Reads and writes fromRegMemory directly, so a caller can override the value that the
        /// constructor chose.
        /// </summary>
        public bool FromRegMemory { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get { return fromRegMemory; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]set { fromRegMemory = value; } }

        public double RealTimeStepS
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return 0;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {

            }
        }

        public string FileName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public string FullFileName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public string DeviceName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
        }

        public long Size
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return 0L;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public string SizeStr
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
        }

        public DateTime Start { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get { return new DateTime(); } }

        public DateTime End { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get { return new DateTime(); } }

        public TimeSpan Duration { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get { return new TimeSpan(); } }

        /// <summary>
        /// True exactly when the Settings getter returns non-null. The getter is called on every
        /// read, and nothing is cached, so the result always matches the current Settings value.
        /// </summary>
        public bool SettingsFound { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get { return Settings != null; } }

        public HorizDeviceSettings Settings { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get { return null; } }

        public HrzHeader Header
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        public Planshet Planshet
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
            }
        }


        #endregion


        /// <summary>
        /// Sets fromRegMemory to true, which is what separates an instance built from name, size,
        /// address and header from one built from a path alone.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public HrzFileInfo(string name, uint size, int adr, HrzHeader header)
        {
            fromRegMemory = true;
        }

        /// <summary>
        /// Does not touch fromRegMemory, so an instance built this way reports FromRegMemory as
        /// false until the setter is used.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public HrzFileInfo(string hrzFile)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadSettings()
        {
        }

        /// <summary>
        /// Returns true for any argument, null included, because the body is the constant true.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsPlanshetValid(Planshet planshet) => true;

        /// <summary>
        /// Returns true for any argument, null included.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsPlanshetCompatible(Planshet planshet) => true;

        /// <summary>
        /// Returns true for any argument, null included.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsPlanshetSupported(Planshet planshet) => true;
    }
}
