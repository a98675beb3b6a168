/*
 * Holds the AVI compression options of the video plugin as an XmlSerrializedObject and supplies
 * the file filter, default directory and editor caption used when it is edited or stored.
 */
using AnomalFounder.Avi;

namespace Brideno.Plugins
{
    public class VideoPluginConfig : XmlSerrializedObject
    {
        private AVICOMPRESSOPTIONS_CLASS _Options;

        public AVICOMPRESSOPTIONS_CLASS Options
        {
            get
            {
                return _Options;
            }
            set
            {
                _Options = value;
            }
        }

        /// <summary>
        /// Pipe-separated description and pattern pairs: XML files first, then all files.
        /// </summary>
        public override string FileFilter
        {
            [System.Runtime.CompilerServices.MethodImpl(
                  System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return "*.xml|*.xml|Все файлы (*.*)|*.*"; }
        }

        /// <summary>
        /// A relative ".", so the directory is the process's current working directory.
        /// </summary>
        public override string DefaultDir
        {
            [System.Runtime.CompilerServices.MethodImpl(
                  System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return "."; }
        }
        [System.Runtime.CompilerServices.MethodImpl(
              System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override XmlSerrializedObject CreateNew()
        {
            // The copy gets the result of Duplicate instead of the same Options reference; a null
            // _Options stays null in the copy.
            VideoPluginConfig new_config = new VideoPluginConfig();
            if (_Options != null)
                new_config.Options = _Options.Duplicate();

            return new_config;
        }

        public override string EditorCaption
        {
            [System.Runtime.CompilerServices.MethodImpl(
                  System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return "Редактирование параметров";
            }
        }
    }
}
