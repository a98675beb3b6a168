/*
 * Builds plug-in instances from initialisation strings of the form "tag : name : number [: args]".
 * A "DLL" tag wraps an old native library in OldDllLoader. Any other tag names a .NET assembly
 * whose type is created through reflection and then activated. Loaded assemblies are cached by
 * name, so each one is loaded from disk only once per process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Brideno;
using Brideno.Plugins;
using Brideno.Registration;

namespace Brideno
{
    public static class PluginCreator
    {
        static Dictionary<string, Assembly> LoadedAssemblies = new Dictionary<string, Assembly>();
		/// <summary>
		/// Loads &lt;assemblyName&gt;.dll from the RegPaths.App path on the first request and
		/// reuses the cached assembly after that. Returns null when the type is missing or does not
		/// implement IRegPlugin.
		/// </summary>
		public static IRegPlugin CreatePluginFromAssembly(string assemblyName, string typeName)
		{
            Assembly as1 = null;
            if (LoadedAssemblies.ContainsKey(assemblyName))
            {
                as1 = LoadedAssemblies[assemblyName];
            }
            else
            {
                as1 = Assembly.LoadFrom (Path.Combine (RegPaths.App, assemblyName + ".dll"));
                LoadedAssemblies.Add(assemblyName, as1);
            }

			return as1?.CreateInstance (typeName) as IRegPlugin;
		}
        public static IRegPlugin CreateRegPlugin(string prm, Planshet plt, PriborConfig cfg)
        {
            // Any string naming both ZendeRel and AK_Correct is rewritten to the built-in
            // AK_Correct plugin.
            if (prm.Contains("ZendeRel") && prm.Contains("AK_Correct"))
            {
                prm = "Brideno : Plugins.AK_Correct : 0";
            }
            // Device name from the planshet, without its directory or extension.
            var pn = Path.GetFileNameWithoutExtension(plt.PriborName);
            string[] plgprms = prm.Split(':');
            if (plgprms.Length >= 3)
            {
                // The tag is compared in upper case, so "dll" and "Dll" also select the
                // old-library branch.
                var tag = plgprms[0].Trim().ToUpper();
                if (tag == "DLL")
                {
                    var asmName = plgprms[1].Trim();

                    // Example: "DLL : Foo : 2 : x=1" gives OldDllLoader(pn, "Foo", 2, "x=1", cfg).
                    // Parts after the fourth are ignored.
                    int pdtype = 0;
                    if (!int.TryParse(plgprms[2].Trim(), out pdtype))
                        throw new Exception("Не удалось считать тип (номер) библиотеки: " + prm);
                    var argString = "";

                    if (plgprms.Length >= 4)
                        argString = plgprms[3];

                    return new OldDllLoader(pn, asmName, pdtype, argString.Trim(), cfg);
                }
                else
                {
                    // The type name is prefixed with the assembly name, and "Brideno" loads from
                    // the Brideno.Plugins dll.
                    var asmName = plgprms[0].Trim();
                    var typeName = plgprms[1].Trim();
                    var prmStr = plgprms[2].Trim();
                    IRegPlugin p = null;

                    try
                    {
                        var asmTypeName = asmName;
                        if(asmName == "Brideno")
                            asmTypeName = asmName + ".Plugins";
						// Example: "Brideno : Plugins.AK_Correct : 0" loads assembly
						// Brideno.Plugins, creates type Brideno.Plugins.AK_Correct and activates
						// it with "0".
						p = CreatePluginFromAssembly (asmTypeName, asmName + "." + typeName);
                    }
                    catch (Exception ex)
                    {
                        var ss = string.Format("[{0}] {1}", StringExtentions.GetDateString(), ex);
                        if (ex.InnerException != null)
                            ss += "\r\n\n" + ex.InnerException.ToString();
						// A load failure is only logged here; the null check below turns it into
						// the exception the caller sees.
						Logger.LogError(ex, "Error Create Plugin from " + asmName + ".Plugins");
                    }
                    if (p == null)
                        throw new Exception("Не удалось загрузить класс " + typeName + " из сборки " + asmName);
                    p?.Activate(prmStr, plt, cfg);
                    return p;
                }
            }
            else
                throw new Exception("Неверная строка инициализации библиотеки: " + prm);
        }
    }
}
