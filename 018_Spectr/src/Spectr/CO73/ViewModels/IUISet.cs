/*
 * Contract for a set of UI pieces: methods, right, bottom and middle controls, menu and status
 * items, key bindings and refresh.
 */
using Spectr.Model;
using System.Windows.Forms;

namespace Spectr.CO73.ViewModels
{
    public interface IUISet
    {
        IMethod[] GetMethodList();

        Control Right { get; }
        Control Bottom { get; }

        Control Middle { get; }

        ToolStripItem[] MenuItems { get; }
        ToolStripItem[] StatusItems { get; }

        Keys[] GetActionKeys();
        System.Action[] GetActions();
        void Refresh();
    }
}
