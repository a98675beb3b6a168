/*
 * Reads the whole file named by pars[0], cuts it into fixed-size CO73BinData records read one
 * after another, and passes the array with pars[1] to Data.SetData.
 */
using System;
using System.IO;
using Spectr.CO73.Model;
using Spectr.Model;
namespace Spectr.CO73.Methods
{
    public class LoadBinMethod : BaseMethod
    {
        public override string Name => "CO73.LoadBinFile";

        public override MethodErrorCode Process(string[] pars, Action<int, int> callback = null)
        {

            MemoryStream ms = new MemoryStream(File.ReadAllBytes(pars[0]));
            // Integer division drops a trailing partial record: Size is 45056 bytes, so a
            // 100000-byte file yields 2 records and its last 9888 bytes are not read.
            int cnt = (int)ms.Length / CO73BinData.Size;
            CO73BinData[] data = new CO73BinData[cnt];
            BinaryReader br = new BinaryReader(ms);
            for (int i = 0; i < cnt; i++)
            {
                data[i] = new CO73BinData();
                data[i].Load(br);
            }
            Data.SetData(pars[1], data);
            ms.Close();
            return MethodErrorCode.Ok;
        }
    }
}
