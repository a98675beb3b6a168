/*
 * Captures selected register values frame by frame and saves them as a flat file of floats.
 * StartRecord empties the buffer and sets the flag. Each ChannelsCalculated call with new data
 * then appends one byte record. StopRecord clears the flag, writes every buffered record in order
 * to a .raw file and empties the buffer.
 */
using System;

namespace Brideno.Plugins
{
 public class MID_NM_K : BasePlugin
 {
  bool isRecording; 
  
  System.Collections.Generic.List<byte[]> data = new System.Collections.Generic.List<byte[]>();
  
  public override void StartRecord()
  {
   data.Clear();
   isRecording = true;
  }
  
  public override void StopRecord()
  {
   Brideno.Progress.SetCaption("Recording...",true);
   isRecording = false;
   var fileName =
   String.Concat(Brideno.RegPaths.RecordedDataPath,
    Planshet.Name,"\\");
    if(!System.IO.Directory.Exists(fileName))
    {
     System.IO.Directory.CreateDirectory(fileName);
    }
    
    fileName=String.Concat(fileName,
    Brideno.StringExtentions.GetDateString(true),
    "_",
    Planshet.Name,
    ".raw");
    // FileMode.Create replaces any existing file with the same name.
    using (System.IO.FileStream fs = new System.IO.FileStream(fileName,
      System.IO.FileMode.Create))
    using (System.IO.BinaryWriter w =
    new System.IO.BinaryWriter(fs))
    {
     foreach(var b in data)
      fs.Write(b,0,b.Length);
     
    }
    data.Clear();
  }
  void addUShortdata(System.IO.BinaryWriter w, ushort[] raw, int startIndx,int count)
  {
   for(int i=0;i<count;i++)
   {
    int indx = startIndx + i * 2;
    // The low word sits at indx and the high word at indx+1, so raw[4]=1 and raw[5]=2 give
    // 1+2*65536=131073.
    int res = raw[indx] |  (raw[indx + 1]<<16);
    w.Write((float)res);
   }
  }
  
  public override void ChannelsCalculated(RegistredData data, RegData raw)
  {
   if(!isRecording) return;
   if(!raw.HasNewData) return;
   System.IO.MemoryStream ms=new System.IO.MemoryStream();
   System.IO.BinaryWriter w=new
     System.IO.BinaryWriter(ms);
   ushort [] rawData=(ushort[])raw.DataB;
   // Each record holds 56 packed values plus the sample length and depth, which makes 58 floats or
   // 232 bytes.
   addUShortdata(w,rawData,4,3);
     addUShortdata(w,rawData,110,1);
   addUShortdata(w,rawData,114,1);
   addUShortdata(w,rawData,14,48);
     addUShortdata(w,rawData,10,1);
    addUShortdata(w,rawData,112,1);
     addUShortdata(w,rawData,12,1);
   
   int SampleLen=
     rawData[116];
   w.Write((float)SampleLen);
   w.Write((float)raw.Depth_M);
   
   this.data.Add(ms.ToArray());
  }
 }
 
}
