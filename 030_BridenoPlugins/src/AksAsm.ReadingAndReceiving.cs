using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using Brideno.WinForms;

namespace Brideno.Plugins
{
    public partial class AksAsm : BasePlugin
    {
        public void ReadClbs()
        {
            if (AsmTable == null || AsmTable.Length == 0) return;

            bool showProgress = Progress.Show("", false);

            try
            {
                string variants = "";

                string readyCalibrations = "";

                string notReadyCalibrations = "";

                int pv = 0;

                foreach (AksAsmItem aksAsmItem in AsmTable)
                {
                    if (aksAsmItem.NoClb) continue;

                    Dictionary<int, string> calbCmds = new Dictionary<int, string>();

                    string[] calbs = aksAsmItem.Plt.GetVariblePribors();

                    if (aksAsmItem.MultiClb)
                    {
                        foreach (string calVal in calbs)
                        {
                            int variantIndex = aksAsmItem.GetVariantIndex(calVal);
                            // Multi-variant command address: SN shifted left by 10, bit 7 set, low
                            // bits the variant index; e.g. SN 3, variant 2 gives 3<<10 | 128 | 2 =
                            // 3202. The << binds tighter than |, so no parentheses are needed.
                            int cmdAdress = aksAsmItem.SN << 10 | 128 | variantIndex;
                            // Add throws if two variant values yield the same address, for example
                            // when the same variant appears twice in Plt.
                            calbCmds.Add(cmdAdress, calVal);
                        }
                    }
                    else if (calbs.Length != 0)
                    {
                        calbCmds.Add(aksAsmItem.IdCmd, calbs[0]);
                    }
                    else
                    {
                        calbCmds.Add(aksAsmItem.IdCmd, aksAsmItem.Name);
                    }

                    foreach (int cmd in calbCmds.Keys)
                    {
                        string variantName = calbCmds[cmd];

                        Progress.SetInfoText(variantName);

                        aksAsmItem.Clb = ReadClbRecord(cmd);

                        string line = variantName + ": " + aksAsmItem.SN;

                        if (aksAsmItem.Clb != null)
                        {
                            AKSCalibration calibration = (AKSCalibration)aksAsmItem.Clb;

                            line = variantName + ": " + calibration.Name;

                            calibration.Adress = aksAsmItem.SN;

                            variants = variants + "Вариант " + variantName + ": " + calibration.FullName + "\r\n";

                            readyCalibrations = readyCalibrations + line + "\r\n";

                            calibration.SaveConsts(variantName);

                            // File name is the date string, item name and calibration name joined
                            // with no separator.
                            string fileName = Path.Combine(Application.StartupPath, string.Concat(StringExtentions.GetDateString(true), aksAsmItem.Name, calibration.Name));

                            aksAsmItem.Clb.Save(fileName);
                        }
                        else
                        {
                            notReadyCalibrations = notReadyCalibrations + line + "\r\n";
                        }
                    }

                    // Progress counts table items, not commands, so a multi-variant item advances
                    // it by one.
                    Progress.SetValue(++pv, AsmTable.Length);
                }

                // Progress is closed before the modal form opens, so the dialog is not hidden
                // behind it; the finally block closes it again on any path.
                if (showProgress)
                {
                    Progress.Close();
                }

                AKSSaveClbForm form = new AKSSaveClbForm(variants);

                // The summary shows only when at least one calibration was read and the user
                // confirms with OK.
                if (readyCalibrations.Length > 0 && form.ShowDialog() == DialogResult.OK)
                {
                    string text = readyCalibrations;

                    if (notReadyCalibrations.Length > 0)
                    {
                        text = text + notReadyCalibrations;
                    }

                    MessageBox.Show(text, "Не добавленные калибровки", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            finally
            {
                if (showProgress)
                {
                    Progress.Close();
                }
            }
        }

        public void ReadIDs(AksAsmItem[] asmTable)
        {
            bool showProgress = Progress.Show("", false);

            try
            {
                string ids = "";

                int pv = 0;

                foreach (AksAsmItem aksAsmItem in asmTable)
                {
                    aksAsmItem.IdClb = ReadClbRecord(aksAsmItem.IdCmd);

#if ORIGINAL_API
                    // The collected ids string is built but not shown or returned.
                    ids = ids + DanCmdIdOperations.GetCmdId(aksAsmItem, false);
#endif

                    Progress.SetValue(++pv, asmTable.Length);
                }

                if (showProgress)
                {
                    Progress.Close();
                }
            }
            finally
            {
                if (showProgress)
                {
                    Progress.Close();
                }
            }
        }

        public override void RegDataReceived(RegData raw)
        {
            //Метод обработки регистрационной записи, пришедшей с клиента

            ushort[] rawData;

            if (((Array)raw.DataA).Length == 0) return;

            raw.CRCOK(-1);

            // A reply whose second word matches the pending lastCmdWord value is taken as already
            // handled; the value is cleared, so only the first matching packet is suppressed.
            if (lastCmdWord != 0 && ((ushort[])raw.DataA)[1] == lastCmdWord)
            {
                lastCmdWord = 0;
                raw.HasNewData = false;
            }

            if (raw.HasNewData)
            {
                ushort[] answer = (ushort[])raw.DataA;

                // The command answer id is read from the second-to-last word, so Data must hold at
                // least two words here.
                int cmdAnswerID = answer[answer.Length - 2];

                LastReceiveOK = (cmdAnswerID != lastAnswerId);

                // When cmdSent is set, a packet whose answer id is the same as the previous one
                // still reaches the buffer rebuild but is marked as having no new data.
                if (!LastReceiveOK && cmdSent)
                {
                    raw.HasNewData = false;
                }

                lastAnswerId = cmdAnswerID;
                regData = (RegData)raw.Clone();

                if (CB != null)
                {
                    CB.SetReceiveState(LastReceiveOK);
                }
            }

            // rawData is always replaced with a fresh 10000-word buffer, even when AsmTable is
            // null, in which case the outgoing data is all zeros.
            rawData = new ushort[10000];

            if (AsmTable != null)
            {
                ushort[] data = (ushort[])raw.DataA;

                for (int i = 0; i < 4; i++)
                {
                    rawData[i] = data[i];
                }

                Dictionary<int, int> itemAddresses = GetItemAdresses(data);

                foreach (int addressOffset in itemAddresses.Keys)
                {
                    var param = new { Addr = addressOffset };

                    int cmdOffset = itemAddresses[param.Addr];

                    AksAsmItem asmItem =
                        AsmTable
                        .Where(
                            (d => d.SN == param.Addr >> 10)
                            ).FirstOrDefault();

                    if (asmItem == null)
                    {
                        continue;
                    }

                    for (int k = 0; k < asmItem.WordCount + TekChannelsSize; k++)
                    {
                        int item = k + cmdOffset;
                        // Data is copied to rawData starting at StartCh - 1; items whose
                        // regions overlap overwrite earlier ones.
                        int datOffset = k + asmItem.StartCh - 1;

                        // Both bounds checks keep a short packet or a large offset from throwing;
                        // words out of range are skipped, not padded.
                        if (item < data.Length && datOffset < rawData.Length)
                        {
                            rawData[datOffset] = data[item];
                        }
                    }
                }
            }

            raw.DataA = rawData;
        }

        public override void StartRegistring()
        {
            // Reading the module table at start happens only once, when no table exists yet and
            // the last reply was accepted.
            if (AsmTable == null && LastReceiveOK)
            {
                //Запуск процесса регистрации
                ReadAsm();
            }

            if (CB != null)
            {
                CB.Buttons_panel.Enabled = false;
            }
        }
        public override void StopRegistring()
        {
            //Останов процесса регистрации 
            if (CB != null)
            {
                CB.Buttons_panel.Enabled = true;
            }
        }
    }
}
