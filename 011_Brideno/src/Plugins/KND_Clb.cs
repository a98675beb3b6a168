namespace Brideno.Plugins
{
    /// <summary>
    /// Проба регистратора КНД-Клб
    /// </summary>
    public class KND_Clb : XmlSerrializedObject
    {
        /// <summary>
        /// Усилия
        /// </summary>
        double force;
        /// <summary>
        /// Расстояние
        /// </summary>
        double distance;
        /// <summary>
        /// Время от начала с поправкой на НУ
        /// </summary>
        double correctedTime;
        /// <summary>
        /// Ход штока
        /// </summary>
        double rodStroke;
        /// <summary>
        /// Вход
        /// </summary>
        double input;
        /// <summary>
        /// Выход свободного конца элемента № 0
        /// </summary>
        double output0;
        /// <summary>
        /// Выход свободного конца элемента № 1
        /// </summary>
        double output1;
        /// <summary>
        /// Время от начала в часах
        /// </summary>
        double hours;
        /// <summary>
        /// Смещение двигательной головки
        /// </summary>
        double headOffset;
        /// <summary>
        /// усилие
        /// </summary>
        public double n
        {
            // Reads give 0 and writes are dropped. The fields above never reach XML through this
            // property.
            get { return 0; }
            set {  }
        }
        /// <summary>
        /// расстояние
        /// </summary>
        public double Km
        {
            // Always 0. Assignments are discarded.
            get { return 0; }
            set {  }
        }
        /// <summary>
        /// время от начала с поправкой на НУ
        /// </summary>
        public double Kmt
        {
            // Always 0 whatever is assigned.
            get { return 0; }
            set {  }
        }
        /// <summary>
        /// ход штока нагрузочного блока с поправкой на НУ
        /// </summary>
        public double Bk_n
        {
            // Always 0, and the setter keeps nothing.
            get { return 0; }
            set {  }
        }
        /// <summary>
        /// время от начала
        /// </summary>
        public double Bk_t
        {
            // Always 0, and the setter ignores the value.
            get { return 0; }
            set { }
        }
        /// <summary>
        /// вход
        /// </summary>
        public double By
        {
            // Always 0, and set has no effect.
            get { return 0; }
            set { }
        }
        /// <summary>
        /// выход свободного конца элемента № 0
        /// </summary>
        public double Bd
        {
            // Always 0, and set has no effect.
            get { return 0; }
            set { }
        }
        /// <summary>
        /// выход свободного конца элемента № 1
        /// </summary>
        public double tМ
        {
            // Always 0, and set is ignored.
            get { return 0; }
            set { }
        }
        /// <summary>
        /// время от начала в часах
        /// </summary>
        public double tБГ
        {
            // Always 0, and set is ignored.
            get { return 0; }
            set { }
        }
        /// <summary>
        /// Текстовое представление
        /// </summary>
        /// <returns></returns>
        public string ToTxt()
        {
            // Always null, so callers must handle null text.
            return null;
        }
        public override XmlSerrializedObject CreateNew()
        {
            // Returns null, not a new instance, so the result needs a null check.
            return null;
        }
    }
}
