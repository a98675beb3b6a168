/*
 * Builds one module entry per .constants file in RegPaths.ConstPath.
 */
using Brideno;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;


namespace BrineNor
{
  public class ModuleModel
  {
    public string Name { get; set;}
  
    public string FileName { get; set; }
    public static List<ModuleModel> GetModules()
    {
      // A file io.constants gives Name "IO", and FileName keeps the full path.
      return Directory.GetFiles(RegPaths.ConstPath, "*.constants").Select(f => new ModuleModel { Name = Path.GetFileNameWithoutExtension(f).ToUpper(), FileName = f }).ToList();
    }
    /// <summary>
    /// List controls show the upper-cased name.
    /// </summary>
    public override string ToString()
    {
      return Name;
    }
  }
}
