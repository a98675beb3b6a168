using Brideno;

namespace Brideno.Dialogs
{
  /// <summary>
  /// Settings for the inclinometer test, saved as XML per planshet. Each tolerance is a strict
  /// upper bound on the max-minus-min spread of the position averages. TestCount is the number of
  /// positions, and TestTime is the seconds per position; TestTime must be at least 1.
  /// </summary>
  public  class InklTestParams:XmlSerrializedObject
    {
        /// <summary>
        /// Returns an instance that carries the defaults below.
        /// </summary>
        public override XmlSerrializedObject CreateNew()
        {
            return new InklTestParams();
        }

        /// <summary>
        /// Допустимое отклонение азимута
        /// </summary>
        [System.ComponentModel.Category("Отклонения")]
        [GDisplayName("Допустимое отклонение Азимута")]
        public double DiffAZ { get; set; } = 2;

        /// <summary>
        /// Допустимое отклонение зенита
        /// </summary>
        [System.ComponentModel.Category("Отклонения")]
        [GDisplayName("Допустимое отклонение Зенита")]
        public double DiffZen { get; set; } = 0.3;
        /// <summary>
        /// Допустимое отклонение магнитного наклонения
        /// </summary>
        [System.ComponentModel.Category("Отклонения")]

        [GDisplayName("Допустимое отклонение магн. накл.")]
        public double DiffN { get; set; } = 1;


        /// <summary>
        /// Имя канала визира
        /// </summary>
        [System.ComponentModel.Category("Каналы")]

        [GDisplayName("Канал Визир")]
        public string Vizir_ChName { get; set; } = "cur_vizir";

        /// <summary>
        /// Имя канала зенита
        /// </summary>
        [System.ComponentModel.Category("Каналы")]

        [GDisplayName("Канал Зенит")]
        public string Zenit_ChName { get; set; } = "cur_zenit";

        /// <summary>
        /// Имя канала азимута
        /// </summary>
        [System.ComponentModel.Category("Каналы")]

        [GDisplayName("Канал Азимут")]
        public string Azimut_ChName { get; set; } = "cur_azimut";

        /// <summary>
        /// Имя канала магн. накл.
        /// </summary>
        [System.ComponentModel.Category("Каналы")]

        [GDisplayName("Канал Магн. накл.")]
        public string N_ChName { get; set; } = "cur_mag_nakl";

        /// <summary>
        /// Количество точек измерения
        /// </summary>
        [System.ComponentModel.Category("Измерение")]

        [GDisplayName("Количество точек измерения")]
        public int TestCount { get; set; } = 4;

        /// <summary>
        /// Время тестирования.
        /// </summary>
        [System.ComponentModel.Category("Измерение")]

        [GDisplayName("Время измерения, с")]
        public int TestTime { get; set; } = 5;

        /// <summary>
        /// Blank keeps the name taken from the planshet. A non-blank value names the report file
        /// and is used to look up the tool number.
        /// </summary>
        [GDisplayName("Название прибора")]
        public string ToolName { get; set; } = "";
    }
}
