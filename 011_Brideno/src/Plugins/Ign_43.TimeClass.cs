using IGN43Lib;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public partial class Ign_43 : IgnBase
    {
        /// <summary>
        /// Класс для формирования запроса текущего времени и для
        /// парсинга полученных данных.
        /// </summary>
        public class IgnTime
        {
            /// <summary>
            /// Шаблон запроса времени
            /// </summary>
            byte[] template =
                new byte[] {    
                7, 0, 0, 0, 0,   //0
                0x09, 0x00, 0,   //5
                8, 0, 42, 32,    //8
                45, 32, 42, 32,  //12
                8, 32, 42, 32,   //16
                56, 0, 34, 16,   //20
                58, 0, 16, 0,    //24
                36                 //28
                };

            /// <summary>
            /// Выставление полей времени запроса
            /// </summary>
            /// <param name="adr">Смещение байта в шаблоне запроса</param>
            /// <param name="d">Значение поля</param>
            public void SetData(
                byte adr,
                byte d)
            {
            }

            /// <summary>
            /// Парса времени из полученных данных
            /// </summary>
            public string GetTime()
            {
                string result;

                result = "dummy";

                return result;
            }
        }
    }
}
