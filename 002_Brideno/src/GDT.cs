using System;
using System.ComponentModel;
using ICSharpCode.SharpZipLib.Zip;

namespace Brideno
{
    /// <summary>
    /// Графики от времени. Временный ряд D.
    /// </summary>
    [Serializable]
    public abstract class GDT
    {
        /// <summary>
        /// Параметры D. Представление для Property Grid
        ///      /// </summary>
        public class GDTInfo
        {
            /// <summary>
            /// Параметры D.
            /// </summary>
            GDTParams prms;

            /// <summary>
            /// Параметры D.
            /// </summary>
            /// <param name="prms">Параметры временного ряда</param>
            public GDTInfo(GDTParams prms)
            {
                // GDTParams is a struct, so this assignment stores a copy taken when the object is
                // built. Changes the caller later makes to its own GDTParams are not seen here,
                // and every property of this class reads from that snapshot. To show new values,
                // build a new GDTInfo. The properties have getters only, so a property grid shows
                // them as read-only and cannot write back into the parameters. LineColor has no
                // property here, so it does not appear in the grid. Null strings in the parameters
                // are returned as null.
                this.prms = prms;
            }

            /// <summary>
            /// Название
            /// </summary>
            [DisplayName("Название")]
            public string Caption => prms.Caption;
            /// <summary>
            /// Тип
            /// </summary>
            [DisplayName("Тип")]
            public string Type => prms.Type;
            /// <summary>
            /// Еденица измерения
            /// </summary>
            [DisplayName("Еденица изм.")]
            public string Measure => prms.Measure;
            /// <summary>
            /// Формат отображения 1-целый,2-двойной,3-текстовый
            /// </summary>
            [DisplayName("Формат")]
            public int Format => prms.Format;
            /// <summary>
            /// Верхняя граница по глубине
            /// </summary>
            [DisplayName("Кровля")]
            public double Roof => prms.Roof;
            /// <summary>
            /// Нижняя граница по глубине 
            /// </summary>
            [DisplayName("Подошва")]
            public double Foot => prms.Foot;
            /// <summary>
            /// Дискретность по глубине
            /// </summary>
            [DisplayName("Шаг глубины")]
            public double Step => prms.Step;
            /// <summary>
            /// Начало по времени
            /// </summary>
            [DisplayName("Начало по времени")]
            public decimal Begin => prms.Begin;
            /// <summary>
            /// Верхняя граница по времени
            /// </summary>
            [DisplayName("Конец по времени")]
            public decimal End => prms.End;
            /// <summary>
            /// Дискретность по времени
            /// </summary>
            [DisplayName("Шаг по времени")]
            public decimal Delta => prms.Delta;
            /// <summary>
            /// Дата создания
            /// </summary>
            [DisplayName("Дата создания")]
            public string CreateTime => prms.CreateTime;
            /// <summary>
            /// Дата модификации
            /// </summary>
            [DisplayName("Дата изменения")]
            public string ModifyTime => prms.ModifyTime;
            /// <summary>
            /// Источник файл
            /// </summary>
            [DisplayName("Источник")]
            public string SourseFile => prms.SourceFile;
            /// <summary>
            /// Отсутствующий значение
            /// </summary>
            [DisplayName("Отсутствующее значение")]
            public string NullValueStr => prms.NullValueStr;
            /// <summary>
            /// Комментарий
            /// </summary>
            [DisplayName("Примечание")]
            public string Remark => prms.Remark;
        }

        /// <summary>
        /// Параметры временного ряда.
        /// </summary>
        public struct GDTParams
        {
            /// <summary>
            /// Название
            /// </summary>
            public string Caption;
            /// <summary>
            /// Единица измерения.
            /// </summary>
            public string Measure;
            /// <summary>
            /// Формат отображения 1-целый,2-двойной,3-текстовый.
            /// </summary>
            public int Format;
            /// <summary>
            /// Верхняя граница диапазона по глубине.
            /// </summary>
            public double Roof;
            /// <summary>
            /// Нижняя граница диапазона по глубине.
            /// </summary>
            public double Foot;
            /// <summary>
            /// Дискретность по глубине.
            /// </summary>
            public double Step;
            /// <summary>
            /// Начало по времени
            /// </summary>
            public decimal Begin;
            /// <summary>
            /// Конец по времени
            /// </summary>
            public decimal End;
            /// <summary>
            /// Шаг по времени
            /// </summary>
            public decimal Delta;
            /// <summary>
            /// Дата создания.
            /// </summary>
            public string CreateTime;
            /// <summary>
            /// Дата модификации.
            /// </summary>
            public string ModifyTime;
            /// <summary>
            /// Отсутствующие значения
            /// </summary>
            public string NullValueStr;
            /// <summary>
            /// Источник.
            /// </summary>
            public string SourceFile;
            /// <summary>
            /// Комментарий.
            /// </summary>
            public string Remark;
            /// <summary>
            /// Тип (Измеренная/Рассчитанная).
            /// </summary>
            public string Type;
            /// <summary>
            /// Цвет графика.
            /// </summary>
            public int LineColor;
        }
    }
}
