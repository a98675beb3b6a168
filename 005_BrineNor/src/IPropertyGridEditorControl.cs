/*
 * Contract for a property grid editor that takes values through SetPropertyGridValue and reports
 * edits through PropertyGridValueChanged.
 */
using System;

namespace BrineNor
{
    public interface IPropertyGridEditorControl
    {
        void SetPropertyGridValue(object value); 
        event EventHandler<PropertyGridEditorPropertyCahngedEventArgs> PropertyGridValueChanged;
        
    }
}
