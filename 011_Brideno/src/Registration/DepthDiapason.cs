using System;
using System.Windows.Forms;

namespace Brideno.Registration
{
    /// <summary>
    /// Диапазон измерений. Задается нижним и верхним пределом измерений.
    /// </summary>
    public class DepthDiapason
    {
        /// <summary>
        /// Верхняя точка диапазона (в десятках микрон относительно первой строки)
        /// </summary>
        private Int64 _Up;
        /// <summary>
        /// Units are tens of microns, so 10000 units make one metre.
        /// </summary>
        public Int64 Up
        {
            get
            {
                return (Int64)_Up;
            }
            set
            {
                _Up = (Int64)value;
            }
        }


        /// <summary>
        /// Нижняя точка диапазона (в десятках микрон относительно первой строки)
        /// </summary>
        private Int64 _Down;
        public Int64 Down
        {
            get
            {
                return (Int64)_Down;
            }
            set
            {
                _Down = (Int64)value;
            }
        }

        /// <summary>
        /// Converts to metres; for example, 12500 gives 1.25.
        /// </summary>
        public decimal UpM { get { return (decimal)_Up / (decimal)10000; ; } }
        public decimal DownM { get { return (decimal)_Down / (decimal)10000; ; } }

        /// <summary>
        /// инициализация диапазона как целого экрана
        /// </summary>
        public DepthDiapason()
        {

        }


        /// <summary>
        /// Инициализация на базе скролла в графиках.
        /// </summary>
        public DepthDiapason(VScrollBar scrollBar, UnitConvert uc)
        {
            Up = scrollBar.Value;
            // The window spans LargeChange times DivPoint times 10 units below the scroll
            // position. The product is truncated to int before it is added.
            Down = Up + (int)((decimal)scrollBar.LargeChange * uc.DivPoint * 10);
        }


        /// <summary>
        /// Инициализация диапазона. Два параметра задают нижний и верхний пределы диапазона измерений.
        /// </summary>
        public DepthDiapason(Int64 depth1, Int64 depth2)
        {
            // Arguments may come in either order; Up always ends up holding the smaller value.
            if (depth1 > depth2)
            {
                this.Down = (Int64)depth1;
                this.Up = (Int64)depth2;
            }
            else
            {
                this.Up = (Int64)depth1;
                this.Down = (Int64)depth2;
            }
        }

        public DepthDiapason(decimal depth1, decimal depth2)
        {
            // Metres times 10000, truncated toward zero; for example, 1.23456 m becomes 12345.
            var d1 = (Int64)(depth1 * (decimal)10000);
            var d2 = (Int64)(depth2 * (decimal)10000);
            if (d1 > d2)
            {
                this.Down = (Int64)d1;
                this.Up = (Int64)d2;
            }
            else
            {
                this.Up = (Int64)d1;
                this.Down = (Int64)d2;
            }
        }

        public bool DepthInDiapason(Int64 depth)
        {
            // Both bounds are compared inclusively; Up holds the smaller value.
            return depth >= (Int64)Up && depth <= (Int64)Down;
        }

        public override string ToString()
        {
            return this.Up + "-" + this.Down;
        }
        public string ToStringM()
        {
            // Prints both bounds in metres; for example, 12500 and 30000 give "1.25-3".
            return (decimal)this.Up / (decimal)10000 + "-" + (decimal)this.Down / (decimal)10000;
        }
    }
}
