/*
 * Lever and motor states, each with a display Description. Open and Opening share 0x02, Close and
 * Closing share 0x01, and 0x03 marks intermediate or off.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Brideno.Plugins {
  public enum MeltelinLevState {
    [Description("Не определено")]X = 0x00,
    [Description("Рычаги раскрыты")]Open = 0x02,
    [Description("Рычаги закрыты")]Close = 0x01,
    [Description("Промежуточное")]Intermidiate = 0x03
  }

  public enum MeltelinMotorSate {
    [Description("Не определено")]X = 0x00,
    [Description("Раскрытие")]Opening = 0x02,
    [Description("Закрытие")]Closing = 0x01,
    [Description("Выключен")]OFF = 0x03
  }

}
