/*
 * Reads memory from the tool through request and answer commands: a fixed-length block read in
 * chunks and saved to a file, one memory range returned to the caller, and an error table kept on
 * the instance. Each request carries a header with a 32-bit start and a 16-bit size, and each
 * answer is parsed through the same header type to get its payload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using static PrivaVio.SelsaFen;

namespace PrivaVio
  {
  public abstract partial class EnergyAutonom
    {

    public async Task ReadFlashBlock(string path)
      {
      List<byte>data = new List<byte>();
      uint first = 16;
      ushort size = 512;
      uint len = 8464;

      while (data.Count<len)
        {
        // The last chunk is trimmed to what is left: 8464 bytes is 16 full 512-byte chunks (8192
        // bytes) plus a final 272.
        if(len-data.Count<size)
        size = (ushort)(len-data.Count);
        BUPAns ans = await SendComandGetAns(BsiCommand.READ_INNER_TOOL_CLB_RECORD, ToolAdr, BUP_BsiAdr,
          new MemReadHeader32(first, size).
          ToHeaderData());
        MemReadHeader32 out_header = new MemReadHeader32(new MemoryStream(ans.Data));
        data.AddRange( out_header.Data);
        first += size;
        }
      // The file is named from the tool mnemonic plus "F.blk" inside the given directory.
      File.WriteAllBytes(Path.Combine(path,ToolID.Mnem+"F.blk"),data.ToArray());
      }

    public async Task<byte[]> ReadRam(uint adrress, ushort size)
      {
      try
      {
        byte[] data = (await SendComandGetAns(BsiCommand.READ_FLASH, ToolAdr, BUP_BsiAdr,
          new MemReadHeader32(adrress, size).
          ToHeaderData())).Data;
        return new MemReadHeader32(new MemoryStream(data)).Data;
        }
      catch (Exception ex)
        {
        // Logs the failure, then rethrows it so the caller still sees the exception.
        AddLog(ex.Message, true);
        throw;
        }
      }

    public async Task ReadErrBlockTable()
      {
      // The request carries an empty payload, and each call replaces the stored table.
      ErrBlockTable = new ErrBlockTable((await SendComandGetAns(BsiCommand.READ_ERROR_TABLE_BLOCK, ToolAdr, BUP_BsiAdr,new byte[] { })).Data);
      }
    }
  }
