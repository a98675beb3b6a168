using System.Text;
using Brideno;
using Xunit;

namespace Tests
{
    public class Brideno011Tests
    {
        // RS-485 commands (Kiros50HZ, AktorGekat485Kairos, Talrezo) go out through CRC.Add_CRC8 and
        // their answers are accepted only when CRC.Calc_CRC8 over the leading bytes equals the
        // byte after them.
        [Fact]
        public void Crc8FramesACommandSoThatTheAnswerCheckAcceptsItAndRejectsACorruptByte()
        {
            Assert.Equal(0xA1, CRC.Calc_CRC8(Encoding.ASCII.GetBytes("123456789")));

            byte[] frame = CRC.Add_CRC8(new byte[] { 6, 3, 0x10, 0x20 });
            Assert.Equal(5, frame.Length);
            Assert.Equal(frame[4], CRC.Calc_CRC8(frame, 4));
            Assert.Equal(CRC.Calc_CRC8(new byte[] { 3, 0x10, 0x20 }), CRC.Calc_CRC8(frame, 1, 3));

            frame[1] ^= 0x01;
            Assert.NotEqual(frame[4], CRC.Calc_CRC8(frame, 4));
        }

        // Kaskad and FTD plug-ins put CRC.CRC16 over data words into their frames.
        [Fact]
        public void Crc16OverWordsIsTheReflectedCrc16OfTheirLowBytes()
        {
            byte[] check = Encoding.ASCII.GetBytes("123456789");
            Assert.Equal(0xBB3D, CRC.GetCRC16(check, check.Length));
            Assert.Equal(CRC.GetCRC16(check, 4), CRC.CRC16(new ushort[] { 0x131, 0x232, 0x333, 0x434 }));
        }
        // Every program reads its settings through Reg3Config.Instance from Reg3Config.xml and the
        // settings dialog writes them back with NewConfig and Save.
        [Fact]
        public void Reg3ConfigSavedSettingsAreReadBackAfterReload()
        {
            string old = Reg3Config.FileName;
            string file = System.IO.Path.GetTempFileName();
            System.IO.File.Copy(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Reg3Config.xml"), file, true);
            try
            {
                Reg3Config.FileName = file;
                Reg3Config.Reload();
                Assert.Equal(RegistratorType.Gektor, Reg3Config.Instance.RegType);

                Reg3Config cfg = Reg3Config.GetClone();
                cfg.RegType = RegistratorType.File;
                cfg.AutoWriteTimeLasInterval = 7;
                Assert.Equal(RegistratorType.Gektor, Reg3Config.Instance.RegType);
                Reg3Config.NewConfig(cfg);
                Reg3Config.Save();
                Reg3Config.Reload();

                Assert.Equal(RegistratorType.File, Reg3Config.Instance.RegType);
                Assert.Equal(7, Reg3Config.Instance.AutoWriteTimeLasInterval);
            }
            finally
            {
                Reg3Config.FileName = old;
                Reg3Config.Reload();
                System.IO.File.Delete(file);
            }
        }
    }
}
