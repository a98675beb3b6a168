/*
 * Loads a constants file for the native mi3803_std.dll library through its ConstLoad export, after
 * the user picks the file in a dialog. The class also exposes overridable DataShift and Div
 * values; PRK4203_2015 reuses all of it but overrides DataShift to 413.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class PRK4203_2015: MI3803
    {
        public override int DataShift => 413;
    }
   public  class MI3803: BasePlugin
    {
        /// <summary>
        /// Passes the path as an ANSI string; a false return is treated as a failed load and shown
        /// to the user.
        /// </summary>
        [DllImport("mi3803_std.dll", EntryPoint = "ConstLoad_mi3803", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern bool ConstLoad(string path);


        /// <summary>
        /// Takes raw int pointers, so callers need an unsafe context and fixed or pinned buffers.
        /// </summary>
        [DllImport("mi3803_std.dll", EntryPoint = "FullCalc_mi3803", CallingConvention = CallingConvention.StdCall)]
        static extern  unsafe  void FullCalc(int* data, int* rez);

        public override void StartRegistring()
        {
            var dlg = new OpenFileDialog();
            dlg.InitialDirectory = RegPaths.ConstPath;
            dlg.Filter = "Константы(*.mi?)|*.mi?";
            if (dlg.ShowDialog() !=DialogResult.OK) return;
          
            string filePath= dlg.FileName;
            if (!ConstLoad(filePath))
                MessageBox.Show("Файл констант не загружен!" + filePath, this.Planshet.Name);

        }
        public virtual int DataShift => 0;
        public virtual int Div => 1;
        public MI3803()
        {
        }
    }
}
