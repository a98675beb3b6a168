using System;
using System.IO;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    // The declarations that AksTaskForm's pieces (AksTaskForm.cs, AksTaskForm.*.cs) use and that
    // no piece holds, written once from their uses.
    public partial class AksTaskForm : Form
    {
        /// <summary>The buffer description the tool reports (ReadBitBuf): its work type and time-axis length.</summary>
        private class BitBuf485Registration
        {
            public int WorkType;
            public int PointsOfTimeAxi;
        }

        /// <summary>Reads the tool's channel configuration beside the program's configs, when present.</summary>
        private void ReadConfig()
        {
            if (File.Exists(ConfigPath))
                Config = PriborConfig.FromFile(ConfigPath);
        }

        /// <summary>The tool position on the controller: the selected group (0 when none).</summary>
        private int GetAksId()
        {
            return SelectedTask;
        }

        /// <summary>Sets the controller's address byte back to the tool at the given position.</summary>
        private void SetConnectionFinally(int position)
        {
            if (counter0501 == null || !counter0501.Connected)
                return;
            counter0501.SendData(new byte[] { 0, (byte)(16 + position) });
            counter0501.ReadData(2, false, 2000);
        }

        /// <summary>Throws when the controller (the key) does not answer.</summary>
        private void CheckKeyStatus(FTDReader reader)
        {
            if (!reader.KeyDetect())
                throw new Exception("Контроллер не отвечает");
        }

        /// <summary>Shows the tool's state again after the controller check.</summary>
        private void UpdateKeyInfo()
        {
            LoadTaskInfo();
        }

        /// <summary>
        /// The mode command for the chosen group: 0x5C and 6 plus the group, as RunTask sends it;
        /// its two-byte reply is read so it does not stay in the input buffer.
        /// </summary>
        private void nd2fplqxfW(int mode)
        {
            counter0501.SendData(new byte[] { 0x5C, (byte)(6 + mode) });
            counter0501.ReadData(2, false, 1000);
        }

        /// <summary>
        /// Opens the assembly editor on the AKS assembly (the file beside the planshet); the entries
        /// chosen there become the task's items, and the task is saved. False when there is no
        /// assembly file or the editor is cancelled.
        /// </summary>
        public static bool EditAsm()
        {
            Registration.Asm asm = GetConfFile();
            if (asm == null || GlobalUI.UI.EditAsm(asm).Result == null)
                return false;
            AksTaskInfo.CurrentAksTaskInfo.Items = asm.Selected.ToArray();
            AksTaskInfo.Save();
            return true;
        }

        /// <summary>Shows the last command word sent to the tool.</summary>
        private void ShowCommand(int cmd)
        {
            label9.Text = "0x" + cmd.ToString("X4");
        }
    }
}
