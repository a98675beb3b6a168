/*
 * Holds the layout parameters of an external flash memory: geometry sizes, block numbers of
 * service areas and their reserve copies, three zone ranges, timer correction values and a flash
 * identifier. Read fills every property from a binary stream as 27 unsigned 16-bit values followed
 * by one signed 32-bit value, 58 bytes in all. BlockSize multiplies page size by page count, and
 * BlockToAdr uses it to turn a block number into a byte address. GetTechBlockAdr applies this to
 * TekDataBlockNum. Until Read or a setter runs, the geometry fields hold 0 and most block numbers
 * hold 0xFFFF.
 */
using System.IO;
namespace PrivaVio {
/// <summary>
/// Описывает параметры записи файла во внешнюю Flash память
/// </summary>
public class MEMORY_PARAMETER
{
    ushort _SoftwareVer;
    public ushort SoftwareVer
    {
        get { return _SoftwareVer; }
        set { _SoftwareVer = value; }
    }

    ushort _Ver;
    public ushort Ver
    {
        get { return _Ver; }
        set { _Ver = value; }
    }

    ushort _MaxSizeBytes;
    public ushort MaxSizeBytes
    {
        get { return _MaxSizeBytes; }
        set { _MaxSizeBytes = value; }
    }

    ushort _BlockCount;
    public ushort BlockCount
    {
        get { return _BlockCount; }
        set { _BlockCount = value; }
    }

    ushort _PageCount;
    public ushort PageCount
    {
        get { return _PageCount; }
        set { _PageCount = value; }
    }

    ushort _PageSizeBytes;
    public ushort PageSizeBytes
    {
        get { return _PageSizeBytes; }
        set { _PageSizeBytes = value; }
    }


    ushort _ReserveSize;
    public ushort ReserveSize
    {
        get { return _ReserveSize; }
        set { _ReserveSize = value; }
    }
    /// <summary>
    /// From here on, block-number fields start at 0xFFFF, the largest ushort value, so an unread
    /// instance does not report block 0.
    /// </summary>
    ushort _FirstServiceBlockNum = 0xFFFF;
    public ushort FirstServiceBlockNum
    {
        get { return _FirstServiceBlockNum; }
        set { _FirstServiceBlockNum = value; }
    }
    ushort _LastServiceBlockNum = 0xFFFF;
    public ushort LastServiceBlockNum
    {
        get { return _LastServiceBlockNum; }
        set { _LastServiceBlockNum = value; }
    }
    ushort _ETBBlockNum = 0xFFFF;
    public ushort ETBBlockNum
    {
        get { return _ETBBlockNum; }
        set { _ETBBlockNum = value; }
    }
    ushort _ETBBlockNumReserve = 0xFFFF;
    public ushort ETBBlockNumReserve
    {
        get { return _ETBBlockNumReserve; }
        set { _ETBBlockNumReserve = value; }
    }
    ushort _TekDataBlockNum = 0xFFFF;
    public ushort TekDataBlockNum
    {
        get { return _TekDataBlockNum; }
        set { _TekDataBlockNum = value; }
    }
    ushort _TekDataBlockNumReserve = 0xFFFF;
    public ushort TekDataBlockNumReserve
    {
        get { return _TekDataBlockNumReserve; }
        set { _TekDataBlockNumReserve = value; }
    }
    ushort _ConstantsBlockNum=0xFFFF;
    
    public ushort ConstantsBlockNum
    {
        get { return _ConstantsBlockNum; }
        set { _ConstantsBlockNum = value; }
    }
    ushort _ConstantsBlockNumReserve = 0xFFFF;
    public ushort ConstantsBlockNumReserve
    {
        get { return _ConstantsBlockNumReserve; }
        set { _ConstantsBlockNumReserve = value; }
    }
    ushort _IDBlockNum = 0xFFFF;
    public ushort IDBlockNum
    {
        get { return _IDBlockNum; }
        set { _IDBlockNum = value; }
    }
    ushort _IDBlockNumReserve = 0xFFFF;
    public ushort IDBlockNumReserve
    {
        get { return _IDBlockNumReserve; }
        set { _IDBlockNumReserve = value; }
    }
    /// <summary>
    /// This is the only field after the geometry group that starts at 0 rather than 0xFFFF.
    /// </summary>
    ushort _FlashAreaCount = 0;
    public ushort FlashAreaCount
    {
        get { return _FlashAreaCount; }
        set { _FlashAreaCount = value; }
    }
    ushort _Zone1FirstBlockNum = 0xFFFF;
    public ushort Zone1FirstBlockNum
    {
        get { return _Zone1FirstBlockNum; }
        set { _Zone1FirstBlockNum = value; }
    }
    ushort _Zone1LastBlockNum = 0xFFFF;
    public ushort Zone1LastBlockNum
    {
        get { return _Zone1LastBlockNum; }
        set { _Zone1LastBlockNum = value; }
    }
    ushort _Zone2FirstBlockNum = 0xFFFF;
    public ushort Zone2FirstBlockNum
    {
        get { return _Zone2FirstBlockNum; }
        set { _Zone2FirstBlockNum = value; }
    }
    ushort _Zone2LastBlockNum = 0xFFFF;
    public ushort Zone2LastBlockNum
    {
        get { return _Zone2LastBlockNum; }
        set { _Zone2LastBlockNum = value; }
    }
    ushort _Zone3FirstBlockNum = 0xFFFF;
    public ushort Zone3FirstBlockNum
    {
        get { return _Zone3FirstBlockNum; }
        set { _Zone3FirstBlockNum = value; }
    }
    ushort _Zone3LastBlockNum = 0xFFFF;
    public ushort Zone3LastBlockNum
    {
        get { return _Zone3LastBlockNum; }
        set { _Zone3LastBlockNum = value; }
    }
    ushort _LastBlockNum = 0xFFFF;
    public ushort LastBlockNum
    {
        get { return _LastBlockNum; }
        set { _LastBlockNum = value; }
    }

