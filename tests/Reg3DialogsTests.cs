using System.IO;
using Brideno;
using Brideno.Dialogs.Registration;
using Xunit;

namespace Tests
{
public class Reg3DialogsTests
{
    // ThinOutAcGDTForm: every N-th record of the .gpd is kept and the header's step grows N times,
    // read back through the core's own GDTReader.
    [Fact]
    public void ThinOutKeepsEveryNthRecordAndScalesStep()
    {
        string dir = Path.Combine(Path.GetTempPath(), "reg3b_thin_" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string gdt = Path.Combine(dir, "ak.gdt");
        File.WriteAllLines(gdt, new[] { "Caption=AK", "Measure=", "NullValue=-999", "Remark=", "SourceFile=", "CreateTime=", "ModifyTime=",
            "Format=1", "SampleEnd=0", "SampleStart=0", "SampleStep=1", "LineColor=0", "Roof=100", "Foot=100.4", "Step=0.1" });
        using (var w = new BinaryWriter(File.Create(gdt + ".gpd")))
            for (int i = 0; i < 5; i++)
                w.Write((float)i);

        string res = ThinOutAcGDTForm.ThinOut(gdt, 2);

        var r = new GDTReader(res);
        Assert.Equal(3, r.DataCount);
        Assert.Equal(0.2, r.Params.Step, 6);
        Assert.Equal(100.4, r.Params.Foot, 6);
        Assert.Equal(4f, System.BitConverter.ToSingle(r.GetData(2), 0));
    }
}
}
