/*
 * Attaches custom property editors to message types by passing each triple of target type,
 * property name and editor type to PropertyOverridingUtil.SetUITypeEditorToProperty, all from one
 * static method with no return value. The first group targets properties declared on
 * ELinkReport7MsgProrotype and ORTConfirm3. Later groups reach nested types through the static
 * typeOf_ fields, or through GetElementType on those fields. The last group covers
 * ORTConfirm3.Line and the serial-picking types. The calls run one after another in source order,
 * and no state is shared between them beyond the types passed in.
 */
using Brideno.ProductData;
using Brideno.WinForms.CustomizeUITypeEditors;
using Brideno.WinForms;
using System.Runtime.CompilerServices;

namespace Brideno
{
    /// <summary>
    /// Declared abstract with only static members, so it is never instantiated. Callers use
    /// UIPropertiesUtil.SetProperties directly.
    /// </summary>
    public abstract class UIPropertiesUtil
    {
        private  static UIPropertiesUtil _instance;
        /// <summary>
        /// NoInlining makes the JIT keep SetProperties as its own stack frame instead of merging it
        /// into the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetProperties()
        {
            // Each call pairs the first argument's type with a property name. nameof turns that
            // name into a plain string at compile time, so renaming a property also updates the
            // name passed here.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(ELinkReport7MsgProrotype), nameof(ELinkReport7MsgProrotype.Points), typeof(MessagePointCollectionEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(ELinkReport7MsgProrotype), nameof(ELinkReport7MsgProrotype.TimeExtensionCollection), typeof(MessageTimeExtensionCollectionEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(ELinkReport7MsgProrotype), nameof(ELinkReport7MsgProrotype.Dates), typeof(MessageDateCollectionEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(ELinkReport7MsgProrotype), nameof(ELinkReport7MsgProrotype.TransHeader), typeof(MessageTransHeaderEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(ELinkReport7MsgProrotype), nameof(ELinkReport7MsgProrotype.RefDataPart), typeof(MessageRefDataPartEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(ELinkReport7MsgProrotype), nameof(ELinkReport7MsgProrotype.BasicPricing), typeof(MessageBasicPricingEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(ELinkReport7MsgProrotype), nameof(ELinkReport7MsgProrotype.DetailPricing), typeof(MessageDetailPricingEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(ELinkReport7MsgProrotype), nameof(ELinkReport7MsgProrotype.QTY), typeof(MessageQTYEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(ELinkReport7MsgProrotype), nameof(ELinkReport7MsgProrotype.MaxCancelDays), typeof(MessageMaxCancelDaysEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(ELinkReport7MsgProrotype), nameof(ELinkReport7MsgProrotype.AFFTPInfo), typeof(MessageAFFTPInfoEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(ELinkReport7MsgProrotype), nameof(ELinkReport7MsgProrotype.AFLOS), typeof(MessageAFLOSEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(ELinkReport7MsgProrotype), nameof(ELinkReport7MsgProrotype.AFIssueItem), typeof(MessageAFIssueItemEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(ELinkReport7MsgProrotype), nameof(ELinkReport7MsgProrotype.AFProduct), typeof(MessageAFProductEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(ELinkReport7MsgProrotype), nameof(ELinkReport7MsgProrotype.ShowFreeGoodsDiscount), typeof(MessageShowFreeGoodsDiscountEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(ELinkReport7MsgProrotype), nameof(ELinkReport7MsgProrotype.OrderSpecificCustomerInfo), typeof(OrderSpecificCustomerInfoEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(ELinkReport7MsgProrotype), nameof(ELinkReport7MsgProrotype.ShowDiscount), typeof(ShowDiscountEditor));
            // The ORTConfirm3 group follows the same pattern. Each editor type is tied to one
            // property name on ORTConfirm3.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(ORTConfirm3), nameof(ORTConfirm3.lines), typeof(ORTConfirm3LineEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(ORTConfirm3), nameof(ORTConfirm3.OrderNr), typeof(ORTConfirm3OrderNrEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(ORTConfirm3), nameof(ORTConfirm3.Litas.KonecKundID), typeof(ORTConfirm3KonecKundIDEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(ORTConfirm3), nameof(ORTConfirm3.Litas.AktiviniTelpID), typeof(ORTConfirm3AktiviniTelpIDEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(ORTConfirm3), nameof(ORTConfirm3.Litas.AdrID), typeof(ORTConfirm3AdrIDEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(ORTConfirm3), nameof(ORTConfirm3.Litas.Via), typeof(ORTConfirm3ViaEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(ORTConfirm3), nameof(ORTConfirm3.other), typeof(ORTConfirm3OtherEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(ELinkReport7MsgProrotype.typeOf_Dates, nameof(ELinkReport7MsgProrotype.Dates), typeof(MessageDateCollectionEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(ELinkReport7MsgProrotype.typeOf_Points, nameof(ELinkReport7MsgProrotype.Points), typeof(MessagePointCollectionEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(ELinkReport7MsgProrotype.typeOf_TimeExtensionCollection, nameof(ELinkReport7MsgProrotype.TimeExtensionCollection), typeof(MessageTimeExtensionCollectionEditor));
            // GetElementType returns the item type only when typeOf_Dates holds an array type, and
            // null otherwise. These registrations therefore reach the properties of each element,
            // such as DateType and Date on an item in Dates.
            PropertyOverridingUtil.SetUITypeEditorToProperty(ELinkReport7MsgProrotype.typeOf_Dates.GetElementType(), nameof(ELinkReport7MsgProrotype.Date.DateType), typeof(MessageDateQualifierDropDownControl));
            PropertyOverridingUtil.SetUITypeEditorToProperty(ELinkReport7MsgProrotype.typeOf_Dates.GetElementType(), nameof(ELinkReport7MsgProrotype.Date.Date), typeof(MessageDateValueDropDownControl));
            // Same element-type pattern for Points, giving PointType and PointReference per-item
            // drop-down editors.
            PropertyOverridingUtil.SetUITypeEditorToProperty(ELinkReport7MsgProrotype.typeOf_Points.GetElementType(), nameof(ELinkReport7MsgProrotype.Point.PointType), typeof(MessagePointQualifierDropDownControl));
            PropertyOverridingUtil.SetUITypeEditorToProperty(ELinkReport7MsgProrotype.typeOf_Points.GetElementType(), nameof(ELinkReport7MsgProrotype.Point.PointReference), typeof(MessagePointValueDropDownControl));
            // Same pattern again for the time extension collection's element type, covering
            // qualifier and value.
            PropertyOverridingUtil.SetUITypeEditorToProperty(ELinkReport7MsgProrotype.typeOf_TimeExtensionCollection.GetElementType(), nameof(ELinkReport7MsgProrotype.TimeExtension.TimeExtQualifier), typeof(MessageTimeExtQualifierDropDownControl));
            PropertyOverridingUtil.SetUITypeEditorToProperty(ELinkReport7MsgProrotype.typeOf_TimeExtensionCollection.GetElementType(), nameof(ELinkReport7MsgProrotype.TimeExtension.TimeExtValue), typeof(MessageTimeExtValueDropDownControl));
            // These target the type stored in typeOf_TransHeader, so the drop-downs apply to that
            // header type's own properties. nameof still yields only the final member name, for
            // example "DueDate".
            PropertyOverridingUtil.SetUITypeEditorToProperty(ELinkReport7MsgProrotype.typeOf_TransHeader, nameof(ELinkReport7MsgProrotype.TransHeader.TransactionType), typeof(MessageTransactionTypeDropDownControl));
            PropertyOverridingUtil.SetUITypeEditorToProperty(ELinkReport7MsgProrotype.typeOf_TransHeader, nameof(ELinkReport7MsgProrotype.TransHeader.TransactionSetPurposeCode), typeof(MessageTransactionPurposeCodeDropDownControl));
            PropertyOverridingUtil.SetUITypeEditorToProperty(ELinkReport7MsgProrotype.typeOf_TransHeader, nameof(ELinkReport7MsgProrotype.TransHeader.DueDate), typeof(MessageDueDateDropDownControl));
            PropertyOverridingUtil.SetUITypeEditorToProperty(ELinkReport7MsgProrotype.typeOf_TransHeader, nameof(ELinkReport7MsgProrotype.WarningMessages), typeof(MessageWarningMessagesEditor));
            // Each of the next four calls targets one nested part type and registers a drop-down
            // for that part's qualifier or code property.
            PropertyOverridingUtil.SetUITypeEditorToProperty(ELinkReport7MsgProrotype.typeOf_BasicPricing, nameof(ELinkReport7MsgProrotype.BasicPricing.PricingConditionQualifier), typeof(MessagePricingConditionQualifierDropDownControl));
            PropertyOverridingUtil.SetUITypeEditorToProperty(ELinkReport7MsgProrotype.typeOf_DetailPricing, nameof(ELinkReport7MsgProrotype.DetailPricing.PriceQualifier), typeof(MessageDetailPriceQualifierDropDownControl));
            PropertyOverridingUtil.SetUITypeEditorToProperty(ELinkReport7MsgProrotype.typeOf_QTY, nameof(ELinkReport7MsgProrotype.QTY.QtyQualifier), typeof(MessageQtyQualifierDropDownControl));
            PropertyOverridingUtil.SetUITypeEditorToProperty(ELinkReport7MsgProrotype.typeOf_MaxCancelDays, nameof(ELinkReport7MsgProrotype.MaxCancelDays.MaxCancelDaysCode), typeof(MessageMaxCancelDaysCodeDropDownControl));
            PropertyOverridingUtil.SetUITypeEditorToProperty(ELinkReport7MsgProrotype.typeOf_Points, nameof(ELinkReport7MsgProrotype.Point.PointReference), typeof(MessagePointValueDropDownControl));
            PropertyOverridingUtil.SetUITypeEditorToProperty(ORTConfirm3.typeOf_lines, nameof(ORTConfirm3.lines), typeof(ORTConfirm3LineEditor));
            // Editors for properties of each ORTConfirm3.Line, written with typeof because Line is
            // a nested type reachable directly.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(ORTConfirm3.Line), nameof(ORTConfirm3.Line.TransportNr), typeof(ORTConfirm3TransportNrEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(ORTConfirm3.Line), nameof(ORTConfirm3.Line.pickedItems), typeof(ORTConfirm3PickedItemsEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(ORTConfirm3.Line), nameof(ORTConfirm3.Line.PFaktDetails), typeof(ORTConfirm3PFaktDetailsEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(ORTConfirm3.Line), nameof(ORTConfirm3.Line.ExcDNI), typeof(ORTConfirm3ExcDNIEditor));
            // Attaches the serials editor to the serials property of each SerialPickedResult
            // inside SerialsPickedResponse.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(SerialsPickedResponse.SerialPickedResult), nameof(SerialsPickedResponse.SerialPickedResult.serials), typeof(SerialPickedSerialsEditor));
            // PickedSerials is a type nested inside the editor class SerialPickedSerialsEditor.
            // Its NoPrint and otherTags properties get their own editors here.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(SerialPickedSerialsEditor.PickedSerials), nameof(SerialPickedSerialsEditor.PickedSerials.NoPrint), typeof(SerialPickedSerialsNoPrintEditor));
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(SerialPickedSerialsEditor.PickedSerials), nameof(SerialPickedSerialsEditor.PickedSerials.otherTags), typeof(SerialPickedSerialsOtherTagsEditor));
            // Here the property name is the string literal "OtherInfo" rather than nameof, so the
            // compiler does not check that PFaktDetail has a property of that name.
            PropertyOverridingUtil.SetUITypeEditorToProperty(typeof(ELinkReport7MsgProrotype.PFaktDetail), "OtherInfo", typeof(MessagePFaktDetailOtherInfoEditor));
        }

    }
}