    ushort _TimerCorrect = 0xFFFF;
    public ushort TimerCorrect
    {
        get { return _TimerCorrect; }
        set { _TimerCorrect = value; }
    }

    ushort _TimerCorrectTick = 0xFFFF;
    public ushort TimerCorrectTick
    {
        get { return _TimerCorrectTick; }
        set { _TimerCorrectTick = value; }
    }

    /// <summary>
    /// FlashID is a signed int read as four bytes, so its initial 0xFFFF is 65535, not the all-ones
    /// value of its own width.
    /// </summary>
    int _FlashID = 0xFFFF;
    public int FlashID
    {
        get { return _FlashID; }
        set { _FlashID = value; }
    }
    /// <summary>
    /// Both ushorts are promoted to int before multiplying. For example, 64 pages of 256 bytes give
    /// a block of 16384 bytes.
    /// </summary>
    public int BlockSize
    {
        get { return PageSizeBytes * PageCount; }
    }   
    /// <summary>
    /// If TekDataBlockNum was never set, this yields 65535 times BlockSize rather than a real block
    /// address.
    /// </summary>
    public uint GetTechBlockAdr()
    {
        return BlockToAdr(TekDataBlockNum);
    }
    /// <summary>
    /// The product is computed in int and then cast to uint. For example, block 3 with a 16384-byte
    /// block gives address 49152.
    /// </summary>
    public uint BlockToAdr(int blockNum)
    {
        return (uint)(blockNum * BlockSize);
    }
    /// <summary>
    /// Only the version, geometry and zone ranges are shown; service blocks, timer values and
    /// FlashID are left out.
    /// </summary>
    public override string ToString()
    {
        return string.Format("SoftVer={0} Ver={1} Block={2} Page={3} PageSizeBytes={4}", 
            SoftwareVer, Ver, BlockCount, PageCount, PageSizeBytes)
            + string.Format("\r\nZone1={0}-{1}\r\nZone2={2}-{3}\r\nZone3={4}-{5}",
            Zone1FirstBlockNum, Zone1LastBlockNum,
            Zone2FirstBlockNum,  Zone2LastBlockNum,  Zone3FirstBlockNum, Zone3LastBlockNum);
    }

    /// <summary>
    /// Fields are read in exactly the declared order, so the stream layout and this sequence must
    /// change together. The BinaryReader is not disposed, which leaves the caller's stream open and
    /// positioned 58 bytes further on. If fewer bytes remain, BinaryReader throws
    /// EndOfStreamException, and fields read before that point keep their new values.
    /// </summary>
    public void Read(Stream s)
    {
        BinaryReader br = new BinaryReader(s);
        // BinaryReader decodes little-endian values, and each call advances the stream by two
        // bytes.
        SoftwareVer = br.ReadUInt16();        
        Ver = br.ReadUInt16();
        MaxSizeBytes = br.ReadUInt16();
        BlockCount = br.ReadUInt16();
        PageCount = br.ReadUInt16();
        PageSizeBytes = br.ReadUInt16();
        ReserveSize = br.ReadUInt16();
        FirstServiceBlockNum = br.ReadUInt16();
        LastServiceBlockNum = br.ReadUInt16();
        ETBBlockNum = br.ReadUInt16();
        ETBBlockNumReserve = br.ReadUInt16();
        TekDataBlockNum = br.ReadUInt16();
        TekDataBlockNumReserve = br.ReadUInt16();
        ConstantsBlockNum = br.ReadUInt16();
        ConstantsBlockNumReserve = br.ReadUInt16();
        IDBlockNum = br.ReadUInt16();
        IDBlockNumReserve = br.ReadUInt16();
        FlashAreaCount = br.ReadUInt16();
        Zone1FirstBlockNum = br.ReadUInt16();
        Zone1LastBlockNum = br.ReadUInt16();
        Zone2FirstBlockNum = br.ReadUInt16();
        Zone2LastBlockNum = br.ReadUInt16();
        Zone3FirstBlockNum = br.ReadUInt16();
        Zone3LastBlockNum = br.ReadUInt16();
        LastBlockNum = br.ReadUInt16();
        TimerCorrect = br.ReadUInt16();
        TimerCorrectTick = br.ReadUInt16();
        // The identifier is the only four-byte value and ends the record.
        FlashID = br.ReadInt32();
    }
}

}
