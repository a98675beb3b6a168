/*
 * Holds the ordered items of a horizontal assembly, saved as one XML file or encoded as a compact
 * binary record. Item lengths lie end to end in list order: TotalLengthM sums them, and
 * GetDeadEnds uses a running offset to place each recording point. UpdateItemsMethods fills item
 * methods from planshet curves, and GetDeadEnds reads those methods.
 */
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using static Brideno.Registrators.Horiz.HorizAsmItem;

namespace Brideno.Registrators.Horiz;

public class HorizAsmRes
{
    /// <summary>
    /// Points per metre. MtoPoint truncates, so 1.25 m gives 37 (from 37.5), and PointToM(37) gives
    /// about 1.233 m.
    /// </summary>
    public decimal res = 30;
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int MtoPoint(decimal len) => (int)(len * res);
    [MethodImpl(MethodImplOptions.NoInlining)]
    public decimal PointToM(int point) => point / res;
}

public class HorizAsmMethod
{
    decimal _recPoint;
    string _name;

    public decimal RecPoint { [MethodImpl(MethodImplOptions.NoInlining)]get => _recPoint; [MethodImpl(MethodImplOptions.NoInlining)]set { _recPoint = value; } }
    public string Name { [MethodImpl(MethodImplOptions.NoInlining)]get => _name; [MethodImpl(MethodImplOptions.NoInlining)]set { _name = value; } }
}

public class HorizAsm : XmlSerrializedObject
{
    HorizAsmRes _resolution;
    List<HorizAsmItem> _items;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public byte[] ToByteArray()
    {
        // The layout is one count byte, then eight little-endian ushorts per item (16 bytes):
        // device id, device length in mm, length in mm, BBR length in mm, type, and three zero
        // fields.
        var ms = new MemoryStream();
        var writer = new BinaryWriter(ms);
        unchecked
        {
            // The int count is cut to a byte inside unchecked, so 300 items are written as 44.
            writer.Write((byte)Items.Count);
            foreach (var i in Items)
            {
                int bbrSize;
                if (i.BBR == null)
                    bbrSize = 0;
                else
                    bbrSize = i.BBR.LengthMM;
                // Type is 1 for an adapter, 2 for BBR and 0 otherwise. BBR is tested last, so an
                // item with both flags gets 2.
                ushort type = 0;
                if (i.IsAdapter)
                    type = 1;
                if (i.IsBBR)
                    type = 2;
                writer.Write((ushort)i.DevID);
                // Decimal to ushort truncates the millimetres (1.2345 m gives 1234) and throws
                // OverflowException above 65.535 m, even inside unchecked.
                writer.Write((ushort)(i.DeviceLengthM * 1000));
                //length
                writer.Write((ushort)(i.LengthM * 1000));
                writer.Write((ushort)bbrSize);
                writer.Write(type);
                writer.Write((ushort)0);
                writer.Write((ushort)0);
                writer.Write((ushort)0);
            }
        }
        return ms.ToArray();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static HorizAsm Load()
    {
        // A missing file yields an empty assembly with the default resolution instead of an error.
        if (File.Exists(getPath()) == false)
            return new HorizAsm();
        return XmlSerrializedObject.FromFile<HorizAsm>(getPath());
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Save() => Save(getPath());
    [MethodImpl(MethodImplOptions.NoInlining)]
    static string getPath() => RegPaths.RegistrationDataPath + @"_Horiz\Asm_Horiz.xml";

    [MethodImpl(MethodImplOptions.NoInlining)]
    public HorizAsm()
    {
        Resolution = new HorizAsmRes();
        Items = new List<HorizAsmItem>();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateItemsMethods()
    {
        // Each name match replaces Methods, so when planshet names repeat, the last one wins.
        // Curves with RecordPoint 0 are dropped.
        foreach (var item in Items)
            foreach (var pl in HorizDeviceSettings.GetHorizPlanshets())
                if (pl.Name == item.Name)
                    item.Methods = pl.Curves
                        .Where(c => c.RecordPoint != 0)
                        .Select(c => new HorizAsmMethod()
                        {
                            Name = c.Name,
                            RecPoint = c.RecordPoint
                        }
                        ).ToList();
    }

    public HorizAsmRes Resolution { [MethodImpl(MethodImplOptions.NoInlining)]get => _resolution; [MethodImpl(MethodImplOptions.NoInlining)]set { _resolution = value; } }
    public List<HorizAsmItem> Items { [MethodImpl(MethodImplOptions.NoInlining)]get => _items; [MethodImpl(MethodImplOptions.NoInlining)]set => _items = value; }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Dictionary<string, decimal> GetDeadEnds()
    {
        var ret = new Dictionary<string, decimal>();
        var point = 0m;
        foreach (var i in Items)
        {
            if (i.Methods != null)
                foreach (var m in i.Methods)
                    if (m.RecPoint != 0)
                    {
                        // This is the distance from the recording point to the far end. With items
                        // of 2 m and 3 m and a 0.5 m point on the second item, the result is 5 -
                        // (2 + 0.5) = 2.5.
                        var len = TotalLengthM - (point + (i.BBR != null ? i.BBR.LengthM : 0) + m.RecPoint);
                        var key = i.Name + " | " + m.Name;
                        // Repeated item and method name pairs keep the first value.
                        if (!ret.ContainsKey(key))
                            ret.Add(key, len);
                    }
            point += i.LengthM;
        }
        return ret;
    }

    public override string FileFilter { [MethodImpl(MethodImplOptions.NoInlining)]get => ""; }
    public override string DefaultDir { [MethodImpl(MethodImplOptions.NoInlining)]get => ""; }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override XmlSerrializedObject CreateNew() => new HorizAsm();
    public override string EditorCaption { [MethodImpl(MethodImplOptions.NoInlining)]get => ""; }
    public decimal TotalLengthM { [MethodImpl(MethodImplOptions.NoInlining)]get => Items.Count > 0 ? Items.Sum(i => i.LengthM) : 0; }
}
