using Brideno;


namespace Brideno.Plugins
{
    /// <summary>
    /// Вспомогательный расширенный класс, поддерживающий информацию об одном кадре спектра плюс некоторые функции,
    /// основаннные на обработке данных спектра
    /// </summary>
	public class GGK_LP_Frame
	{
		/// <summary>
    	/// Размер спектра
    	/// </summary>
        public const int SpecSize = 512;
        /// <summary>
    	/// Массив с информацией спектра кадра
    	/// </summary>
        public float[] Spec { get; set; }
        public double BZ { get; set; }
        public double MZ { get; set; }
        public double D { get; set; }
        /// <summary>
    	/// Сумма спектра в каналах 28..60
    	/// </summary>
        public double Np
        {
            get
            {
                // End index is exclusive, so 61 covers channels 28 through 60 inclusive, that is
                // 33 channels.
                return this.GetIntSum(28, 61);
            }
        }
        /// <summary>
    	/// Сумма спектра в каналах 100..364
    	/// </summary>
        public double Nc
        {
            get
            {
                // End index is exclusive, so 365 covers channels 100 through 364, that is 265
                // channels.
                return this.GetIntSum(100, 365);
            }
        }
        /// <summary>
        /// Возвращает сумму значений спектра из указанного диапазона каналов
        /// </summary>
        public double GetIntSum(int p1, int p2)
        {
            double sum = 0.0;
            // Any out-of-range bound, or a null spectrum, gives 0 rather than an exception or a
            // partial sum. A spectrum shorter than 365 channels therefore reports Nc as 0.
            if (this.Spec != null)
            {
                if (p1 < this.Spec.Length)
                {
                    if (p2 <= this.Spec.Length)
                    {
                        if (p1 >= 0)
                        {
                            if (p2 >= 0)
                            {
                                // When p1 is not below p2 the loop does not run and the sum is 0.
                                for (int i = p1; i < p2; i++)
                                {
                                    sum += (double)this.Spec[i];
                                }
                            }
                        }
                    }
                }
            }
            return sum;
        }
        /// <summary>
        /// Конструктор
        /// </summary>
        public GGK_LP_Frame() : base()
        {
        }
	}
}
