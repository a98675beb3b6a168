using Brideno.Registration;
namespace Brideno.Registrators.Horiz
{
    /// <summary>
    /// Holds one reference point of a run, as its position and the name of the curve it belongs to.
    /// The three points of a run are stored in HorizAsmItem.MethodAsm.
    /// </summary>
    public class HorizAsmMethod
    {
        /// <summary>
        /// Координата отсчета, в метрах от начала паспортизации
        /// </summary>
        private decimal recPoint;

        /// <summary>
        /// Имя привязки
        /// </summary>
        private string name;

        /// <summary>
        /// Координата отсчета, в метрах от начала паспортизации
        /// </summary>
        public decimal RecPoint
        {
            get
            {
                return recPoint;
            }
            set
            {
                recPoint = value;
            }
        }

        /// <summary>
        /// Имя привязки
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
    }
}
