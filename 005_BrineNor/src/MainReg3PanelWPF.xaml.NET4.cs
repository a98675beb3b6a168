using System.Windows;
using System.Windows.Controls;
using Brideno.Registration;
using SkiaSharp;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для MainReg3PanelWPF.xaml
    /// </summary>
    public partial class MainReg3PanelWPF : UserControl
    {
    }
}
