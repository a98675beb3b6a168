using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

namespace Brideno.Registrators
{
    /// <summary>
    /// The Yason (Talrezo) depth and tension panel at RS-485 address 4, reached through the
    /// connected Vulcan-6 (TalrezoExtentions). Commands follow the bus's form: address, function
    /// (3 read, 16 write), register, data, CRC8. CurrentTalrezo is null while no panel answers.
    /// </summary>
    public class Talrezo
    {
        const byte Adress = 4;

        public static Talrezo CurrentTalrezo { get; private set; }

        public static bool TalrezoConnected => CurrentTalrezo != null && CurrentTalrezo.Connected;

        public static event EventHandler<TalrezoDataEventArgs> DataReceived;

        public static event EventHandler Closed;

        public TalrezoSettings Settings { get; set; }

        public bool Connected { get; private set; }

        public bool FirmwareUpdateSuported => false;

        public string FirmwareDateStr => null;

        V6Registrator v6;

        /// <summary>
        /// Connects when a Vulcan-6 is connected and the panel answers the settings request.
        /// </summary>
        public static void TryConnect()
        {
            if (TalrezoConnected || !(Registrator.CurrentConnected && Registrator.Current is V6Registrator v6))
                return;
            var s = TalrezoExtentions.ReadSettingsV6();
            if (s == null)
                return;
            var t = new Talrezo { Settings = s, v6 = v6, Connected = true };
            v6.V6MessageReceived += t.V6_V6MessageReceived;
            CurrentTalrezo = t;
        }

        public static Task TryConnectAsync()
        {
            TryConnect();
            return Task.CompletedTask;
        }

        void V6_V6MessageReceived(object sender, V6MessageEventArgs e)
        {
            if (v6.CurrentTalrezoU == null || v6.CurrentTalrezoI == null)
                return;
            var frame = new TalrezoFrame { U = (int)v6.CurrentTalrezoU.Value, I = (int)v6.CurrentTalrezoI.Value };
            DataReceived?.Invoke(this, new TalrezoDataEventArgs { Frame = frame });
        }

        public static void SetChannels(Dictionary<string, double> ch)
        {
            if (TalrezoConnected)
                CurrentTalrezo.v6.SetTalrezoChannels(ch);
        }

        /// <summary>
        /// The answer holds one byte per register, starting with register 1 at index 1.
        /// </summary>
        public static void ReadSettings(byte[] ans, TalrezoSettings s)
        {
            foreach (PropertyInfo p in typeof(TalrezoSettings).GetProperties())
            {
                var a = p.GetCustomAttribute<TalrezoParamAttribute>();
                if (a != null && a.Adress < ans.Length && p.CanWrite)
                    p.SetValue(s, (int)ans[a.Adress]);
            }
        }

        public static byte[] GetWriteValCmd(byte code, int value) => WithCrc(new byte[] { Adress, 16, code, (byte)(value & 0xFF), (byte)(value >> 8), 0 });

        public static byte[] GetWriteValCmd32(byte code, int value) => WithCrc(new byte[] { Adress, 16, code, (byte)value, (byte)(value >> 8), (byte)(value >> 16), (byte)(value >> 24), 0 });

        static byte[] WithCrc(byte[] cmd)
        {
            cmd[cmd.Length - 1] = CRC.Calc_CRC8(cmd, cmd.Length - 1);
            return cmd;
        }

        /// <summary>
        /// False when no panel is connected; otherwise the supply is set to zero.
        /// </summary>
        public static bool TryTurnOFFTalrezoPower(bool waitPowerOff)
        {
            if (!TalrezoConnected)
                return false;
            CurrentTalrezo.SetVoltage(0, 0);
            return true;
        }

        public void WriteSettings() => TalrezoExtentions.WriteSettingsV6(Settings);

        public void ReloadSettings()
        {
            var s = TalrezoExtentions.ReadSettingsV6();
            if (s != null)
                Settings = s;
        }

        /// <summary>
        /// Register 8 takes voltage and current, low byte first.
        /// </summary>
        public void SetVoltage(int u, int i)
        {
            var cmd = WithCrc(new byte[] { Adress, 16, 8, (byte)(u & 0xFF), (byte)(u >> 8), (byte)(i & 0xFF), (byte)(i >> 8), 0 });
            v6.SendRS485CmdWaitAns(cmd, TimeSpan.FromSeconds(3));
        }

        public void SetDepth(int depthCm) => throw new NotSupportedException("Установка глубины Ясона через Вулкан-6 не поддерживается");

        public void LebedkaStart() => throw new NotSupportedException("Запуск лебёдки через Вулкан-6 не поддерживается");

        public Task UpdateFirmware() => throw new NotSupportedException("Обновление прошивки Ясона не поддерживается");

        public void Close()
        {
            v6.V6MessageReceived -= V6_V6MessageReceived;
            Connected = false;
            if (CurrentTalrezo == this)
                CurrentTalrezo = null;
            Closed?.Invoke(this, EventArgs.Empty);
        }
    }
}
