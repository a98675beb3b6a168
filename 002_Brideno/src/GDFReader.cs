/*
 * Loads a whole GDF file into memory: the header through GDFHeader.Load, then each following block
 * of Header.DataSize bytes as one frame in Data. The constructor reads the float at the depth
 * channel's offset in every frame to find the depth range. WriteGdt resamples one channel onto a
 * regular depth grid, taking for each grid depth the frame whose depth is nearest. For array
 * channels, begin, delta and end come from the DriverPrefs group parsed from ServerVaribles.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Brideno
{
    /// <summary>
    /// Обеспечивает чтение и доступ к информации в файле GDF
    /// </summary>
    public class GDFReader : GDF
    {

        #region Свойства
        /// <summary>
        /// Kept in file order, not sorted, so index i matches Data[i].
        /// </summary>
        private float[] DepthArray;

        private float _MaxDepth;
        private float _MinDepth;

        /// <summary>
        /// Возвращает максимальную глубину в GDF-файле
        /// </summary>
        public float MaxDepth
        {
            get { return _MaxDepth; }
        }

        /// <summary>
        /// Возвращает минимальную глубину в GDF-файле
        /// </summary>
        public float MinDepth
        {
            get { return _MinDepth; }
        }

        /// <summary>
        /// Возвращает шаг записи в GDF-файле
        /// </summary>
        public double Step
        {
            // This divides by the interval count, count-1. A single record gives NaN
            // (0/0).
            get { return (MaxDepth - MinDepth) / (Data.Count - 1); }
        }
        #endregion

        #region Конструкторы
        public GDFReader(string fileName)
        {
            Header.Source = Path.GetFileNameWithoutExtension(fileName);
            using (FileStream f = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                _Header.Load(f);

                uint DataSize = _Header.DataSize;
                // A trailing block shorter than one frame ends the loop and is not added.
                while (f.Position < f.Length)
                {
                    byte[] temp = new byte[(int)DataSize];
                    if (f.Read(temp, 0, (int)DataSize) != DataSize)
                        break;
                    Data.Add(temp);
                }
            }

            DepthArray = new float[Data.Count];

            // An empty file leaves MinDepth and MaxDepth at 0 and skips the depth channel lookup.
            if (Data.Count == 0)
                return;

            // Throws GDFException if no channel is named "depth"; its value is read as a 4-byte
            // float at its offset.
            GDFChanelInfo info = Header.GetChanelInfo("depth");

            for (int i = 0; i < DepthArray.Length; i++)
            {
                MemoryStream ms = new MemoryStream(Data[i]);
                BinaryReader br = new BinaryReader(ms);

                ms.Position = info.Position;
                DepthArray[i] = br.ReadSingle();
            }
            // A sorted copy supplies the minimum and maximum while DepthArray keeps frame order.
            List<float> sdepth_array = new List<float>(DepthArray);
            sdepth_array.Sort();
            _MaxDepth = sdepth_array[sdepth_array.Count - 1];
            _MinDepth = sdepth_array[0];
        }
        #endregion

        #region Вспомогательные методы
        /// <summary>
        /// Returns the frame with the depth closest to the argument, the first one on ties, or -1
        /// only when there are no frames; e.g. depths 100.0, 100.2, 100.4 and a query of 100.25
        /// give index 1.
        /// </summary>
        private int GetDepthIndex(float depth)
        {
            float diff = float.MaxValue;
            int result = -1;
            for (int i = 0; i < DepthArray.Length; i++)
            {
                float d = Math.Abs(DepthArray[i] - depth);
                if (d < diff)
                {
                    diff = d;
                    result = i;
                }
            }
            return result;
        }

        /// <summary>
        /// Reads one scalar at the channel's offset and widens it to float; NA and unknown types
        /// throw.
        /// </summary>
        private float GetFloatData(byte[] data, GDFChanelInfo info)
        {
            MemoryStream ms = new MemoryStream(data);
            BinaryReader br = new BinaryReader(ms);

            ms.Position = info.Position;

            switch (info.DataType)
            {
                case GDFDataType.USHORT: return br.ReadUInt16();
                case GDFDataType.CHAR: return br.ReadSByte();
                case GDFDataType.FLOAT: return br.ReadSingle();
                case GDFDataType.SHORT: return br.ReadInt16();
                case GDFDataType.Int32: return br.ReadInt32();
                default:
                    throw new GDFException("Невозможно считать данные типа " +
                                           info.DataType.ToString() + " в канале " + info.Name);
            }
        } 
        #endregion

        #region Разбор сценария
        /// <summary>
        /// Looks up a key inside the DriverPrefs group of ServerVaribles, returning "0" when the
        /// group or key is missing. If DriverPrefs appears more than once, the last one is used.
        /// </summary>
        private string GetDiverPrevValue(string val)
        {
            List<TclElement> sub = null;
            foreach (TclElement el in Header.ServerVariblesTcl.SubElements)
            {
                if (el.Name == "DriverPrefs")
                {
                    sub = el.SubElements;
                }
            }

            if (sub == null)
                return "0";

            foreach (TclElement el in sub)
            {
                if (el.Name == val)
                {
                    return el.VarList;
                }
            }
            return "0";
        }
        #endregion

        #region Метод WriteGdt
        /// <summary>
        /// Записывает GDT-файл для канала Info
        /// </summary>
        /// <param name="Info">Инфомация о записываемом канале</param>
        /// <param name="gdtFileName">Имя GDT-файла</param>
        /// <param name="step">Шаг дискретизации</param>
        public void WriteGdt(GDFChanelInfo Info, string gdtFileName, double step)
        {
            // The values are parsed as integers, so text that is not an integer throws
            // FormatException here.
            int Step = Convert.ToInt32(GetDiverPrevValue("step"));
            int Delay = Convert.ToInt32(GetDiverPrevValue("delay"));
            int Time = Convert.ToInt32(GetDiverPrevValue("time"));



            if (Data.Count == 0)
                throw new GDFException("Файл не содержит записей данных");
            // The file is created only after the empty-data check, so an empty source throws
            // before any output exists.
            GDTWriter GDF = new GDTWriter(gdtFileName, Info.Name);
            if (Info.ArrayDimention == 0)
            {
                GDF.Params.Format = 1;
                GDF.Params.Begin = 0;
                GDF.Params.End = 0;
                GDF.Params.Delta = 0;
            }
            else
            {
                // Example: delay 10, time 500, step 2 gives Begin 10, End 509 and Delta 2, so End
                // minus Begin plus one equals time.
                GDF.Params.Format = 3;
                GDF.Params.Begin = Delay;
                GDF.Params.End = Delay + Time - 1;
                GDF.Params.Delta = Step;
            }
            GDF.Params.Step = step;
            GDF.SetStartDepth(MinDepth);
            GDF.DirectionUp = false;

            // Number of grid points including both ends; e.g. depths 100 to 110 at step 0.2 give
            // 50 + 1 = 51.
            int num_depth = (int)((MaxDepth - MinDepth) / step) + 1;

            GDF.Start_Record();
            for (int i = 0; i < num_depth; i++)
            {
                // The grid depth is read from GDF.Params.Foot after SetStartDepth(MinDepth), and
                // the nearest frame supplies the value.
                int ind = GetDepthIndex((float)GDF.Params.Foot);
                if (Info.ArrayDimention == 0)
                {
                    GDF.WriteData((double)GetFloatData(Data[ind], Info));
                }
                else
                {
                    // Array channels are copied as raw bytes from their offset and length in the
                    // frame, with no conversion.
                    GDF.WriteData(Data[ind], (int)Info.Position, Info.DataSize);
                }
            }
            GDF.Stop_Record();
            GDF.WriteParamData();
        }
        #endregion
    }




}
