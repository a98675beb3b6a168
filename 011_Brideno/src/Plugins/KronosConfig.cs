namespace Brideno.Plugins
{
    /// <summary>
    /// Конфиг для прибора Кронос
    /// </summary>
    public class KronosConfig : XmlSerrializedObject
    {
        int _sku_u;
        /// <summary>
        /// Напряжение на терминале, для перевод показаний в сопротивлении изоляции
        /// </summary>
        public int SKU_U
        {
                get {return _sku_u;}
            set {_sku_u=value;}
        }

        int _sku_i;
        /// <summary>
        /// Ток на терминале, для перевод показаний в сопротивлении изоляции
        /// </summary>
        public int SKU_I
        {
            get {return _sku_i;}
            set {_sku_i=value;}
        }

        int _kronosI;
        /// <summary>
        /// Ток прибора
        /// </summary>
        public int KronosI
        {
            get {return _kronosI;}
            set {_kronosI=value;}
        }

        bool _noDiv;
        /// <summary>
        /// Если значение истинно, то значения сопротивления изоляции записываются во временную БД Brideno без коэффициента 1000
        /// Найден экспериментально.
        /// </summary>
        public bool NoDiv
        {
            get {return _noDiv;}
            set {_noDiv=value;}
        }

        decimal _zk_3;
        /// <summary>
        /// Коэффициент Ztt для расчета сечения в 3-х проводнике экрана
        /// </summary>
        public decimal ZK3 
        {
            get {return _zk_3;}
            set {_zk_3=value;}
        }

        decimal _zk_12;
        /// <summary>
        /// Коэффициент Ztt для расчета сечения в одном проводнике
        /// </summary>
        public decimal ZK12 
        {
            get {return _zk_12;}
            set {_zk_12=value;}
        }

        /// <summary>
        /// These are the defaults for a fresh config. The backing fields are set directly, so any
        /// later setter logic would not run here.
        /// </summary>
        public override XmlSerrializedObject CreateNew()
        {
            KronosConfig kc = new KronosConfig();
            kc._kronosI = 100;
            kc._sku_i = 100;
            kc._sku_u = 980;
            // True by default, so insulation resistance values are stored without the factor of
            // 1000.
            kc._noDiv = true;
            kc._zk_12 = 16;
            // The m suffix is needed because ZK3 is decimal; a plain 2.8 is a double literal and
            // would not compile here.
            kc._zk_3 = 2.8m;
            return kc;
        }
    }
}
