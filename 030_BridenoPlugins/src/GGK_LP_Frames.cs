using Brideno;
using System.Collections.Generic;

namespace Brideno.Plugins
{
    /// <summary>
    /// Хранит набор "ГГК-ЛП фреймов"
    /// </summary>
    public class GGK_LP_Frames : List<GGK_LP_Frame>
    {
        /// <summary>
        /// Starts empty; frames are added through the list methods.
        /// </summary>
        public GGK_LP_Frames() { }
    }
}
