/*
 * Lever, motor and icon states, the first two with display Descriptions. Unlike MeltelinLevState,
 * Open here is 0x01 and Close is 0x02, and the lever states add motion and fault codes up to 0x06.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public enum KaskadLevState
    {
        [Description("Не определено")]X = 0x00,
        [Description("Рычаги раскрыты")]Open = 0x01,
        [Description("Рычаги закрыты")]Close = 0x02,
        [Description("Промежуточное")]Intermidiate = 0x03,
        [Description("Раскрытие")]Opening = 0x04,
        [Description("Закрытие")]Closing = 0x05,
        [Description("Авария")]Problem = 0x06
    }

    /// <summary>
    /// Codes run from 0x00 to 0x07; zero means no data, while undetermined is 0x01.
    /// </summary>
    public enum KaskadMotorState
    {
        [Description("Нет данных")]NoState = 0x00,
        [Description("Не определено")]X = 0x01,
        [Description("Раскрытие")]Opening = 0x02,
        [Description("Закрытие")]Closing = 0x03,
        [Description("Выключен")]OFF = 0x04,
        [Description("Включен")]ON = 0x05,
        [Description("КЗ")]KZ = 0x06,
        [Description("Выключен (выс. напр.)")]HiU = 0x07
    }

    /// <summary>
    /// Implicit values: Up 0, Down 1, None 2, Max 3.
    /// </summary>
    public enum IconState { Up, Down, None, Max }


}
