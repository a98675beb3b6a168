/*
 * Lever positions with Description display text; X is 0, and so the default, and its text marks
 * the state as undetermined.
 */
using System.ComponentModel;

namespace Brideno.Plugins
{
    public enum MeltelinLevState
    {
        [Description("Не определено")]
        X,
        [Description("Рычаги закрыты")]
        Close,
        [Description("Рычаги раскрыты")]
        Open,
        [Description("Промежуточное")]
        Intermidiate
    }
}
