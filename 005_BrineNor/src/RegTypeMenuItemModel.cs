/*
 * A menu entry for one registrator type. It is checked while the shared configuration's type
 * equals it, and labelled with the enum value's display name.
 */
namespace BrineNor
{
    using Brideno;

    public class RegTypeMenuItemModel : CheckableMenuItemModel
    {
        public RegistratorType RegType { get; set; }

        public override bool IsSelected => Brideno.Reg3Config.Instance.RegType == this.RegType;

        public override string ToString() => EnumTypeConverter.GetEnumName(RegType);
    }
}
