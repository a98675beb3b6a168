/*
 * Abstract base for a device driver. Subclasses supply the native bulk transfers and every device
 * operation. The base builds raw 64-byte packets on pipe 5 for reset, calibration and
 * voltage/current commands, and works out power limits from the supply type. Subclasses share the
 * connection flag, mode, depth structure, channel counts, calibration cache and supply type. The
 * TextMessage event lets a subclass pass text to subscribers.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.IO;
using System.Text;


namespace Brideno;

public abstract class Vulkan3Base
{
    public int VER;
    protected VulkanPowerSuplyType PowerSuplyType;

    public VulkanMode CurrentMode;

    public bool Connected;
    public List<string> WarningMessages { get; set; } = new List<string>();
    public DepthStruct CurrentDepth;
    public int NumChB;



    public abstract void Init_ui();
    public abstract void GetUI_ADC(ref Int16 u, ref Int16 i);

    // Регистация событий
    public event EventHandler<TextMessageEventArgs> TextMessage;

    /// <summary>
    /// Raises TextMessage only when there is a subscriber. Note that msg and title swap places when
    /// the event args are built.
    /// </summary>
    protected void SendTextMessage(string msg, string title, NotifyIconType icon)
    {
        TextMessage?.Invoke(this, new TextMessageEventArgs(title, msg, icon));
    }

    protected abstract void Bulk_out(int pipe, byte[] buf);
    protected abstract byte[] Bulk_in(int pipe, int len);

    public abstract Task OpenV3(string a_bit, string b_bit, short prm, float[] porog, float[] gain, int rele);

    public abstract Task LoadDriver(string a_bit, string b_bit, short prm);

    public abstract int GetNumCh();
    public abstract void CloseV3();
    public abstract void GetDataA(ushort[] data);
    public abstract void GetDataB(ushort[] data, ref bool newData);
    protected bool ui_initialised { get; set; }
    public abstract void SetDepthStruct(DepthStruct d);
    public abstract DepthStruct GetDepthStruct();
    public abstract void SetImmSpeed(int speed);


    /// <summary>
    /// Subclasses may override this to report false; the base reports true.
    /// </summary>
    public virtual bool UI_Enabled => true;

    /// <summary>
    /// Holds the instance lock for the whole sequence, about 2.7 s of sleeps, so other locked calls
    /// on this object wait. The lock is re-entrant, so subclass methods that also lock this object
    /// do not deadlock.
    /// </summary>
    public void ResetVoltage(decimal u, decimal i)
    {
        lock (this)
        {
            var v3out = new Byte[64];
            v3out[0] = 0x14;
            v3out[2] = 0x77;
            // The same packet is sent twice: first with byte 1 at zero, then after the 2.5 s pause
            // with byte 1 set to 1. Init_ui and SetUI then restore the supply, with the decimals
            // narrowed to float.
            this.Bulk_out(5, v3out);
            Thread.Sleep(2500);
            v3out[1] = 0x01;
            this.Bulk_out(5, v3out);
            Thread.Sleep(100);
            this.Init_ui();
            Thread.Sleep(100);
            SetUI((float)u, (float)i);
        }
    }

    public abstract void SetNewDepth(int new_depth, bool now, bool saveMMState);

    public virtual string GetFullDrvPath(string bit)
    {
        return Path.Combine(RegPaths.DrvPath, bit);
    }

    public abstract void SetDepthMode(int depth_mode);
    public abstract void SetDepthReverse(int reverse);

    public abstract void SetVgMode(VulkanMode vgMode);

    public abstract VulkanMode GetVgmode();

    public abstract void SetPorog(int n, float val);

    public abstract void SetGain(int n, float gain);


    public abstract void SetParam(ushort param);


    public abstract bool Send_CommandB(byte req, short val, short ind, byte[] buf);

    public abstract void SetUI(float u, float i);



    public abstract void GetUI(ref Int16 u, ref Int16 i);

    public abstract int GetRele(ref int rele);

    public abstract void SetRele(int rele);

    public abstract void SetRele2(int rele);

    public abstract int SetReleCheck(int rele);


    public abstract int GetVgCounter();

    public abstract int GetAccVgCounter();

    public abstract void SetReleUI(int rele, Int16 u0, Int16 i0);

    public bool LoadVEND_AX { get; set; }

    public string VEND_AX_File { get; set; }

    protected int PowerSuplyTypeCode { get; set; }

    public virtual string GetPowerBoardVersion()
    {
        // Formats the code as two uppercase hex digits followed by the limits; for example, code
        // 10 with 300 and 1000 gives 0x0A [300 В, 1000 мА].
        return $"0x{this.PowerSuplyTypeCode:X2} [{MaxVoltage} В, {MaxI} мА]";
    }

    public void SetNewDepth(int new_depth, bool now)
    {
        SetNewDepth(new_depth, now, false);
    }

    /// <summary>
    /// Each supply type has a fixed limit. V8 chooses between two values by Cal_Val[1], which
    /// starts as zeros, so an unfilled cache gives 300. Unknown types get the V3 value.
    /// </summary>
    public virtual int MaxVoltage
    {
        get
        {
            switch (PowerSuplyType)
            {
                case VulkanPowerSuplyType.V3:
                    return 150;
                case VulkanPowerSuplyType.V6:
                    return 300;
                case VulkanPowerSuplyType.V7:
                    return 200;
                case VulkanPowerSuplyType.V8:
                    if (Cal_Val[1] > 2048)
                    {
                        return 200;
                    }
                    else
                    {
                        return 300;
                    }

                default:
                    return 150;
            }
        }
    }

    /// <summary>
    /// Mirrors MaxVoltage. The same Cal_Val[1] test picks 700 or 1000 mA for V8, and unknown types
    /// get 500.
    /// </summary>
    public virtual int MaxI
    {
        get
        {
            switch (PowerSuplyType)
            {
                case VulkanPowerSuplyType.V3:
                    return 500;
                case VulkanPowerSuplyType.V6:
                    return 1000;
                case VulkanPowerSuplyType.V7:
                    return 700;
                case VulkanPowerSuplyType.V8:
                    if (Cal_Val[1] > 2048)
                    {
                        return 700;
                    }
                    else
                    {
                        return 1000;
                    }

                default:
                    return 500;
            }
        }
    }

    /// <summary>
    /// Returns true only when the first 8 bytes, read as ASCII, equal [LOCKED]. A shorter file
    /// yields fewer bytes and so gives false, and a missing file makes OpenRead throw.
    /// </summary>
    protected bool IsDriverLocked(string fileName)
    {
        using (var fs = File.OpenRead(fileName))
        {
            var br = new BinaryReader(fs);
            if (Encoding.ASCII.GetString(br.ReadBytes(8)) == "[LOCKED]")
            {
                return true;
            }
        }

        return false;
    }


    public abstract short[] GetCalVal();

    /// <summary>
    /// Cached calibration values with four entries; the V8 limits read index 1.
    /// </summary>
    protected Int16[] Cal_Val = new Int16[4];
    public int V3_SN = -999;

    /// <summary>
    /// Calls GetCalVal fresh on each call and indexes the result by the mode's numeric value, so
    /// that value must fall inside the returned array.
    /// </summary>
    public short GetPowerClb(V3SetPowerClbMode mode)
    {
        return GetCalVal()[(byte)mode];
    }

    /// <summary>
    /// The mode's numeric value is added to the first two header bytes, so mode 1 gives 0x15 and
    /// 0x21. The packet goes to pipe 5 and no reply is read.
    /// </summary>
    public void SetPowerClb(V3SetPowerClbMode mode)
    {
        var v3out = new byte[64];
        v3out[0] = (byte)((byte)mode + 0x14);
        v3out[1] = (byte)((byte)mode + 0x20);
        v3out[2] = 0xB0;
        this.Bulk_out(5, v3out);
    }

    /// <summary>
    /// BinaryWriter writes little-endian, so after command byte 0x01, u fills bytes 1–2 and i fills
    /// bytes 3–4; u = 300 puts 0x2C, 0x01. Casting to Int16 keeps the bit pattern.
    /// </summary>
    public void SetUI_ACP(UInt16 u, UInt16 i)
    {
        var v3out = new byte[64];
        v3out[0] = 0x01;
        var ms = new MemoryStream(v3out);
        var bw = new BinaryWriter(ms);
        ms.Position = 1;
        bw.Write((Int16)u);
        bw.Write((Int16)i);
        this.Bulk_out(5, v3out);
    }


    /// <summary>
    /// A fixed default of 16, unlike NumChB, which Vulkan3 reads from the module.
    /// </summary>
    public int NumChA = 16;



    protected Vulkan3Base()
    {

    }





}
