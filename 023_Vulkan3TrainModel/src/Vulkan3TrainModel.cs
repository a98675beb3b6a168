using System.Windows.Forms;

namespace Vulkan3TrainModel
{
    public class Vulkan3TrainModel : Brideno.Vulkan3Base
    {
        /// <summary>
        /// Закрытие связи.
        /// </summary>
        public override void CloseV3()
        {
            Connected = false;
        }

        /// <summary>
        /// Получить структуру глубиномера.
        /// </summary>
        /// <returns>Структура глубиномера.</returns>
        public override Brideno.DepthStruct GetDepthStruct()
        {
            // Nothing here ever assigns CurrentMode, so it holds whatever the base class gives it.
            return CurrentDepth;
        }

        /// <summary>
        /// Возвращает параметры режима ВГ.
        /// </summary>
        /// <returns>Режим ВГ.</returns>
        public override Brideno.VulkanMode GetVgmode()
        {
            return CurrentMode;
        }

        /// <summary>
        /// Открытие связи.
        /// </summary>
        public override void OpenV3(string a_bit, string b_bit, short prm, float[] porog, float[] gain, int rele)
        {
            // The dialog is modal, so OpenV3 does not return, and Connected stays false, until the
            // user closes it.
            MessageBox.Show("Oh, hi!");
            Connected = true;
        }

        /// <summary>
        /// Установка параметра mode структуры DepthStruct.
        /// </summary>
        /// <param name="depth_mode">Новое значение параметра mode.</param>
        public override void SetDepthMode(int depth_mode)
        {
            CurrentDepth.mode = depth_mode;
        }

        /// <summary>
        /// Установка параметра reverse структуры DepthStruct.
        /// </summary>
        public override void SetDepthReverse(int reverse)
        {
            CurrentDepth.reverse = reverse;
        }

        /// <summary>
        /// Установка структуры DepthStruct.
        /// </summary>
        /// <param name="d">Структура для установки.</param>
        public override void SetDepthStruct(Brideno.DepthStruct d)
        {
            CurrentDepth = d;
        }

        /// <summary>
        /// Установка параметра NewDepth.
        /// </summary>
        /// <param name="new_depth">Новое значение параметра NewDepth.</param>
        public override void SetNewDepth(int new_depth, bool now)
        {
            // When now is false the call does nothing, so the requested depth is dropped rather
            // than stored for later.
            if (now)
            {
                CurrentDepth.depth0 = new_depth;
            }
        }
    }
}
