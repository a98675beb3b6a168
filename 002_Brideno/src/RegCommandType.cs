/*
 * Registrator command codes, mostly without display texts, in numbered bands: 0 to 19, 100 to 102,
 * 201 to 206, and 1000 and up. A member without an explicit value takes the previous value plus
 * one, so inserting or reordering such members shifts every code after them.
 */
using System.ComponentModel;

namespace Brideno
{
  public enum RegCommandType
  {
    Depth,
    /// <summary>
    /// UI is set to 2, which leaves 1 unused. Gain then becomes 3, Porog 4 and Param 5.
    /// </summary>
    UI = 2,
    Gain,
    Porog,
    [Description("Параметр (V3:0cxC6, Gektor:adr, cmd")] Param,
    Rele,
    CurrentGainPorogInfo,
    Revers = 7,
    KMStep,
    MetrMM,
    DepthByMM,
    Sleep,
    AcGainInPercents,
    ImmMode,
    AcGain,
    WaitU,
    WaitI,
    LoadPrm,
    WaitKB,
    CancelWait,
    /// <summary>
    /// Reconnect jumps to 100, and ConnectToPribor and Reconnected are written out as 101 and 102.
    /// </summary>
    Reconnect = 100, // 0x00000064
    ConnectToPribor = 101, // 0x00000065
    Reconnected = 102, // 0x00000066
    DeviceControl = 201, // 0x000000C9
    PriborTest = 202, // 0x000000CA
    VoltageSet = 203, // 0x000000CB
    OSC = 204, // 0x000000CC
    STI = 205, // 0x000000CD
    StringCommand = 206, // 0x000000CE
    /// <summary>
    /// The 1000 band has explicit values up to ReleNoCheck, which is 1026.
    /// </summary>
    StartRegistring = 1000, // 0x000003E8
    StopRegistring = 1001, // 0x000003E9
    SetParentHandle = 1002, // 0x000003EA
    AVC_ON = 1003, // 0x000003EB
    AVC_OF = 1004, // 0x000003EC
    VulcanComandB = 1005, // 0x000003ED
    CmdPrm = 1006, // 0x000003EE
    AktorUI = 1007, // 0x000003EF
    GekatUI = 1008, // 0x000003F0
    TalrezoUI = 1009, // 0x000003F1
    ReleUI = 1010, // 0x000003F2
    ResetGains = 1011, // 0x000003F3
    UI_ACP = 1012, // 0x000003F4
    ShiftDepth = 1013, // 0x000003F5
    Rele2 = 1014, // 0x000003F6
    IncU = 1015, // 0x000003F7
    IncI = 1016, // 0x000003F8
    DramenoSTI = 1017, // 0x000003F9
    Rele64 = 1018, // 0x000003FA
    Rele64_no_check = 1019, // 0x000003FB
    V6CableMode = 1020, // 0x000003FC
    V6Cmd = 1021, // 0x000003FD
    V6CmdRs485 = 1022, // 0x000003FE
    CaptureMark = 1023, // 0x000003FF
    CaptureMarkNow = 1024, // 0x00000400
    UIN = 1025, // 0x00000401
    ReleNoCheck = 1026, // 0x00000402
    /// <summary>
    /// ACP_READ_STRB has no explicit value, so it is 1027. The run after it, sorted by name, counts
    /// up to WriteGekatParamW at 1101, and adding a member inside this run renumbers every member
    /// that follows.
    /// </summary>
    ACP_READ_STRB,
    AcPorog,
    /// <summary>
    /// DEPTH is 1029 while Depth is 0, and the two names differ only in case, so parse text
    /// case-sensitively to get the intended one.
    /// </summary>
    DEPTH,
    Delay,
    END,
    GAIN,
    GainPorogChanging,
    GephShiftStart,
    HandDepth,
    INFO,
    ImmSpeed,
    LoadDepth,
    ME_VB_Writer_state_to_client,
    ManualMagnMark,
    OffManualVoltageTuning,
    OnManualVoltageTuning,
    PACn,
    PorogChanging,
    Preamp,
    ProborCommand,
    RCM_SET_GAIN,
    RCM_SET_PAROG,
    RC_RECONNECT,
    RC_WRITE_CORE_VAL,
    RC_WRITE_PARAM,
    RcDepth,
    RcDepthReverse,
    RcDepthStand,
    RcGain,
    RcImm,
    RcObsol,
    RcPorog,
    RcSetDefaultPorogGain,
    RegistratorCommand,
    ResetData,
    ReverseDepth,
    SK100,
    SendCmd,
    SendSerial,
    Set,
    SetByMs,
    SetDepth,
    SetDepthByCm,
    SetDepthByMm,
    SetDepthImmZone,
    SetDepthKodom7Bits,
    SetDepthMM,
    SetFromNaborGain,
    SetFromNaborPorog,
    SetGain,
    SetGains,
    SetMode,
    SetMssStep,
    SetParam,
    SetParamV2,
    SetPltMask,
    SetPorog,
    SetRegPrm,
    SetResultSpeed_ChangeMode,
    SetSingleGain,
    SetSinglePorog,
    SetU,
    SetV3Gains,
    SetVoltage,
    SetVulcanConfig,
    SpecialCommand,
    Start,
    UserCustom,
    V3PlusOneThreshold,
    V3Relay,
    V3SwitchS1ToExPower,
    V6Power,
    VAK2011,
    WriteBytes,
    WriteGekatParamW,
  }
}
