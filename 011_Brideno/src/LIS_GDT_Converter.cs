using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using DlisStudio.TapeDump;

namespace Brideno
{
    #region [COM INTERFACE]

    [ComVisible(true)]
    public interface ILIS_GDT_Converter
    {
        /// <summary>
        /// Late-bound COM clients call members by these dispatch IDs, so each must stay unique
        /// within this interface and keep its number.
        /// </summary>
        [DispId(2)]
        int StartWaveMks { get; set; }
        [DispId(3)]
        int Delta { get; set; }
        [DispId(4)]
        int CodePage { get; set; }

        [DispId(5)]
        float LisNullValue { get; set; }


        [DispId(6)]
        string[] ConvertLisToGDT(LISReader LIS_Reader, string DestPath, List<string> Mnemonics);


        /// <summary>
        /// COM has no overloading, so each ConvertGDTToLIS overload needs its own dispatch ID; the
        /// type library exports one of them under a suffixed name.
        /// </summary>
        [DispId(7)]
        void ConvertGDTToLIS(string LisFileName, List<string> files);
        [DispId(8)]
        void ConvertGDTToLIS(string LisFileName);

        [DispId(9)]
        void Add_GTD_Files(List<string> list);

        [DispId(10)]
        string[] ConvertLisToGdt(string fileName, string path);

        /// <summary>
        /// The files argument is typed as object so a COM caller can pass it as a variant.
        /// </summary>
        [DispId(11)]
        void ConvertGdtToLis(string lisFileName, object files);    
    }

    #endregion


    /// <summary>
    /// Наследуется от ILIS_GDT_Converter, обеспечивая работу через COM интерфейс
    /// </summary>
    [ComVisible(true)]
    public class LIS_GDT_Converter:ILIS_GDT_Converter
    {

        public int StartWaveMks { get; set; }
        public int Delta { get; set; }
        public int CodePage { get; set; }
        public double LIS_Roof, LIS_Foot;

        /// <summary>
        /// No constructor assigns this, so it stays null until a caller sets it.
        /// </summary>
        public List<GDTReader> GDTReaders;

  
        [GlobalizedCategory("LIS")]
        [GDisplayName("Код отсутствия значения")]
        public float LisNullValue { get; set; }

        /// <summary>
        /// Конвертировать LIS в GDT
        /// </summary>
        /// <param name="LIS_Reader"></param>
        /// <param name="DestPath">Путь для сохранения GDT</param>
        /// <param name="Mnemonics">Мнемоники для конвертации</param>
        /// <returns>Возвращает список созданных файлов</returns>
        public string[] ConvertLisToGDT(LISReader LIS_Reader, string DestPath, List<string> Mnemonics)
        {
            return null;
        }

        /// <summary>
        /// Конвертировать GDT в LIS
        /// </summary>
        /// <param name="LisFileName">Имя и путь сохранения LIS файла</param>
        /// <param name="files">список пар файлов gdt(zero depth, samp)</param>
        public void ConvertGDTToLIS(string LisFileName, List<string> files)
        {
        }

        /// <summary>
        /// Конвертировать GDT в LIS
        /// </summary>
        /// <param name="LisFileName">Имя и путь сохранения LIS файла</param>
        public void ConvertGDTToLIS(string LisFileName)
        {
        }

        public void Add_GTD_Files(List<string> list)
        {
        }

        #region ILIS_GDT_Converter Members


        public string[] ConvertLisToGdt(string fileName, string path)
        {
            return null;
        }

        #endregion

        #region ILIS_GDT_Converter Members


        public void ConvertGdtToLis(string lisFileName, object files)
        {
        }

        #endregion
    }

    /// <summary>
    /// Универсальная ошибка LIS
    /// </summary>
    public class LISException : Exception
    {

    }
}
