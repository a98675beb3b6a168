/*
 * Stands in for ComPort by serving reads from the hData byte array instead of a serial port. Its
 * constructor ignores its arguments and gets the non-opening base constructor, while Close,
 * ClearPort, SetTimeOuts and SendBytes do nothing, so base SendByte calls send nowhere. IsOpen
 * reports isPortOpen, which starts false. ReadBytes and ReceiveByte consume hData from offset and
 * mirror the offset into memory.Position, so both hData and memory must be set before any read.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.IO;

namespace Brideno.Registrators
{
  public class GektorTrainPort: ComPort
  {
    private bool isPortOpen = false ;
    List<byte> sndBuffer;
    byte SND_GEOPH = 0x1B;
    byte RCV_GEOPH = 0x1C;
    int PacketLength = 32;
    ExchangeMode mode = ExchangeMode.None;
    int offset;
    int bytesLeft;
    byte[] readBuf;
    int countLeft;

    System.Random RandomGen = new Random();

    int CoilingType;
    bool OnHighResolution = false;

    private MemoryStream memory;
    byte[] hData;

    public enum ExchangeMode
    {
      None,
      Init,
      Load,
      Data,
      Gain
    }

    public override void ClearPort()
    {
    }


    /// <summary>
    /// Задает время ожидания приема и передачи для ComPort 
    /// </summary>
    /// <param name="timeOuts"></param>
    public override void SetTimeOuts(int timeOuts)
    {
    }

    public GektorTrainPort(string portName, 
      int baudRate, 
      int timeOuts)
    {
    }

    public override void Close()
    {
    }

    public override bool IsOpen
    {
      get{ return isPortOpen;}
    }

    private void InitSendBufer()
    {
        sndBuffer = new List<byte>();
    }

    /// <summary>
    /// Appends to sndBuffer, which stays null until InitSendBufer runs.
    /// </summary>
    private void SendByte(byte a)
    {
      sndBuffer.Add(a);
    }

    public override byte[] ReadBytes(int count)
    {
      byte[] array = new byte[count];
      // Offset 10 and count 4 copy hData[10..13] and leave offset at 14; a count past the end
      // throws before offset moves.
      Buffer.BlockCopy(this.hData, this.offset, array, 0, count);
      this.offset = this.offset + count;
      this.memory.Position = this.offset;
      return array;
    }

    public override byte ReceiveByte()
    {
      // Reading past the end of hData throws IndexOutOfRangeException before offset changes.
      byte result = this.hData[this.offset];
      this.offset++;
      this.memory.Position = this.offset;
      return result;
    }

    public override void SendBytes(byte[] buf)
    {
    }
  }
}
