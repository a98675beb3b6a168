/*
 * Holds a list of points and a decimal value as a settings object for the XmlSerrializedObject
 * base. It supplies that base with a file dialog filter, a default folder named Settings under the
 * application's startup directory, and an editor caption.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Brideno.Plugins
{
  public class SGSL2Plugin_Config : XmlSerrializedObject
  {
    private List<Point> windows;
    private System.Decimal nakopl;
    public List<Point> Windows
    {
      get => windows;
      set => windows = value;
    }

    public System.Decimal Nakopl
    {
      get => nakopl;
      set => nakopl = value;
    }

    public override string FileFilter => "SGSL2Config files (*.sgsl2cfg)|*.sgsl2cfg";

    public override string DefaultDir => Path.Combine(Application.StartupPath, "Settings");

    /// <summary>
    /// Returns a blank instance whose list is null and whose decimal is zero.
    /// </summary>
    public override XmlSerrializedObject CreateNew()
    {
      return new SGSL2Plugin_Config();
    }

    public override string EditorCaption => "Настройки углового отражателя СГСЛ-2";
  }
}
