/*
 * XML-serializable holder for a list of strings. CreateNew returns a blank instance whose List
 * stays null until it is assigned.
 */
namespace Brideno.UpdateService {
    public class PlanshetList : Brideno.XmlSerrializedObject {
        public System.Collections.Generic.List<string> List { get; set; }
        public override string FileFilter => "";
        public override string DefaultDir => "";
        public override Brideno.XmlSerrializedObject CreateNew() {
            return new PlanshetList();
        }
        public override string EditorCaption => "";
    }
}
