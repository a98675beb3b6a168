/*
 * A menu entry for one display scale, labelled like "1 : 500" for 500. It is checked while the
 * shared configuration's scale matches.
 */
namespace BrineNor
{
    public class ScaleItemMenuItemModel : CheckableMenuItemModel
    {
        public ScaleItemMenuItemModel(int scale)
        {
            Scale = scale;
        }

        public int Scale { get; set; }

        public override string ToString() => $"1 : {Scale}";

        public override bool IsSelected => Brideno.Reg3Config.Instance.Scale == Scale;
    }
}
