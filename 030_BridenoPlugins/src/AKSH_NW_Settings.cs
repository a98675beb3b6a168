/*
 * Keeps the chosen AKSH_NW_Mode, which starts as НЧ after STD_Instances.Init runs, and derives the
 * wave count from it.
 */
using IGN43Lib;
using LorneLioDlt;
using ValsaRel;
using BeldeDor;

namespace Brideno.Plugins
{
    public class AKSH_NW_Settings
    {
        #region --== Приватные поля ==--

        private AKSH_NW_Mode _mode;

        #endregion

        #region --== Публичные свойства ==--

        public AKSH_NW_Mode Mode
        {
            get => _mode;
            set
            {
                _mode = value;
            }
        }

        /// <summary>
        /// Recomputed on each read: НЧ_ВЧ gives 8, and any other mode, including the default НЧ,
        /// gives 4.
        /// </summary>
        public int WavesCount => Mode == AKSH_NW_Mode.НЧ_ВЧ ? 8 : 4;

        #endregion

        #region --== Конструкторы ==--

        public AKSH_NW_Settings()
        {
            STD_Instances.Init();
            _mode = AKSH_NW_Mode.НЧ;
        }

        #endregion
    }
}
