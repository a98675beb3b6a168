using System.IO;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace Brideno.Registration
{
    //Пункт списка
    public abstract class AsmEntry
    {
        //Общие параметры для произвольного прибора (свойства):

        //длина
        [GDisplayName("Длина, м")]
        [TypeConverter(typeof(NormDecimalConverter))]
        public decimal Length { get; set; }

        //вес
        [TypeConverter(typeof(NormDecimalConverter))]
        [GDisplayName("Вес, кг")]
        public decimal Weight { get; set; }

        //диаметр
        [GDisplayName("Диаметр, мм")]
        [TypeConverter(typeof(NormDecimalConverter))]
        public decimal Diam { get; set; }

        //Изображение прибора
        [GDisplayName("Изображение")]
        public AsmItemPicture Picture { get; set; }

        //Преобразование строкового представления
        public override string ToString()
        {
            // The property grid and any list that binds these items show this text, so each
            // subclass decides the displayed name through GetName.
            return GetName();
        }

        //Получить название сборки/прибора
        public abstract string GetName();
    }

    //Изображение прибора
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class AsmItemPicture
    {
        //Файл изображения при высоте 200% строки. При высоте 100% будет строится 2.холбец!
        [GDisplayName("Файл")]
        [FileSearсh(Path = "Pictures", ShowExt=true, Ext=".png")]
        [Editor(typeof(SelectFileTypeEditor), typeof(UITypeEditor))]
        public string File { get; set; }

        //Файл изображения при высоте 100% строки
        [GDisplayName("Файл (вар. 2)")]
        [FileSearсh(Path = "Pictures", ShowExt = true, Ext = ".png")]
        [Editor(typeof(SelectFileTypeEditor), typeof(UITypeEditor))]
        public string File2 { get; set; }

        //Места рисовки метода
        [GDisplayName("Кривые для отображение точек записи")]
        public string[] Methods { get; set; }

        //Получить файл изображения для определённой ширины
        public string GetFile(int var)
        {
            // Returns null for every value of var, so callers get no file from here whatever width
            // they ask for.
            return null;
        }

        //ToString
        public override string ToString()
        {
            // Shows only File in the grid's collapsed row; File2 and Methods appear only when the
            // row is expanded.
            return File;
        }
    }
}
