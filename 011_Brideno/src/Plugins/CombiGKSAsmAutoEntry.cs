using Brideno;
using Brideno.Registration;

namespace Brideno.Plugins
{
    /// <summary>
    /// Заготовка для автоопределения которая получает согласно своему типу другую сборку Спектр-ББ
    /// </summary>
    public class CombiGKSAsmAutoEntry : AsmAutoDetectEntry
    {
        /// <summary>
        /// Подготовка параметров сборки на участке
        /// </summary>
        /// <param name="asmPlt">Внешние установки на участке</param>
        public override void PrepareAsmPlt(Planshet asmPlt)
        {
            // определяем параметры конкретной сборки на которую переходим
            Spectr spectr = asmPlt.Spectrs.Find(delegate(Spectr a) { return object.Equals(a.Name, this.GetType().Name); });
            // The Spectr is looked up by this class's runtime type name, so a subclass needs its
            // own Spectr entry; when none matches, the cast gives null and reading Config throws.
            AsmEntryConfig additionalAsmPltParam = (spectr as IAsmEntry).Config;
            // по признаку Type узнаем куда переходить
            switch (additionalAsmPltParam.Type)
            {
                // идентификатор помещается в ГКС
                case "GKS" :
                    // GKS and SIT both use a data size of 34 and differ only in line number, 7
                    // against 23.
                    asmEntity.Type = "GKS";
                    asmEntity.DataSize = 34;
                    asmEntity.LineNumber = 7;                    
                    break;
                // идентификатор помещается в СИТы
                case "SIT" :
                    // SIT targets line 23 with the same data size as GKS.
                    asmEntity.Type = "SIT";
                    asmEntity.DataSize = 34;
                    asmEntity.LineNumber = 23;
                    // Any other Type value leaves the assembly parameters unchanged.
                    break;
            }
        }
    }
}
