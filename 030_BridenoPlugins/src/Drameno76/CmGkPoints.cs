using System.IO;

namespace Brideno.Plugins.Drameno76
{
    /// <summary>
    /// Данные налёта фона ЦМ110 
    /// - время
    /// - мощность дозы фона
    /// - резерв емкости аккумулятора 
    /// </summary>
    /// <remarks>
    /// Вид записи:
    /// дата/время
    /// 2 байта: число точек в записи
    /// 9 точек, каждая - два поплавка
    /// поплавок: мощность дозы фона
    /// поплавок: резерв емкости свинцового аккумулятора
    /// </remarks>
    public class CmGkPoints : CmPoints
    {
        private float g_gammaDoseRate;
        /// <summary>
        /// Мощность дозы фона
        /// </summary>
        public float radiationBackground
        {
            get { return g_gammaDoseRate; }
            set { g_gammaDoseRate = value; }
        }

        private float g_reserve;
        /// <summary>
        /// Резерв емкости свинцового аккумулятора
        /// </summary>
        public float reserve
        {
            get { return g_reserve; }
            set { g_reserve = value; }
        }

        /// <summary>
        /// Читает данные налёта из потока
        /// </summary>
        /// <param name="br"></param>
        public void Read(BinaryReader br)
        {
            // Fields are read strictly in flash order; reordering any read shifts every later
            // value.
            Date = ReadDate(br);
            // The stored count is kept as read, but the loop below always reads 9 points
            // regardless of it.
            Count = br.ReadUInt16();
            // Each point is two 4-byte floats, so the loop consumes 72 bytes; the background and
            // reserve follow right after.
            for (int i = 0; i < 9; i++)
            {
                float x = br.ReadSingle();
                float y = br.ReadSingle();
                // Points holds one two-element array per point, so 9 entries are added on every
                // call.
                this.Points.Add(new float[2] { x, y });
            }
            radiationBackground = br.ReadSingle();
            reserve = br.ReadSingle();
        }
    }
}
