/*
 * Talks to a device over a serial port with a request/reply byte protocol, as a Registrator
 * subclass. Connect opens the port and wraps its stream in a BinaryReader and BinaryWriter that
 * share it. GetParam and SetParam send framed register reads and writes and block on the reply,
 * and mReceiveState gates both so that requests go out only while it is 1. PerformComand turns
 * commands into register writes and sets mCommand; each Exchange call then reads registers
 * according to mCommand, fills a RegData and passes it to DataReading. Close requests depth 0,
 * stops the exchange and releases the port and streams.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.IO.Ports;
using System.Threading;
using Brideno.Registrators;
using System.Windows.Forms;
using Brideno.Registrators.Forms;
using System.Windows;

namespace Brideno
{
    public partial class SpectrRegistrator : Registrator
    {
        #region fields

        /// <summary>
        /// Created in Connect; Close disposes it and sets it back to null.
        /// </summary>
        SerialPort mPort;
        public SerialPort Port
        {
            get { return mPort; }
        }
        /// <summary>
        /// Copied from the SpectrInitParams passed to Connect.
        /// </summary>
        public SpecBGType BGType;

        /// <summary>
        /// Read by GetParam, SetParam, SetControlMode and Exchange; the state values are described
        /// in GetParam.
        /// </summary>
        int mReceiveState;

        /// <summary>
        /// Both streams wrap the same port BaseStream, so reads and writes share one link; they are
        /// created in Connect and closed in Close.
        /// </summary>
        private BinaryReader mReader;
        private BinaryWriter mWriter;
        public static int CmBetweenMM = 1000;

        /// <summary>
        /// mDepth is the last depth passed to SetDepth, and mDepthed is the depth taken as applied.
        /// </summary>
        private int mDepth,
            mDepthed;
        /// <summary>
        /// Set by SetDepth when it writes a depth that differs from mDepthed; PerformComand then
        /// waits for the depth register to match mDepth.
        /// </summary>
        private bool mDepthing;

        private int mOffset;

        /// <summary>
        /// Read from the r_galvob_0x13 register on the COff command; ReadImp subtracts it from the
        /// amplitude register.
        /// </summary>
        private int mGalvoto;

        private SpectrTestForm mTestForm;

        private bool mMMCorrectionEnabled;
        /// <summary>
        /// Always reports true.
        /// </summary>
        public override bool MMCorrectionEnabled
        {
            get
            {
                return true;
            }
        }

        private int mMMCorrection,
            mMMCorrectionAfterDepth;

        /// <summary>
        /// mDonotReadDepth is set by Inject when the channel arrays already exist and PC is 0. For
        /// that one pass it skips reading Left/Right and the matrix update, and it is cleared at
        /// the end of the Inject case.
        /// </summary>
        private bool mDonotReadDepth, mSkipMMOnce;

        /// <summary>
        /// List of RegCommand values.
        /// </summary>
        private List<RegCommand> mPendingCommands;
        #endregion

        #region public methods

        public override void PriborTest(object param)
        {
        }

        /// <summary>
        /// param must be a SpectrInitParams; any other value makes initParams null, and reading
        /// BGType then throws.
        /// </summary>
        public override void Connect(PriborConfig config, Object param)
        {
            SpectrInitParams initParams = param as SpectrInitParams;

            BGType = initParams.BGType;
            mPort = new SerialPort(initParams.PortName);
            mPort.Close();

            mPort.Open();

            // Bounds each blocking read on the port to 500 ms.
            mPort.ReadTimeout = 500;

            mReader = new BinaryReader(mPort.BaseStream);
            mWriter = new BinaryWriter(mPort.BaseStream);

            mPort.ReadExisting(); // Сброс буфера ввода

            // With mCommand at None, the next Exchange call turns it into ReadImp, so polling
            // starts with a register read.
            mCommand = RegCommandType.None;

            // Pauses 500 ms before returning to the caller.
            Thread.Sleep(500);
        }

        /// <summary>
        /// Formats each byte as a 16-digit uppercase hex string, joins the two strings and parses
        /// the result with Convert.ToByte, logging the inputs and the outcome. An OverflowException
        /// from the parse is caught and logged as OVERFLOW.
        /// </summary>
        private Byte ConvertToByte(byte a, byte b)
        {
            byte outByte;
            try
            {
                outByte = Convert.ToByte(a.ToString("X16") + b.ToString("X16"));
                SimpleLogger.Log(Category.Spectr, String.Format("ConvertToByte: {0}, {1} => {2}", a.ToString("X16"), b.ToString("X16"), outByte), SimpleLogSource.Spectr, SeverityType.Information);
            }
            catch (OverflowException)
            {
                SimpleLogger.Log(Category.Spectr, String.Format("ConvertToByte: {0}, {1} => OVERFLOW", a.ToString("X16"), b.ToString("X16")), SimpleLogSource.Spectr, SeverityType.Information);
            }
            return 0;
        }
        
        /// <summary>
        /// Загрузка драйвера
        /// </summary>
        /// <param name="fileName">Путь к файлу драйвера</param>
        public void LoadDriver(String fileName)
        {
        }

        /// <summary>
        /// Returns false at once if the port is closed. Otherwise it sends the three-byte request,
        /// waits 100 ms, reads whatever is buffered and reports success when the
        /// r_status_0x00_Byte0 bits of the first reply byte are clear.
        /// </summary>
        public bool CheckConnect()
        {

            byte[] b = { 0x85, 0x04, 0x97 };//r_read_85h
            if (!mPort.IsOpen) return false;

            try
            {
                mWriter.Write(b);
                Thread.Sleep(100);
                byte[] s = new byte[mPort.BytesToRead];
                // An empty reply gives a zero-length array, so s[0] throws; the catch below turns
                // that, and any other exception, into false.
                mReader.Read(s, 0, mPort.BytesToRead);
                return (s[0] & r_status_0x00_Byte0) == 0;
            }
            catch
            {
                return false;
            }

        }

        public override void Close(Object param)
        {

            // SetDepth must run before StopComPortExchange, because SetParam only writes while
            // mReceiveState is 1.
            if (mPort != null && mPort.IsOpen)
            {
                SetDepth(0, false);
                StopComPortExchange();
                mPort.Close();
                mPort.Dispose();

                mPort = null;
            }

            // The streams are closed even when the port was already closed or null.
            if (mReader != null) mReader.Close();
            if (mWriter != null) mWriter.Close();
        }

        /// <summary>
        /// обмен с прибором в автоматическом режиме
        /// </summary>
        /// <param name="param"></param>
        public override void Exchange(Object param)
        {
            // needRead is cleared only on the HV path, where no frame is read and the call just
            // sleeps 100 ms.
            bool needRead = true;
            RegData data;
            long oldPc, hisCurElectron, oldAllElectron, oldMM, oldLength;
            int oldLeft, oldRight, oldDist;

            // Snapshot of every field the switch below may overwrite. The end of the method
            // restores it unless the pass was an Inject in Military or without-tube mode.
            oldPc = PC;
            oldMM = (long)hisMM;
            hisCurElectron = hisCurrElectron;
            oldAllElectron = hisallElectron;
            oldDist = dist;

            oldLeft = Left;
            oldRight = Right;
            oldLength = Length;

            // HV waits on checkUPS and returns to None once it reports true; either way nothing is
            // read from the port on this pass.
            if (mCommand == RegCommandType.HV)
            {
                if (checkUPS())
                { mCommand = RegCommandType.None; }
                needRead = false;
            }
            else if (mMGrs && IndexReg == 0 && ppTube.PC == null)
            {
                return;
            }
            else if (mCommand == RegCommandType.Program || mCommand == RegCommandType.Start || mCommand == RegCommandType.Inject)
            {
                // If the IME bit of the state register is clear, the command is finished as
                // successful and switched to ReadImp. Fresh mImpLength-sized channel arrays are
                // allocated, and the call returns without producing data.
                int state = GetParam(r_state_0x07_Byte8, 9);

                if ((state & r_state_0x07_Byte8_IME) == 0)
                {
                    mCommand = RegCommandType.ReadImp;
                    CommandFinish(true);
                    mPC = new int[mImpLength];
                    mP = new int[mImpLength];
                    return;
                }
                newMatrixHisImp();
            }
            else if (mCommand == RegCommandType.None)
            {
                mCommand = RegCommandType.ReadImp;
            }

            // Taken before the switch: CommandFinish and the calls above may change mCommand, and
            // the None case compares the two.
            RegCommandType command = mCommand;
            data = new RegData();
            data.Id = this.IdReg;

            // Dosimeter fills data.DRg; DRdoz adds it to the dose already accumulated for this
            // port type.
            Dosimeter(ref data.DRg);
            data.DRdoz = oldDozaBuf[mPortType] + data.DRg;

            if (needRead)
            {
                ReadFrame();
            }
            else
            {
                Thread.Sleep(100);
            }

            // Without a tube, without a current definition, or for an XIS device, mPC is set to
            // null, so ReadImp reads no per-channel registers. Otherwise a stopped exchange (state
            // 0) ends the call with no data.
            if (mGoWithoutTube || CurrentDef == null || CurrentDef.DevType == DeviceRegKind.XIS)
            {
                mPC = null;
            }
            else
            {
                if (mReceiveState == 0)
                {
                    if (command == RegCommandType.Inject || command == RegCommandType.Start) SimpleLogger.Log(Category.PRnD, "Spectr/mReceiveState: 0 (skip data)", SimpleLogSource.PRnD, SeverityType.PRnD);
                    return;
                }
            }

            switch (command)
            {
                case RegCommandType.None:

                    // Clears the arrays only when mCommand has moved away from None since it was
                    // copied into command.
                    if (mCommand != RegCommandType.None)
                    {
                        mX = new float[0];
                        mY = new float[0];
                        mSigma = new float[0];
                    }
                    break;

                case RegCommandType.ReadImp:

                    // hisMM and hisCurrElectron come from the same register, with hisMM scaled by
                    // 1/10. For example, a reading of 250 gives hisMM 25.0 and hisCurrElectron
                    // 250.
                    PC = GetParam(r_count_0x08_Byte8, 9);
                    hisMM = GetParam(r_ih_0x09_Byte8, 331) / 10.0d;
                    hisCurrElectron = GetParam(r_ih_0x09_Byte8, 331);
                    hisallElectron = GetParam(r_it_0x0A_Byte8, 344);
                    dist = GetParam(r_r_int_0x0E_Byte4, 241);

                    if (mPC != null && mPC.Length > 0)
                    {
                        // The subtraction is cast to Byte, which wraps in C#'s default unchecked
                        // context: 5 - 10 = -5 becomes 251.
                        P = (Byte)(GetParam(r_amp_0x0B_Byte8, 334) - mGalvoto);
                        Left = Math.Min(GetParam(r_d1_0x0C, 250), Count);
                        Right = Math.Min(GetParam(r_d2_0x0D, 250), Count);

                        // This local shadows the Length property, which this case leaves
                        // unchanged.
                        int Length = Count;

                        mPC = new int[Length];
                        mP = new int[Length];
                    }
                    else
                    {
                        Left = GetParam(r_d1_0x0C, 250);
                        Right = GetParam(r_d2_0x0D, 250);
                    }

                    if (mPC != null)
                    {
                        // Channel i uses register addresses r_pc_0x10 + i and r_p_0x11 + i; the
                        // Byte cast wraps any address past 255.
                        for (int i = 0; i < mPC.Length; i++)
                        {
                            int index = i;

                            if (index < mPC.Length)
                            {
                                mPC[index] = GetParam((Byte)(r_pc_0x10 + i), (6));
                            }
                            if (index < mP.Length)
                            {
                                mP[index] = GetParam((Byte)(r_p_0x11 + i), (4));
                            }
                        }
                    }
                    // The command is finished only when checkUPS reports true.
                    CommandFinish(checkUPS());
                    break;

                case RegCommandType.Recipe:
                    PC = 0;
                    mPC = new int[0];
                    // Recipe clears PC and the channel array. It finishes when there are no
                    // channels, when an exposure is recorded, or when nothing has started.
                    CommandFinish(Count == 0 || Exp != 0 || !mStarted);
                    break;

                case RegCommandType.Program:
                    break;

                case RegCommandType.Start:
                    SimpleLogger.Log(Category.PRnD, "Снимок с Мавира", SimpleLogSource.PRnD, SeverityType.PRnD);

                    // If no channel array exists yet, one of Count entries is created before every
                    // channel register is read.
                    if (mPC == null || mPC.Length == 0)
                    {
                        mPC = new int[Count];
                        mP = new int[Count];
                    }

                    //read count
                    if (mPC != null)
                    {
                        for (int i = 0; i < mPC.Length; i++)
                        {
                            int index = i;

                            if (index >= 0 && index < mPC.Length)
                                mPC[index] = GetParam((Byte)(r_pc_0x10 + i), (6));
                            if (index >= 0 && index < mP.Length)
                                mP[index] = GetParam((Byte)(r_p_0x11 + i), (4));
                        }
                    }
                    if (!SpectrConfig.SpectrConfig.Sim)
                    {
                        if (Count > 0)
                        {
                            // The loop breaks on its first pass, so PC takes the last channel,
                            // mPC[Count - 1]. A zero there stops the exchange and returns with no
                            // data.
                            for (int i = Count - 1; i >= 0; i--)
                            {
                                this.PC = mPC[i];
                                break;
                            }

                            if (PC == 0)
                            {
                                StopComPortExchange();
                                return;
                            }
                        }
                    }
                    else
                    {
                        // In simulation, PC is _Random scaled to 0..999 and the arrays get PC
                        // entries. Each entry is max(0, r - 0.5) * 512: r = 0.75 gives 128, and
                        // any r up to 0.5 gives 0.
                        this.PC = (int)(_Random * 1000.0d);
                        mPC = new int[PC];
                        mP = new int[PC];

                        for (int i = 0; i < mPC.Length; i++)
                        {
                            mPC[i] = (int)(Math.Max(0, _Random - 0.5D) * 512);
                        }
                    }

                    // When StartImp is false, hisMM is taken from mMM scaled by 1/10.
                    if (!StartImp) hisMM = this.mMM / 10.0d;
                    MigasZainit(IndexReg, Count);

                    // In this case the bounds are set to the full range 0..Count, and the case
                    // breaks without calling CommandFinish.
                    if ((Military || (mGoWithoutTube && Count == 0)) && ppTube.PC == null)
                    {
                        PCnow = 0;
                        PCvc = 0;
                        Left = 0;
                        Right = Count;
                        break;
                    }
                    else
                    {
                        Left = GetParam(r_d1_0x0C, 250);
                        Right = GetParam(r_d2_0x0D, 250);
                    }

                    CommandFinish(StartImp);

                    break;

                case RegCommandType.Inject:
                    // Without a tube, the receive state comes from the per-recipe table, and mPC
                    // is dropped so the block below refills it.
                    if (mGoWithoutTube)
                    {
                        mReceiveState = mWithoutTubeRecMode[mRecipe];
                        mPC = null;
                    }

                    if (mPC == null || mPC.Length == 0)
                    {
                        mPC = new int[Count];
                        mP = new int[Count];
                        // Entries are copied from ppTube.PC where it has them; the rest, and every
                        // mP entry, are set to 0.
                        for (int i = 0; i < mPC.Length; i++)
                        {
                            if (
                                 ppTube != null &&
                                ppTube.PC != null &&
                                i < ppTube.PC.Length)
                                mPC[i] = ppTube.PC[i];
                            else mPC[i] = 0;

                            mP[i] = 0;
                        }
                    }
                    else if (PC == 0)
                    {
                        mDonotReadDepth = true;
                    }

                    // Checked again here because the without-tube branch above may have set
                    // mReceiveState to 0.
                    if (mReceiveState == 0)
                    {
                        if (command == RegCommandType.Inject || command == RegCommandType.Start) SimpleLogger.Log(Category.PRnD, "Spectr/mReceiveState: 0 (skip data, mReceiveState should be 0)", SimpleLogSource.PRnD, SeverityType.PRnD);
                        return;
                    }

                    mExp = 0;

                    // A pending inject with zero seconds per inject, while started, is consumed
                    // here, and AutoInject runs unless NoReinject is set.
                    if (mInject && mSecPerInject == 0 && mStarted)
                    {
                        mInject = false;

                        if (!NoReinject && AutoInject != null) AutoInject(DeviceIndex);
                    }
                    //просто снимок с матрицы
                    else if (mGoWithoutTube && Count == 0)
                    {
                        // The voltage comes from the first ExperList item whose ID is "v".
                        foreach (Item item in CurrentTest.ExperList)
                            if (item.ID == "v")
                            {
                                Voltage = (int)item.Value;
                                Server.Control.VoltageEntered = true;
                                break;
                            }


                        if (AutoInject != null) AutoInject(DeviceIndex);
                    }
                    else if (mGoWithoutTube)
                    {
                        if (mParamCopy.ContainsKey("v"))
                        {
                            // The double-then-int cast needs the stored object to be a boxed
                            // double; any other type throws InvalidCastException.
                            Voltage = (int)(double)mParamCopy["v"];
                            Server.Control.VoltageEntered = true;
                        }

                        newMatrixHisImp();

                        // AutoInject is skipped when the test directory is "Пробный".
                        if (CurrentTest.Data.TestDirectory != "Пробный" && AutoInject != null) AutoInject(DeviceIndex);
                    }
                    else
                    {
                        if (!SpectrConfig.SpectrConfig.Sim)
                        {
                            // Scans from the last channel down and skips indexes beyond the array.
                            // PC becomes the first positive value plus 1: with Count 4 and mPC
                            // {0,7,3,0}, index 2 gives PC 4. If no entry is positive, PC keeps its
                            // value.
                            for (int i = Count - 1; i >= 0; i--)
                            {
                                int index = i;

                                if (index >= mPC.Length)
                                    continue;
                                if (mPC[index] > 0)
                                {
                                    this.PC = (mPC[index] + 1);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            this.PC = (int)(_Random * 1000.0d);
                            mPC = new int[PC];
                            mP = new int[PC];
                            for (int i = 0; i < mPC.Length; i++)
                            {
                                mPC[i] = (int)(Math.Max(0, _Random - 0.5D) * 512);
                            }
                        }
                        MigasZainit(IndexReg, Count);
                        if (!mDonotReadDepth)
                        {
                            // The current bounds are saved before the registers are read again.
                            oldLeft = Left;
                            oldRight = Right;
                            oldLength = Length;

                            Left = GetParam(r_d1_0x0C, 250);
                            Right = GetParam(r_d2_0x0D, 250);

                            if (mGoWithoutTube)
                            {
                                if (Count <= 1)
                                {
                                    matrixHisImp[1][BoundsCalculator.Position(Left, mMatrixSignalX.Length)] = 0.0f;
                                    matrixHisImp[1][BoundsCalculator.Position(Right, mMatrixSignalX.Length)] = 0.0f;
                                    updateMatrixFon(this, Left, Right);

                                }
                                else
                                {
                                    if (PC > 0)
                                    {
                                        updateMatrixFon(this, Left, Right);
                                        copyMatrixParams(this);
                                        matrixHisImp[1][BoundsCalculator.Position(Left, mMatrixSignalX.Length)] = 0.0f;
                                        matrixHisImp[1][BoundsCalculator.Position(Right, mMatrixSignalX.Length)] = 0.0f;
                                        updateMatrixG(this, Left, Right);
                                    }
                                    else
                                    {
                                        Left = oldLeft;
                                        Right = oldRight;
                                        Length = (int)oldLength;
                                    }
                                }
                            }
                        }
                    }

                    // After the pending-inject branch above, mInject is false here, so that pass
                    // finishes with false.
                    CommandFinish(mInject);

                    if (!mDonotReadDepth)
                    {
                        if (mGoWithoutTube && Count == 0)
                        {
                            // Any exception while reading the "PPD" item is swallowed, and
                            // ppTube.DR keeps its value.
                            try
                            {
                                foreach (Item item in CurrentTest.ExperList)
                                    if (item.ID == "PPD")
                                    {
                                        ppTube.DR = (float)item.Value;
                                        break;
                                    }
                            }
                            catch { }

                        }

                        // dist is passed scaled by 1/1000; for example, 1500 becomes 1.5f.
                        if ((!mGoWithoutTube || Count > 0) && PC > 0)
                            updateMatrix(this, ppTube.PC, ppTube.DR, dist / 1000.0f);
                    }
                    // Cleared on every Inject pass, so a skip covers only the pass that set it.
                    mDonotReadDepth = false;

                    break;

                default:
                    break;
            }

            if (PC <= 0 || Count <= 0)
            {
                data.mPrognoz = 0;
            }

            data.Command = command;

            // State is copied only for commands other than None.
            if (data.Command != RegCommandType.None)
                data.State = mCommand;
            // The counters are copied into data before writeDragon and newMatrixHisImp run.
            if (command == RegCommandType.Inject && needRead && !ShowUPS)
            {
                data.PCvc = PCvc;
                data.PCnow = PCnow;
                data.Exp = Exp;
                writeDragon();
                newMatrixHisImp();
            }

            data.Left = Left;
            data.Right = Right;
            data.Voltage = Voltage;
            data.Anod = PC;
            data.FocusLength = (int)hisMM;
            data.CurrElectron = hisCurrElectron;
            data.AllElectron = hisallElectron;
            data.Dist = dist;

            if (command == RegCommandType.Program && !needRead)
            {
                RxCount++;
            }

            // DataReading runs before the G, Wt and channel-array fields below are assigned.
            DataReading(data);

            if (command == RegCommandType.Inject && needRead)
            {
                // Each read Inject adds the exposure in seconds to mWt, for example Exp 2500 adds
                // 2.5, and G is mWt divided by CalibrationConstant.
                mWt += Exp / 1000.0f;
                mG = mWt / CalibrationConstant;

                data.G = mG;
                data.Wt = mWt;
                data.Exp = Exp / 1000.0f;

                data.McPGdR = MainController.CalculDrApp(ppTube.prognozDR, mG);
                data.mPrognoz = MainController.CalculDrRg(data.mPrognoz, mG);
                data.PC = new int[Count];
                // Needs mPC and mP to hold at least Count entries.
                Array.Copy(mPC, data.PC, Count);
                data.IonP = new int[Count];
                Array.Copy(mP, data.IonP, Count);
                data.FoneLeft = new int[mImpLength];
                data.FoneRight = new int[mImpLength];
                // For each of the first 200 indexes whose recipe mask bit is set, the background
                // values are mPC[Left - 1] and mPC[Right]. This needs Left >= 1, Right below
                // mPC.Length and mImpLength >= 200.
                for (int i = 0; i < 200; i++)
                {
                    if (mImpMask[mRecipe][i])
                    {
                        data.FoneLeft[i] = mPC[Left - 1];
                        data.FoneRight[i] = mPC[Right];
                    }
                }
            }
            else
            {
                data.Anod = PC;
                data.mPrognoz = ppTube.DR;
                data.Exp = Exp / 1000.0f;
                data.G = mG;
                data.mDR = 0;
                data.McPGdR = MainController.CalculDrApp(ppTube.prognozDR, mG);
                // Passes other than a read Inject send zeroed arrays of mImpLength entries.
                data.PC = new int[mImpLength];
                data.IonP = new int[mImpLength];
                data.FoneLeft = new int[mImpLength];
                data.FoneRight = new int[mImpLength];
            }
            data.ErrorWT = oldErrorWT[mPortType];

            // Only an Inject in Military or without-tube mode keeps the values it read. Every
            // other pass puts back the snapshot taken at the start.
            if ((!Military && !mGoWithoutTube) || data.Command != RegCommandType.Inject)
            {
                PC = (int)(oldPc);
                hisMM = oldMM;
                hisCurrElectron = (int)(hisCurElectron);
                hisallElectron = (int)(oldAllElectron);
                this.dist = oldDist;
                this.Left = oldLeft;
                this.Right = oldRight;
                this.Length = (int)oldLength;

            }
        }
        #endregion

        #region private methods

        /// <summary>
        /// True when the value equals the last depth requested through SetDepth.
        /// </summary>
        private Boolean IsDepthReached(Int32 a)
        {
            return (mDepth == a);
        }
        /// <summary>
        /// Puts the exchange back in the state where GetParam and SetParam may send.
        /// </summary>
        public void StartComPortExchange()
        {
            mReceiveState = 1;
        }

        public void StopComPortExchange()
        {
            mReceiveState = 0;
        }

        /// <summary>
        /// Leaves the state at 4, so GetParam returns -1 and SetParam returns at once until
        /// StartComPortExchange sets it back to 1.
        /// </summary>
        private Byte ReadFrontByte()
        {
            mReceiveState = 2;
            Byte front = mReader.ReadByte();
            mReceiveState = 4;
            return front;
        }

        /// <summary>
        /// Returns without using its arguments.
        /// </summary>
        private void IgnoreValues(params int[] b)
        {
            return;
        }

        /// <summary>
        /// Sends a five-byte request: the read opcode, the address, the word count count/2, a
        /// byte-truncated sum of these, and a zero terminator. It then blocks for count + 4 reply
        /// bytes and passes the bytes at indexes count - 2 and count - 1 to ConvertToByte. In any
        /// state other than 1 it sends nothing and returns -1.
        /// </summary>
        public int GetParam(Byte adr, int count)
        {
            if (mReceiveState == 1)
            {
                Byte[] readValues;
                const Byte r_read = r_read_0x84;

                const Byte cr_data_it = 0x00;
                // For count 2, the word count is 1 and the checksum is r_read + adr + 1, truncated
                // to a byte.
                Byte[] command_to_write = new byte[] { r_read, adr, (Byte)(count / 2), 
                        (Byte)(r_read + adr + (count / 2) + cr_data_it), cr_data_it };

                mWriter.Write(command_to_write);
                mWriter.Flush();

                // mReceiveState tracks the exchange: 0 stopped, 1 idle and ready (also after a
                // completed read), 2 awaiting reply, 4 after a write or front byte. Only state 1
                // allows a new request.
                mReceiveState = 2;

                readValues = mReader.ReadBytes(count + 4);

                mReceiveState = 1;

                return ConvertToByte(readValues[count - 2], readValues[count - 1]);
            }
            return -1;
        }

        /// <summary>
        /// Builds a frame of 3 + count + 2 bytes: opcode, address and word count, then the payload,
        /// the checksum and a zero terminator. It sends the frame, waits 200 ms, reads an echo of
        /// the same length and compares the echoed payload with what was sent.
        /// </summary>
        public void SetParam(int param, Byte adr, int count)
        {
            int i;
            Boolean wroteIncorrect;

            SimpleLogger.Log(Category.PRnD, "SetParam(" + param + ", " + adr + ", " + count + ")", SimpleLogSource.PRnD, SeverityType.PRnD);

            const Byte cr_data_it = 0x00;

            do
            {
                if (mReceiveState == 1)
                {
                    Byte[] params_bytes = new byte[count];

                    // Only indexes 0 and 1 of the payload are filled, with the two bytes from
                    // ConvertParam; the other bytes stay 0.
                    for (i = 0; i < count; i++)
                    {
                        byte a, b;

                        ConvertParam(param, out a, out b);
                        switch (i)
                        {
                            case 0:
                                params_bytes[i] = a;
                                break;
                            case 1:
                                params_bytes[i] = b;
                                break;
                        }
                    }

                    Byte[] command_to_write = new byte[] { write_17h, adr, (Byte)(count / 2) };

                    Byte[] command_to_send = new byte[3 + count + 2];

                    Array.Copy(command_to_write, command_to_send, 3);
                    Array.Copy(params_bytes, 0, command_to_send, 3, count);

                    // The sum of the two checksums is cast to Byte, so it wraps modulo 256.
                    command_to_send[command_to_send.Length - 2] = (Byte)((int)CalulateCheckSum(command_to_write) + (int)CalulateCheckSum(params_bytes));
                    command_to_send[command_to_send.Length - 1] = cr_data_it;

                    mWriter.Write(command_to_send);

                    Thread.Sleep(200);
                    mReceiveState = 2;

                    Byte[] readValues = mReader.ReadBytes(3 + count + 2);

                    // After the echo the state is 4, not 1, so the GetParam call below returns -1
                    // without sending.
                    mReceiveState = 4;

                    wroteIncorrect = false;

                    for (i = 0; i < count; i++)
                    {
                        wroteIncorrect = wroteIncorrect || (readValues[3 + i] != params_bytes[i]);
                    }
                }
                else
                {
                    return;
                }

                // The loop repeats only when the echo differed, and each pass first requires state
                // 1, returning otherwise.
                GetParam(adr, count);

            } while (wroteIncorrect);
        }

        /// <summary>
        /// Always records the requested depth in mDepth. With no channel array and a null
        /// OSIdentifier, it writes 0 and marks 0 as applied, whatever depth was asked for.
        /// Otherwise it writes only a depth that differs from mDepthed.
        /// </summary>
        public void SetDepth(int depth, bool now)
        {
            mDepth = depth;

            if ((mPC == null || mPC.Length == 0) && OSIdentifier == null)
            {
                SetParam(0, r_word_1_0x16, 2);
                mDepthed = 0;
            }
            else if (depth != mDepthed)
            {
                SetParam(depth, r_word_1_0x16, 2);
                mDepthing = true;

                if (now)
                {
                    int i = 0;

                    // Polls up to 20 times at 50 ms intervals (about 1 s) until the register
                    // matches. On each miss with a nonzero depth it writes 0 and then the depth
                    // again. mDepthed is not updated on this path.
                    while (!IsDepthReached(GetParam(r_word_1_0x16, 2)) && (i < 20))
                    {
                        if (mDepth != 0)
                        {
                            SetParam(0, r_word_1_0x16, 2);
                            SetParam(depth, r_word_1_0x16, 2);
                        }
                        i++;
                        Thread.Sleep(50);
                    }
                }
                else mDepthed = depth;
            }
        }

        private void SetControlMode(RegCommand command)
        {
            // b keeps the low two bits of mPortBD and adds bit 2 for Remote. mPortBD keeps its
            // other bits, including its old bit 2: 0x0B with Remote becomes 0x0F, and 0x0F with
            // Local stays 0x0F.
            int b = (mPortBD & 3);
            if (command == RegCommand.Remote) b |= 4;
            mPortBD = (mPortBD & 0xfc) | b;

            // The loop stops as soon as mReceiveState is not 1, which a completed SetParam leaves
            // at 4.
            for (int i = 0; i < 256; i++)
            {
                if (mReceiveState != 1) break;
                else SetParam(mPortBD, w_to_scan_0x71, 2);
            }
        }

        public override void PerformComand(RegCommand command, Object param)
        {
            SimpleLogger.Log(Category.PRnD, "PerformComand(" + command + ")", SimpleLogSource.PRnD, SeverityType.PRnD);

            // Each command starts from None; only Voltage sets HV below.
            mCommand = RegCommandType.None;

            if (command == RegCommand.Attention && param != null)
            {
                // Attention with a parameter only stops the exchange, and only when not
                // restarting, StartImp is set and the UPS is not shown.
                if (!Restarting && StartImp && !ShowUPS) StopComPortExchange();
                return;
            }

            if (command == RegCommand.COff)
            {
                mGalvoto = GetParam(r_galvob_0x13, 2);
                return;
            }

            if (command == RegCommand.UseDosimeter)
            {
                mDosiProtection = DosimeterSecurity.SecureOff();
            }

            if (command == RegCommand.UseElectrons)
            {
                mDosiProtection = DosimeterSecurity.SecureOn();
            }

            if ((command == RegCommand.Program || command == RegCommand.Start)
                && CurrentDef != null
                && CurrentDef.DevType == DeviceRegKind.XIS)
            {
                return;
            }

            if (command == RegCommand.Voltage)
            {
                // The register takes the voltage times 10; 30 becomes 300. HV then makes Exchange
                // poll checkUPS instead of reading frames.
                SetParam(Voltage * 10, r_kv_0x30_Byte8_word, 3);
                mCommand = RegCommandType.HV;
                return;
            }

            if (command == RegCommand.PrepareAndPause)
            {
                // Waits 2 s, writes 10 to both registers, resets mRrues, and reads the error
                // register without using the value.
                Thread.Sleep(2000);
                SetParam(10, r_s_it_0x06_Byte, 4);
                SetParam(10, r_exp_0x0B_Byte8, 4);
                mRrues = mRrusMin;
                GetParam(r_print_error_0x06_Byte8, 9);
            }

            if (command == RegCommand.DepthTube || command == RegCommand.DepthDetector)
            {
                SetDepth(1, true);
            }

            base.PerformComand(command, param);

            switch (command)
            {
                case RegCommand.Local:
                    Commands(0);
                    break;
                case RegCommand.Remote:
                    Commands(1);
                    break;
                case RegCommand.None:
                    Commands(0);
                    break;
                case RegCommand.StopHV:
                    break;
                case RegCommand.CentreII:
                case RegCommand.CentreIII:
                    break;
                case RegCommand.PrepareAndPause:
                    break;
            }
            switch (command)
            {
                case RegCommand.Program:
                case RegCommand.Start:
                case RegCommand.Inject:
                case RegCommand.ReadImp:
                case RegCommand.UsePointerRecommendation:
                case RegCommand.UnusePointerRecommendation:
                    if (FrmLogResults != null && FrmLogResults.Visible) { FrmLogResults.mupdateinfo(); }
                    if (!Restarting) ReadFrame();
                    break;
            }

            switch (command)
            {
                case RegCommand.Start:
                    Exp = 0;
                    // The snapshot number is read from register 0x06 and truncated to 16 bits.
                    snimokNumber = (UInt16)GetParam(0x06, 2);
                    break;

                case RegCommand.Program:
                    writeDragon_Program();
                    break;

                case RegCommand.HV:
                    break;

                case RegCommand.Recipe:
                    mStarted = false;
                    break;

                case RegCommand.None:
                    mCommand = RegCommandType.None;
                    break;
            }
            // When a depth write is pending and the param qualifies, this waits up to 5 s for the
            // register to match mDepth, then 1 s more, and only then marks the depth as applied.
            if (mDepthing && mDepthing && param != null && param.GetHashCode() != 4321)
            {
                DateTime t = DateTime.Now;
                while (mDepth != GetParam(r_word_1_0x16, 2) && (DateTime.Now - t).TotalMilliseconds < 5000)
                    Thread.Sleep(50);

                Thread.Sleep(1000);

                mDepthed = mDepth;
            }

            // If no depth write is pending, depth 1 is requested without waiting.
            if (!mDepthing)
            {
                SetDepth(1, false);
                Thread.Sleep(100);
            }

            // mStabilMM holds only when the masked error bits are clear and the register 0x13
            // value, as hex, is neither "A0FF" nor "AFF0".
            string hal = GetParam(0x13, 4).ToString("X");
            int regMode = GetParam(r_print_error_0x06_Byte8, 9) & r_print_error_0x06_Byte8_errFPKIMCNT;
            mStabilMM = (regMode == 0 && (hal != "A0FF" && hal != "AFF0"));
        }

        #endregion
    }
}
