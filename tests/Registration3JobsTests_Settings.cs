using Brideno;
using Brideno.Registration;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Registration3's Shift+F2 (device configuration) and Planshet / Edit planshet: the dialog edits
    /// a clone read back from the file, OK saves the clone under the file's own name, and the live
    /// object stays as it was until the program assigns the clone.
    /// </summary>
    public class Registration3JobsTests_Settings
    {
        [Fact]
        public void DeviceConfigCloneSavedOnOkReachesItsFileAndLeavesTheLiveConfig()
        {
            string f = Made.TempFile("R3.pcfg");
            new PriborConfig { V3DriverB = "train", StabTime = 30 }.Save(f);
            PriborConfig live = PriborConfig.FromFile(f);
            PriborConfig edited = live.GetClone();
            edited.StabTime = 45;
            Assert.True(edited.Save());
            Assert.Equal(30, live.StabTime);
            Assert.Equal(45, PriborConfig.FromFile(f).StabTime);
        }

        [Fact]
        public void EditedPlanshetCloneSavesUnderTheOpenedFile()
        {
            string f = Made.TempFile("R3.planshet");
            new Planshet { Name = "R3", PriborName = "R3" }.Save(f);
            Planshet edited = Planshet.FromFile(f).GetClone();
            edited.RtfHeaderTemplate = "abc";
            Assert.True(edited.Save());
            Assert.Equal("abc", Planshet.FromFile(f).RtfHeaderTemplate);
        }
    }
}
