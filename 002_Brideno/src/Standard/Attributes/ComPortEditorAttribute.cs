/*
 * Declares two attribute types with no members or data, so applying either one only marks its
 * target.
 */
using System;

namespace Brideno.Standard.Attributes
{
    public class ComPortEditorAttribute : Attribute
    {
        public ComPortEditorAttribute()
        {

        }
    }

    public class FolderSelectEditorAttribute : Attribute 
    {
        public FolderSelectEditorAttribute() { }
    }
}
