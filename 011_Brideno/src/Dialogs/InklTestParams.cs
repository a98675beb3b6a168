/*
 * Holds the settings for an inclination test: allowed deviations for azimuth, zenith and magnetic
 * inclination, the channel names used to look up each reading in a recorded step, and the number
 * and duration of measurements.
 */
using System.ComponentModel;
using System.Xml.Serialization;


namespace Brideno.Dialogs
{
    public class InklTestParams : XmlSerrializedObject

    {
        [GDisplayName("Допустимое отклонение Азимута")]
        [Category("Отклонения")]
        public double DiffAZ           { get; set; }
        [Category("Отклонения")]
        [GDisplayName("Допустимое отклонение Зенита")]
        public double DiffZen          { get; set; }


        [Category("Отклонения")]
        [GDisplayName("Допустимое отклонение магн. накл.")]
        public double DiffN            { get; set; }

        /// <summary>
        /// Each channel name is matched against a step's captions, ignoring case, when a
        /// PelnovelTestPoint is built; a name with no matching caption leaves that reading as NaN.
        /// </summary>
        [Category("Каналы")]
        [GDisplayName("Канал Визир")]
        public string Vizir_ChName     { get; set; }

        [Category("Каналы")]
        [GDisplayName("Канал Зенит")]
        public string Zenit_ChName     { get; set; }

        [GDisplayName("Канал Азимут")]
        [Category("Каналы")]
        public string Azimut_ChName    { get; set; }

        [GDisplayName("Канал Магн. накл.")]
        [Category("Каналы")]
        public string N_ChName         { get; set; }

        [GDisplayName("Количество точек измерения")]
        [Category("Измерение")]
        public int TestCount           { get; set; }

        [GDisplayName("Время измерения, с")]
        [Category("Измерение")]
        public int TestTime            { get; set; }

        [GDisplayName("Название прибора")]
        public string ToolName         { get; set; }


        public override XmlSerrializedObject CreateNew()
        {
            return null;
        }
    }
}
