/*
 * Declares three attributes with no logic of their own; only the third carries data, an editor
 * name string, for the code that reads them.
 */
using System;
using MongoDB.Bson;

namespace Brideno
{
    public class BigStringEditorAttribute : Attribute
    {
        public BigStringEditorAttribute()
        {
        }        
    }

    public class ExpandableObjectAttribute : Attribute
    {
        public ExpandableObjectAttribute()
        {
        }        
    }

    public class CustomPropertyGridEditorAttribue : Attribute
    {
        public CustomPropertyGridEditorAttribue()
        {
        }
        public string EditorName { get; set; }
    }
}
