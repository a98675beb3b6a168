/*
 * Feeds each data frame through a native library. StartRegistring loads a table file from
 * _Plugins\IonSiren30 under the startup folder and, on success, resets the frame counter and sets
 * tableLoaded. ChannelsCalculated then copies 12 samples per frame into a pinned buffer, calls
 * Inclin, and copies three results into the registered data. StartRegistring must run first: until
 * a table loads, frames only bump the counter.
 */
using System;

namespace Brideno
{    
    public class IonPlugin : BasePlugin
    {
        static int loadAttempt;
        static bool libraryFound;
        /// <summary>
        /// Frames seen since the last successful load; it counts up even while no table is loaded.
        /// </summary>
        int count = 0;
        /// <summary>
        /// Input words for the native call; only the first 12 are filled.
        /// </summary>
        ushort[] data = new ushort[16];
        /// <summary>
        /// Output filled by the native call; indexes 0, 1 and 4 are read back.
        /// </summary>
        double[] incl = new double[8];
        bool tableLoaded;

        [System.Runtime.InteropServices.DllImport("IonDll30.dll", EntryPoint = "LoadTarTable", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        static extern bool LoadTarTable([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.AnsiBStr)] string filename, int bytesCount);

        [System.Runtime.InteropServices.DllImport("IonDll30.dll", EntryPoint = "Inclin", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        static unsafe extern bool Inclin(ushort* vData, double* incl);

        [System.Runtime.InteropServices.DllImport("IonDll.dll", EntryPoint = "LoadTarTable", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        static extern bool LoadTarTableOld([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.AnsiBStr)] string filename, int bytesCount);

        [System.Runtime.InteropServices.DllImport("IonDll.dll", EntryPoint = "Inclin", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        static unsafe extern bool InclinOld(ushort* vData, double* incl);

        [System.Runtime.InteropServices.DllImport("msvcr70.dll", EntryPoint = "_controlfp", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int _controlfp(int value, uint mask);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void StartRegistring()
        {
            tableLoaded = false;
            // A missing DLL throws on the first call and is reported here, leaving tableLoaded
            // false so every frame is skipped.
            try
            {
                if (LoadTarTable(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, @"_Plugins\IonSiren30\IonTar.dat"), 0))
                {
                    // Resetting count here restarts the five-frame delay before results are
                    // written.
                    count = 0;
                    tableLoaded = true;
                }
                else System.Windows.Forms.MessageBox.Show(ex("dllload1"));
            }
            catch (DllNotFoundException)
            {
                System.Windows.Forms.MessageBox.Show(ex("dllload2"));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public unsafe override void ChannelsCalculated(RegistredData d, RegData raw)
        {
            count++;
            if (!tableLoaded)
                return;
            // Every second word of the frame is a sample, 12 samples in all; the buffer's last 4
            // words stay 0.
            for (int i = 0; i < 12; ++i)
                data[i] = raw.DataB[i * 2];
            // Both arrays are pinned so the native code gets stable pointers for the whole call.
            fixed (ushort* ptr = data)
            fixed (double* pIncl = incl)
            {
                // After a load, calls 1 to 4 still run Inclin but discard its output; from count 5
                // on, a true return copies results.
                if (Inclin(ptr, pIncl) && count >= 5)
                {
                    d.Temperature[0] = incl[0];
                    d.Bar[1] = incl[1];
                    // The cast truncates toward zero, e.g. 12.9 becomes 12.
                    d.Tnas = (int)incl[4];
                }
            }
        }

    }

}
