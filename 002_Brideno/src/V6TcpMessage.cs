/*
 * Frames, sends and parses text command messages over a stream; each message can also carry an
 * array of 16-bit values and a raw byte block. On the wire a message is the ASCII header marker,
 * then three 32-bit lengths (text bytes, shorts, bytes), then the text, the shorts and the bytes
 * in that order. Send writes this layout, and the stream constructor reads it back once ReadHeader
 * has found the marker. Every constructor ends in InitMsg, which splits the text into a command
 * name and a case-insensitive parameter table that the TryGet helpers parse. The static
 * constructor sets the shared ASCII encoding once.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Globalization;
using System.Runtime.CompilerServices;
namespace Brideno
{

public class V6TcpMessage
{
    #region Fields

    /// <summary>
    /// Sent ahead of every frame and matched byte by byte on receive. Its 11 ASCII bytes let a
    /// reader find the start of the next frame in the stream.
    /// </summary>
    public const string FrameHeader = "V6MsgHeader";    
    private static Encoding encoding;
    
    /// <summary>
    /// Set when a mismatching header byte is seen; nothing in this class clears it afterwards.
    /// </summary>
    private bool corruptHeaderReceived = false;
    /// <summary>
    /// Applied only to the digits after a 0x prefix in the integer helpers.
    /// </summary>
    private NumberStyles numberStyle = NumberStyles.HexNumber;


    #endregion


    #region Properties

    public bool CorruptHeaderReceived
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return corruptHeaderReceived; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private set { corruptHeaderReceived = value; }
    }
    
    /// <summary>
    /// True only for the five response command names below. The comparison is exact and
    /// case-sensitive, so respreadval would not count.
    /// </summary>
    public bool DataMessage
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return CmdName == "RespReadVal"
                || CmdName == "RespReadDevVar"
                || CmdName == "RespWriteVal"
                || CmdName == "RespReadHwVar"
                || CmdName == "ErrResponse";
        }
    }


    /// <summary>
    /// Filled by InitMsg. Keys ignore case, and when a name repeats in the text the first value is
    /// kept.
    /// </summary>
    public Dictionary<string, string> Params = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    
    #endregion
    
    
    #region Methods

    /// <summary>
    /// Reads as many bytes as the marker has and compares each one in turn. On the first mismatch
    /// it returns false with that byte already consumed, so the next call starts matching at the
    /// byte after it. End of stream throws. A read timeout that surfaces as an exception wrapping a
    /// SocketException with TimedOut is rethrown as TimeoutException, so callers can tell it apart.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool ReadHeader(Stream s)
    {
        byte[] frm = new byte[0];
        int i = 0;
        bool val = false;

        try
        {
            BinaryReader reader = new BinaryReader(s);
            frm = encoding.GetBytes(FrameHeader);

            for (i = 0; i < frm.Length; i++)
            {
                int b = s.ReadByte();
                
                if (b == -1)
                    throw new Exception("Socket gone");
                
                if (b != frm[i])
                {
                    Console.WriteLine("Corrupt header received");
                    CorruptHeaderReceived = true;
                    return false;
                }
            }

            val = true;
        }
        catch (Exception ex)
        {
            SocketException socketEx = ex.InnerException as SocketException;
            
            if (socketEx != null && socketEx.SocketErrorCode == SocketError.TimedOut)
                throw new TimeoutException(ex.Message);
            
            throw ex;
        }
        
        return val;
    }
    
    /// <summary>
    /// Builds an outgoing message with empty payload arrays, so Send and ToString can read their
    /// lengths.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public V6TcpMessage(string text)
    {
        numberStyle = NumberStyles.HexNumber;

        this.Text = text;
        Data = new ushort[0];
        ByteData = new Byte[0];
        InitMsg();
    }

    /// <summary>
    /// The data array is kept by reference, not copied.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public V6TcpMessage(string text, ushort[] data)
    {
        numberStyle = NumberStyles.HexNumber;

        this.Text = text;
        this.Data = data;
        ByteData = new Byte[0];
        InitMsg();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public V6TcpMessage(Stream s)
    {
        numberStyle = NumberStyles.HexNumber;

        // Keeps discarding bytes until a full marker is read. A closed stream ends the loop
        // through the exception thrown by ReadHeader.
        do
        {
        } while (!ReadHeader(s));

        BinaryReader reader = new BinaryReader(s);
        int len;
        int dataLen;
        int byteDataLen;

        // The lengths are little-endian Int32 values, matching what BinaryWriter writes in Send.
        // Text is capped at 10000 bytes and the shorts count at 1000000, while the byte block
        // length is only checked for being negative.
        if ((len = reader.ReadInt32()) > 10000)
            throw new Exception("Message too large");
        
        if (len < 0)
            throw new Exception("Invalid message length");
        
        if ((dataLen = reader.ReadInt32()) > 1000000)
            throw new Exception("Message was not sent. String was too long");
        
        if (dataLen < 0)
            throw new Exception("Invalid message length");
        
        byteDataLen = reader.ReadInt32();
        
        if (byteDataLen < 0)
            throw new Exception("Invalid message length");

        // ReadBytes returns fewer bytes than asked if the stream ends, so Text can be shorter than
        // len.
        byte[] txtData = reader.ReadBytes(len);
        Text = encoding.GetString(txtData);

        if (dataLen == 0)
        {
            Data = new ushort[0];
        }
        else
        {
            Data = new ushort[dataLen];

            // Each short takes two bytes; for example, dataLen 3 consumes six bytes after the
            // text.
            for (int j = 0; j < Data.Length; ++j)
            {
                Data[j] = reader.ReadUInt16();
            }
        }

        if (byteDataLen == 0)
            ByteData = new Byte[0];
        else
            ByteData = ReadByteBlock(reader, byteDataLen);
        
        InitMsg();
    }

    /// <summary>
    /// Reads large blocks in 81920-byte pieces; for count 200000 it reads 81920, 81920 and 36160. A
    /// short piece means the stream ended, so the loop stops and the returned array is shorter than
    /// count.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static byte[] ReadByteBlock(BinaryReader reader, int count)
    {
        const int chunkSize = 81920;

        if (count <= chunkSize)
            return reader.ReadBytes(count);

        using (MemoryStream ms = new MemoryStream())
        {
            int remaining = count;

            while (remaining > 0)
            {
                int wanted = Math.Min(remaining, chunkSize);
                byte[] chunk = reader.ReadBytes(wanted);
                ms.Write(chunk, 0, chunk.Length);
                remaining -= chunk.Length;

                if (chunk.Length < wanted)
                    break;
            }

            return ms.ToArray();
        }
    }

    /// <summary>
    /// Splits on semicolons and drops empty parts: text " ReadVal ; addr = 0x10 ;count=4" gives
    /// CmdName ReadVal and params addr=0x10 and count=4. A part that does not split into exactly
    /// two non-empty pieces around '=', such as "a=" or "a=b=c", is skipped. If the text has no
    /// non-empty part, CmdName stays null.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void InitMsg()
    {
        var delimiters = ";";
        string[] res = Text.Split(delimiters.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

        if (res.Length != 0)
        {
            CmdName = res[0].Trim();
        }

        for (int i = 1; i < res.Length; i++)
        {
            var subSplit = res[i].Split("=".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            
            if (subSplit.Length != 2)
                continue;
            
            string name = subSplit[0].Trim();
            string value = subSplit[1].Trim();
            
            if (!Params.ContainsKey(name))
                Params.Add(name, value);
        }
    }

    /// <summary>
    /// Accepts decimal or a 0x hex prefix; for addr=0x1F the prefix is cut and 1F parses as 31. A
    /// missing name returns false and leaves val unchanged, while a value that fails to parse
    /// returns false with val set to 0.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool TryGetIntParam(string name, ref int val)
    {
        name = name.ToLower().Trim();

        if (!Params.ContainsKey(name))
            return false;
        
        string s = Params[name].Trim().ToLower();
        
        if (s.StartsWith("0x"))
            return int.TryParse(s.Substring(2), numberStyle, null, out val);
        
        return int.TryParse(s, out val);
    }
    
    /// <summary>
    /// Same rules as TryGetIntParam, with the 64-bit range.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool TryGetInt64Param(string name, ref long val)
    {
        name = name.ToLower().Trim();
        
        if (!Params.ContainsKey(name))
            return false;
        
        string s = Params[name].Trim().ToLower();
        
        if (s.StartsWith("0x"))
            return long.TryParse(s.Substring(2), numberStyle, null, out val);
        
        return long.TryParse(s, out val);
    }

    /// <summary>
    /// The trimmed value goes through NormDecimal and is then parsed with the current culture. A
    /// missing name returns false and leaves val unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool TryGetDoubleParam(string name, ref double val)
    {
        name = name.ToLower().Trim();

        if (Params.ContainsKey(name))
        {
            return double.TryParse(Params[name].Trim().NormDecimal(), out val);
        }
        
        return false;
    }


    #endregion


    #region Properties

    public string CmdName
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return cmdName; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { cmdName = value; }
    }
    
    private string cmdName;

    #endregion
    

    #region Properties

    public string Text
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return text; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { text = value; }
    }
    private string text;


    public ushort[] Data
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return data; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { data = value; }
    }
    
    private ushort[] data;
    

    public byte[] ByteData
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return byteData; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { byteData = value; }
    }
    
    private byte[] byteData;

    #endregion
    
    
    #region Methods

    /// <summary>
    /// Builds the whole frame in memory, in the order the stream constructor reads it, and then
    /// writes it to s in one call. The text length written is the count of encoded bytes.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Send(Stream s)
    {
        MemoryStream ms = new MemoryStream();
        BinaryWriter binWriter = new BinaryWriter(ms);
        
        binWriter.Write(encoding.GetBytes(FrameHeader));
        
        byte[] textBytes = encoding.GetBytes(Text);
        binWriter.Write(textBytes.Length);
        binWriter.Write(Data.Length);
        binWriter.Write(ByteData.Length);
        binWriter.Write(textBytes);
        
        for (int j = 0; j < Data.Length; j++)
        {
            binWriter.Write(Data[j]);
        }
        
        binWriter.Write(ByteData);

        byte[] arrayData = ms.ToArray();
        s.Write(arrayData, 0, arrayData.Length);
    }


    /// <summary>
    /// For text X with three shorts it returns "X (data 3 shorts)". The byte block is not reported.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override string ToString()
    {
        string s = Text;

        if (Data.Length == 0)
            return s;
        
        s = s + " (data " + Data.Length.ToString() + " shorts)";

        return s;
    }

    #endregion
    

    #region Methods
    
    /// <summary>
    /// Runs before any member uses encoding, so the header, received text and sent text all use
    /// ASCII.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    static V6TcpMessage()
    {
        encoding = Encoding.ASCII;
    }
    
    #endregion
}
}
