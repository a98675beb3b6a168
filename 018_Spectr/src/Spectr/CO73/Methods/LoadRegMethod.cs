/*
 * Works like the bin loader but with CO73RegData records: the file at pars[0] is read in full and
 * cut into records, and the array is passed with pars[1] to Data.SetData.
 */
using System;
using System.IO;
using Spectr.CO73.Model;
using Spectr.Model;

namespace Spectr.CO73.Methods
{
    public class LoadRegMethod : BaseMethod
    {
        public override string Name => "CO73.LoadRegFile";

        public override MethodErrorCode Process(string[] pars, Action<int, int> callback = null)
        {
            
            MemoryStream ms = new MemoryStream(File.ReadAllBytes(pars[0]));
            // Size is 12288 bytes, so a 30000-byte file gives 2 records and its last 5424 bytes
            // are not read.
            int cnt = (int)ms.Length / CO73RegData.Size;
            CO73RegData[] data = new CO73RegData[cnt];
            BinaryReader br = new BinaryReader(ms);
            for (int i = 0; i < cnt; i++)
            {
                data[i] = new CO73RegData();
                data[i].Load(br);
            }
            Data.SetData(pars[1], data);
            ms.Close();
            return MethodErrorCode.Ok;
        }
    }
}
