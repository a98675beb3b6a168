/*
 * Motor states with Description display text; X is 0, the default, and its text marks the state as
 * undetermined.
 */
using System.ComponentModel;

namespace Brideno.Plugins
{
    public enum MeltelinMotorSate
    {
        [Description("Не определено")]
        X,
        [Description("Закрытие")]
        Closing,
        [Description("Раскрытие")]
        Opening,
        [Description("Выключен")]
        OFF
    }
}
