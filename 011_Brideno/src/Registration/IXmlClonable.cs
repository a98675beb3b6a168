namespace Brideno.Registration
{
    /// <summary>
    /// Интерфейс перегрузки только клонирования (для классов конфигурации, которые нужно только скопировать)
    /// </summary>
    public interface IXmlClonable
    {
        /// <summary>
        /// Implementers return a copy of themselves; nothing beyond cloning is required.
        /// </summary>
        IXmlClonable Clone();
    }
}
