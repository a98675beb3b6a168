/*
 * Subclass of KaskadTM that adds only a static instance field and an empty constructor, so all its
 * behaviour comes from KaskadTM.
 */
using Brideno.Registration;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
    public class KaskadTM_PTK : KaskadTM
    {
        #region static variables

        internal static KaskadTM_PTK instance;

        #endregion

        #region constructor

        [MethodImpl(MethodImplOptions.NoInlining)]
        public KaskadTM_PTK()
        {
        }

        #endregion
    }
}
