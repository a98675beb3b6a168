using System.Drawing;

namespace Brideno
{
    /// <summary>
    /// Строка таблицы KeyValueControl: имя, значение, единица и цвет текста строки.
    /// </summary>
    public class KeyValueItem
    {
        public KeyValueItem(string name, string value)
            : this(name, value, Color.Black)
        {
        }

        public KeyValueItem(string name, string value, Color color)
        {
            Name = name;
            Value = value;
            Color = color;
        }

        public string Name { get; set; }

        public string Value { get; set; }

        public string Unit { get; set; } = "";

        public Color Color { get; set; }
    }
}
