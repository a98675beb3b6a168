/*
 * A plugin that starts registration by letting the user pick a file in a dialog and passing its
 * path, with the value 3, to the native LoadTarTable call. The success flag is stored in
 * tarTableLoaded. The floating-point control word is saved before the native call and restored
 * after it.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Brideno.Registration;
using Brideno;

namespace Brideno.Plugins
{
    public class ION3 : BasePlugin
    {
        ushort[] mass = new ushort[12];
        double[] calcdata = new double[5];
        [DllImport("msvcr70.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int _controlfp(int value, uint mask);
        public override void StartRegistring()
        {
            string path = RegPaths.ConstPath + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(64586);
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.InitialDirectory = path;
            openFileDialog1.Filter = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(64602);
            // If the dialog is cancelled, nothing is loaded and tarTableLoaded keeps its previous
            // value.
            if (!(openFileDialog1.ShowDialog() == DialogResult.OK))
                return; 
            string fileName = openFileDialog1.FileName;
            // A mask of 0 changes no floating-point settings and only returns the current control
            // word. Restoring it afterwards with a full mask undoes any change the native load
            // made.
            int num = ION3._controlfp(0, 0U);
            this.tarTableLoaded = ION3.LoadTarTable(fileName, 3);
            ION3._controlfp(num, uint.MaxValue);
        }

        /// <summary>
        /// The path is marshalled as an ANSI BSTR, so characters outside the ANSI code page may not
        /// reach the native side intact.
        /// </summary>
        [DllImport("IonDll30.dll", EntryPoint = "LoadTarTable", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool LoadTarTable([MarshalAs(UnmanagedType.AnsiBStr)] string p0, int p1);

        [DllImport("IonDll30.dll", EntryPoint = "Inclin", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe bool Inclin(ushort* p0, double* p1);

        public ION3()
        {
        }
        private bool tarTableLoaded;
    }
}
