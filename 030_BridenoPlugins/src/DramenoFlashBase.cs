/*
 * Collects calibration data that arrives in registration packets and turns it into saved curve
 * constants, with subclasses supplying the device-specific parsing. RegDataReceived hands
 * calibration packets to FillClb while showing progress. When ordinary packets resume, it closes
 * the progress, sends a notice and calls LoadClb, which passes ClbData and the device's constants
 * file to ReadClbData and then saves the file. From then on, SetNumToDataB runs for each packet
 * until the next calibration packet arrives.
 */
using Brideno.Registration;
using System;
using System.IO;

namespace Brideno.Plugins;

public abstract class DramenoFlashBase : BasePlugin
{
    protected abstract void SetNumToDataB(RegData raw);
    protected byte[] ClbData = new byte[256];
    protected abstract void ReadClbData(BinaryReader br, ConstantsCollection col);
    int lastErr;
    int clbStep;
    protected int Num;
    bool clbReading;
    bool clbLoaded;
    public override void BeforeGetSerialNumbers()
    {
        base.BeforeGetSerialNumbers();
        LoadClb();
    }
    public override void RegistratorDisconnected()
    {
        Progress.Close();
    }
    public abstract string DevName { get; }

    public virtual int ErrChNum => 30;

    public override void RegDataReceived(RegData raw)
    {
        // A packet is acted on only if its error channel matches the previous packet's, so the
        // first packet is compared against zero.
        int err = raw.DataB[ErrChNum];
        bool same = err == lastErr;
        lastErr = err;
        if (same && raw.HasNewData)
        {
            if (IsClb(raw))
            {
                if (!clbReading)
                    Progress.Show("Чтение данных", false);
                FillClb(raw.DataB);
                clbReading = true;
                clbLoaded = false;
                this.clbStep++;
                // The first calibration packet shows 0 of 200.
                Brideno.Progress.SetValue(this.clbStep - 1, 200);
            }
            else
            {
                clbStep = 0;
                if (clbReading)
                {
                    clbLoaded = true;
                    Progress.Close();
                    SentTextMessage(Planshet.Name, SplashMessage, NotifyIconType.Info);
                    LoadClb();
                }
                clbReading = false;
            }
        }
        if (clbLoaded)
            SetNumToDataB(raw);
    }

    protected abstract void FillClb(ushort[] d);

    public virtual string SplashMessage => "Физплата №" + this.Num.ToString();

    protected virtual void LoadClb()
    {
        BinaryReader br = new BinaryReader(new MemoryStream(ClbData));
        ConstantsCollection col = new ConstantsCollection();
        // For example, DevName "X" gives ConstPath + "X_Calibration.const".
        string fnm = RegPaths.ConstPath + DevName+"_Calibration.const";
        if (File.Exists(fnm))
            col= ConstantsCollection.FromFile(fnm);
        ReadClbData(br, col);
        // Saving runs even when the file did not exist, so the first load creates it.
        col.Save(fnm);
    }
    protected abstract bool ISData(RegData rd);
    protected abstract bool IsClb(RegData rd);
    protected void SetCnt(ConstantsCollection col, string curve, string[] cntNames, double[] vals)
    {
        CurveConstants cv = new CurveConstants(curve);

        // vals must be at least as long as cntNames, and the curve is stored under Num as text.
        for(int i=0;i<cntNames.Length ;i++)
        {
            cv.Collection.Add(new Constant(cntNames[i], vals[i]));
        }
        col.SetCurveConstants(Num.ToString(), cv);

    }
}
