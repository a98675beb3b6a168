/*
 * Serializes one recorded frame to bytes. FileName's ushort values are each passed through
 * LIS.Swap, then FrameNum, Depth and MM are written in that fixed order.
 */
namespace Brideno.Plugins
{
    using System.IO;
    using System.IO.Ports;                      

    public class AKC8C_4SD_Frame
      : AKC_4SD_Frame
    {
        public ushort[] FileName { get; set; }
        public uint     FrameNum { get; set; }  
        public int      Depth    { get; set; }	
        public bool     MM       { get; set; }	
   
        /// <summary>
        /// FileName must be non-null. Its length is not written, so a reader must know it
        /// beforehand. BinaryWriter stores the uint and the int as four bytes each and the bool as
        /// one byte.
        /// </summary>
        public override byte[] ToArray()
        {
            var ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms); 
            for (int i = 0; i < FileName.Length; i++)
                bw.Write((ushort)LIS.Swap(FileName[i])); 
            bw.Write((uint)FrameNum);
            bw.Write((int)Depth);
            bw.Write((bool)MM);
            return ms.ToArray();
        }

    }
}
