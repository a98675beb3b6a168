using System.Windows.Forms;

namespace Brideno.Plugins {
  /// <summary>
  /// Тип события нажатия кнопки (разм-е, замер, ...)
  /// </summary>
  public enum MeltelinOpenCloseAction {
    /// <summary>
    /// These are the same three actions as KaskadOpenCloseAction, with explicit values 0–2.
    /// </summary>
    Open = 0,
    Close = 1,
    Cancel = 2
  }
}
