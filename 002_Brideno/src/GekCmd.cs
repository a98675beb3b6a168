using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using System.Xml.Serialization;

namespace Brideno
{
    /// <summary>
    /// Byte-sized command codes, so each value must fit in 0 to 255.
    /// </summary>
    public enum GekCmd : byte
    {
        /// <summary>
        /// Запрос на установку соединения;
        /// </summary>
        INIT_LINK = 0x50,

        /// <summary>
        /// Информация с номером текущей метки;
        /// </summary>
        LINK_ON = 0xFE,

        /// <summary>
        /// Информация об окончании задания;
        /// </summary>
        CMD_EOF = 0xEF,

        /// <summary>
        /// Команда загрузить задание; 
        /// </summary>
        CMD_LOAD = 0x10,

        /// <summary>
        /// Команда сбросить задание; 
        /// </summary>
        CMD_RESET = 0x20,

        /// <summary>
        /// «размыкание контактов калибровки».
        /// </summary>
        CMD_6 = 0x16,

        /// <summary>
        /// «замыкание контактов калибровки»,
        /// </summary>
        CMD_7 = 0x17,   //23

        /// <summary>
        /// This command has no description, unlike its neighbours.
        /// </summary>
        CMD_9 = 0x19,

        /// <summary>
        /// Установка номера усиления;
        /// </summary>
        GAIN = 0xA2,

        /// <summary>
        /// Калибровка нуля.
        /// </summary>
        CMD_A = 0x1A
    }
}
