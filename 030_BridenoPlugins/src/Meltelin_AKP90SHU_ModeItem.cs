/*
 * Each mode item pairs a Meltelin_AKP90SHU_Mode value with its display name. The full set is built
 * once into a static array. CmdCode adds the enum's integer value to 6224, for example a value of
 * 1 gives 6225.
 */
using System;
using System.Linq;

namespace Brideno.Plugins
{
    public class Meltelin_AKP90SHU_ModeItem
    {
        private static Meltelin_AKP90SHU_ModeItem[] GetAllModes()
        {
            // GetEnumValues lists values sorted by their underlying value, so Modes follows
            // numeric order with one item per value.
            return ((Enum)Meltelin_AKP90SHU_Mode.S1).GetType().GetEnumValues().Cast<Meltelin_AKP90SHU_Mode>().Select<Meltelin_AKP90SHU_Mode, Meltelin_AKP90SHU_ModeItem>((Func<Meltelin_AKP90SHU_Mode, Meltelin_AKP90SHU_ModeItem>)(m => new Meltelin_AKP90SHU_ModeItem() { Mode = m, Name = EnumTypeConverter.GetEnumName((object)m) })).ToArray<Meltelin_AKP90SHU_ModeItem>();
        }

        public static Meltelin_AKP90SHU_ModeItem[] Modes { get; } = Meltelin_AKP90SHU_ModeItem.GetAllModes();

        public Meltelin_AKP90SHU_Mode Mode { get; set; }

        public string Name { get; set; }

        public override string ToString()
        {
            return this.Name;
        }

        public int CmdCode
        {
            get
            {
                return 6224 + (int)this.Mode;
            }
        }
    }
}
