/*
 * Holds a set of AVI compression options behind a property, returns empty strings for the file
 * filter, default directory and editor caption, and creates fresh instances through its factory
 * override.
 */
using AnomalFounder.Avi;
using Brideno;

namespace Brideno.Plugins
{
    public class VideoPluginConfig : XmlSerrializedObject
    {
        public override string FileFilter => "";
        public override string DefaultDir => "";

        private AVICOMPRESSOPTIONS_CLASS options;
        public AVICOMPRESSOPTIONS_CLASS Options { get => options; set => options = value; }

        /// <summary>
        /// The returned instance has had no options assigned, because the constructor leaves the
        /// field untouched.
        /// </summary>
        public override XmlSerrializedObject CreateNew()
        {
            return new VideoPluginConfig();
        }

        public override string EditorCaption => "";

        public VideoPluginConfig()
        {
        }
    }
}
