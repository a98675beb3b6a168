/*
 * Declares a serializable writer derived from GDT. It holds separate parameter and data streams
 * with their text and binary writers, a direction flag, a time, and extra key-value pairs and
 * strings. As shown, every method body is empty and every property getter returns a fixed value,
 * so the order of calls has no effect on the results.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Brideno
{
    [Serializable]
    public class GDTWriter:Brideno.GDT
    {

        public GDT.GDTParams Params;

        bool Direction_Up;

        FileStream param_stream;
        FileStream data_stream;

        StreamWriter param_sw;
        BinaryWriter data_bw;

        string param_file_name, data_file_name;


        /// <summary>
        /// The getter returns true whatever is assigned, because the setter discards the value.
        /// </summary>
        public bool DirectionUp { get{return true;} set{}}
        public string FileName{get{ return null;}}

        Dictionary<string, string> _Addit;
        /// <summary>
        /// The getter returns null rather than _Addit, and assignments are ignored.
        /// </summary>
        public Dictionary<string, string> Addit {get{return null;} set{}}

        System.DateTime _Time;
        public System.DateTime Time {get{return default(System.DateTime);} set{}}
        private string GetDateString() {return null;}


        void InitParams() {}

        public GDTWriter(string fileName, string waveName) {}

        public void Start_Record() {}

        public void Resume_Record() {}

        /// <summary>
        /// Always reports 0, whatever data has been written.
        /// </summary>
        public int DataSize{get{ return 0;}}
        public void InvertDepth() {}

        public void WriteArrayList(List<LISRecord> list, byte viewCode) {}
      
        public void WriteData(bool data) {}

        public void WriteData(ushort data) {}

        public void WriteData(double data) {}

        public void WriteData(byte[] data, int index, int count) {}

        public void WriteData(ushort[] data, int index, int count) {}

        public void WriteData(ushort[] data) {}

        public void IncDepth() {}

        public bool FirstFrame;

        List<string> _AdditionalStrings;

        public List<string> AdditionalStrings {get{return null;} set{}}

        // Записать параметры.
        public void WriteParamData() {}

        // Завершить запись.
        public void Stop_Record() {}

        public void SetStartDepth(double depth) {}

    }

}
