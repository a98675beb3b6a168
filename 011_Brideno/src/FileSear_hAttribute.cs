/*
 * Attribute holding file-search settings: an extension filter defaulting to "*.*", a path, and two
 * flags that both default to true. SelectFileTypeEditor reads Ext, Path and PriborNameInPath from
 * it to set up its open-file dialog.
 */
using System;

namespace Brideno
{
  public class FileSearсhAttribute : System.Attribute
  {
    private string extension = "*.*";
    private string path;
    private bool PriborName_in_path = true;
    private bool showExt = true;

    public string Ext {get{return extension; } set { extension = value; } }
    public string Path { get { return path; } set { path = value; } }
    public bool PriborNameInPath { get { return PriborName_in_path; } set { PriborName_in_path = value; } }
    public bool ShowExt { get { return showExt; } set { showExt = value; } }
  }


}
