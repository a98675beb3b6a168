/*
 * Builds depth commands for a Vulcan registrator from parameters loaded from XML. Each incoming
 * registration packet triggers one command, and a fixed rotation of mode/VK pairs changes the
 * values from packet to packet. A menu dialog edits and saves the parameters, reapplies the depth
 * step and sends a command at once. Depth, mode, VK and rotation position live in static fields
 * shared by every instance. Activate must run before RegistratorConnected or EditPrm, because both
 * read VAK32Prm, which stays null until it is loaded.
 */
using Brideno;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class VAK32 : BasePlugin
    {
        /// <summary>
        /// Only code 0 has its own message; any other value comes back as the generic text with the
        /// number appended.
        /// </summary>
        protected string GetSdErrStatus(int v)
        {
            if (v == 0)
                return "Нет платы АЦП. Удаление внешнего оборудования. Обновите прибор на последнюю версию.";
            return string.Format("Неизвестная ошибка {0}", v);
        }

        protected virtual string PrmName { get { return "VAK32"; } }

        protected virtual byte HeadCode { get { return 0xAC; } }

        protected virtual bool HasPrmMenu { get { return true; } }

        protected virtual int VK_COUNT { get { return 8; } }

        /// <summary>
        /// Updated on every packet, even one without new data, so SendCmdBuf can reuse the latest
        /// depth outside the packet flow.
        /// </summary>
        private static int lastDepthCm = 0;
        public class ModeVkPair
        {
            int mode = 0;
            int vk = 0;

            public int Mode
            {
                get { return mode; }
                set { mode = value; }
            }

            public int VK
            {
                get { return vk; }
                set { vk = value; }
            }

            public ModeVkPair(int m, int vk)
            {
                Mode = m;
                VK = vk;
            }
        }

        public override void RegDataReceived(RegData raw)
        {
            // The list is rebuilt on every call: ten pairs, and the second five repeat modes 1–5
            // with VK 5, 6, 7, 3, 4.
            var nums = new List<ModeVkPair>();

            // 1
            nums.Add(new ModeVkPair(1, 0));
            nums.Add(new ModeVkPair(2, 1));
            nums.Add(new ModeVkPair(3, 2));
            nums.Add(new ModeVkPair(4, 3));
            nums.Add(new ModeVkPair(5, 4));

            // 2
            nums.Add(new ModeVkPair(1, 5));
            nums.Add(new ModeVkPair(2, 6));
            nums.Add(new ModeVkPair(3, 7));
            nums.Add(new ModeVkPair(4, 3));
            nums.Add(new ModeVkPair(5, 4));

            // Stored before the early returns, so the depth is kept even when no command is sent.
            lastDepthCm = raw.DepthCM;

            var reg = Registrator.Current as VulcanRegistrator;
            if (reg == null)
                return;
            if (!raw.HasNewData)
                return;

            // The current modeNum/vkNum are sent first and only then advanced, so a pair chosen
            // now goes out with the next packet. Starting from zeros, the first packet sends mode
            // 0 VK 0 and then selects index 1 (mode 2, VK 1). Entry 0 is reached only after index
            // 9 wraps.
            byte[] to_send = VAK32Prm.ToArray(raw.DepthCM, raw.Mark.MMPresent, this.HeadCode, modeNum, vkNum);
            reg.SendDepthCmdBuffer = ToIndexedCmd(to_send);

            pairIndex++;
            if (pairIndex >= nums.Count)
                pairIndex = 0;

            vkNum = nums[pairIndex].VK;

            modeNum = nums[pairIndex].Mode;
        }
        public static VAK32Prm VAK32Prm = null;
        public int SendCmdCount = 0;
        protected void SendCmdBuf()
        {
            var reg = Registrator.Current as VulcanRegistrator;
            if (reg != null)
            {
                byte[] cmd = VAK32Prm.ToArray(lastDepthCm, false, this.HeadCode, modeNum, vkNum);
                byte[] cmd2 = ToIndexedCmd(cmd);
                // The three-byte header (request 0xC6, value 2, index 0) is placed in front of the
                // indexed command, the layout the Vulcan's VulcanComandB takes.
                List<decimal> cmd3 = new List<decimal> { 0xc6, 0x02, 0x00 };
                cmd3.AddRange(cmd2.Select(x => (decimal)x));
                RegCommand perform_cmd = new RegCommand(RegCommandType.VulcanComandB, cmd3.ToArray());
                reg.PerformComand(perform_cmd, null);
            }
        }

        /// <summary>
        /// Each byte is preceded by its position plus 2, and a fixed four-byte tail follows, so
        /// {A,B} becomes 2,A,3,B,0,0x0B,1,0 (length 2n+4).
        /// </summary>
        private byte[] ToIndexedCmd(byte[] a)
        {
            List<byte> bl = new List<byte>();

            for (int i = 0; i < a.Length; i++)
            {
                bl.Add((byte)(i + 2));

                bl.Add(a[i]);
            }

            bl.Add(0x00);
            bl.Add(0x0b);

            bl.Add(0x01);
            bl.Add(0x00);

            return bl.ToArray();
        }


        public string PrmFile
        {
            // With the default name this resolves to "VAK32_Vak32.prm" in the user device settings
            // folder.
            get { return System.IO.Path.Combine(Brideno.RegPaths.UserDeviceSettingsPath, PrmName + "_Vak32.prm"); }
        }

        private string GetMenuCaption() { return "VAK32 настройка " + Planshet.Name; }

        public override PluginMenu[] GetPluginMenus()
        {
            if (HasPrmMenu)
            {
                return new PluginMenu[]
                {
                    new PluginMenu()
                    {
                        Caption = GetMenuCaption(),
                        Category = PluginMenuCategory.Prm
                    }
                };
            }
            return new PluginMenu[0];
        }

        public override void PluginMenuClick(PluginMenu m)
        {
            // The menu is matched by caption text, which includes the Planshet name and so must
            // agree with GetMenuCaption.
            if (m.Caption == GetMenuCaption())
            {
                EditPrm();
                return;
            }
        }

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);

            VAK32Prm = Utils.TryLoadFromXml<VAK32Prm>(PrmFile, true);
        }

        public override void RegistratorConnected()
        {
            var reg = Registrator.Current as VulcanRegistrator;
            if (reg != null)
                reg.DoSendDepthCmd = true;
            // ModeByTime is checked after the step is set so that it overrides it with 0.
            if (reg != null)
                reg.SendDepthStep = VAK32Prm.DepthStep;
            if (reg != null && VAK32Prm.ModeByTime)
                reg.SendDepthStep = 0;

            // The settings dialog opens on every connection when the menu is enabled.
            if (HasPrmMenu)
                EditPrm();
        }


        public VAK32() { }

        private static int vkNum = 0;
        private static int modeNum = 0;
        private static int pairIndex = 0;

        protected virtual void EditPrm()
        {
            Vak32PrmForm f;

            // A clone is edited, so cancelling leaves the active parameters unchanged.
            f = new Vak32PrmForm(VAK32Prm.CloneXml() as VAK32Prm)
            { Text = "VAK32 настройка " + this.Planshet.Name };
            if (f.ShowDialog() != DialogResult.OK)
                return;
            VAK32Prm = f.SelectedPrm as VAK32Prm;
            VAK32Prm.SaveAsXml(this.PrmFile);

            var reg = Registrator.Current as VulcanRegistrator;
            if (reg != null)
            {
                reg.SendDepthStep = VAK32Prm.DepthStep;
                if (VAK32Prm.ModeByTime)
                    reg.SendDepthStep = 0;
            }

            // Sends at once using lastDepthCm and the pair currently queued, with the mark flag
            // false.
            this.SendCmdBuf();
        }
    }
}
