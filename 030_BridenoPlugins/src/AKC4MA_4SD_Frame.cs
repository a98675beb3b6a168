/*
 * Holds the header values of an AKC 4SD MA file frame and serializes them into a byte array.
 * ToArray writes the fields in a fixed order with BinaryWriter, which is little-endian, so callers
 * set every property first and then take the bytes.
 */
using System.IO;
using System.Linq;

namespace Brideno.Plugins;

/// <summary>
/// AKC 4SD MA文件帧
/// </summary>
public class AKC4MA_4SD_Frame : AKC_4SD_Frame
{

    private ushort crc;

    private ushort fileChar;

    /// <summary>
    /// Both counts are stored as int, so each takes four bytes in the output, while the ushort
    /// fields take two.
    /// </summary>
    private int blkCount;

    private int errCount;

    private ushort speed;

    /// <summary>
    /// Written as raw bytes with no length prefix, so a reader must learn its length elsewhere. It
    /// must be set before ToArray, since BinaryWriter throws on a null array.
    /// </summary>
    private byte[] cmdData;
    /// <summary>
    ///仪器序列号
    /// </summary>
    public ushort CRC
    {
        get
        {
            return this.crc;
        }
        set
        {
            this.crc = value;
        }
    }

    /// <summary>
    ///文件特征
    /// </summary>
    public ushort FileChar
    {
        get
        {
            return this.fileChar;
        }
        set
        {
            this.fileChar = value;
        }
    }

    /// <summary>
    ///有效点数
    /// </summary>
    public int Blk_count
    {
        get
        {
            return this.blkCount;
        }
        set
        {
            this.blkCount = value;
        }
    }

    /// <summary>
    ///无效点数
    /// </summary>
    public int Err_count
    {
        get
        {
            return this.errCount;
        }
        set
        {
            this.errCount = value;
        }
    }

    /// <summary>
    ///车速
    /// </summary>
    public ushort Speed
    {
        get
        {
            return this.speed;
        }
        set
        {
            this.speed = value;
        }
    }

    /// <summary>
    ///命令数据
    /// </summary>
    public byte[] CmdData
    {
        get
        {
            return this.cmdData;
        }
        set
        {
            this.cmdData = value;
        }
    }

    public override byte[] ToArray()
    {
        MemoryStream memoryStream = new MemoryStream();
        BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
        // The write order fixes the layout: CRC, four zero bytes, FileChar, the two counts and
        // Speed make 18 bytes before CmdData.
        binaryWriter.Write(this.CRC);
        binaryWriter.Write((ushort)0);
        binaryWriter.Write((ushort)0);
        binaryWriter.Write(FileChar);
        binaryWriter.Write(Blk_count);
        binaryWriter.Write(Err_count);
        binaryWriter.Write(Speed);
        binaryWriter.Write(CmdData);
        // For example, 10 bytes of CmdData give a frame of 18 + 10 + 25 = 53 bytes.
        binaryWriter.Write(new byte[25]);
        return memoryStream.ToArray();
    }

}
