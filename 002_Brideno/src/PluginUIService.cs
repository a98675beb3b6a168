/*
 * Lets UI assemblies supply panels and windows through provider classes found by reflection.
 * Register loads an assembly and instantiates every subclass of PlugunUIProvider in it. Each
 * Create* call then asks the first registered provider whose declared interface type equals the
 * requested T. Custom actions go to the first provider whose CustomUIActions list holds the action
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Brideno
{
    /// <summary>
    /// Each *Interface property names the type a caller asks for; the matching Create* method
    /// builds the object. The base versions return null.
    /// </summary>
    public abstract class PlugunUIProvider
    {
        public Type SidePanelInterface { get; set; }
        public Type AcousticPanelInterface{ get; set; }
        public Type SpectrsPanelInterface{ get; set; }
        public Type MainWindowInterface{ get; set; }
        public List<string> CustomUIActions { get; set; } = new List<string>();

        public virtual async Task<object> PerformCustomAction(string actionName, object prm)
        {
            await Task.FromResult(0);
            return null;
        }
        public virtual object CreateSidePanel(string name = "", object prm = null) { return null; }
        public virtual object CreateAcousticPanel() { return null; }
        public virtual object CreateSpectrsPanel() { return null; }
        public virtual object CreateMainWindow() { return null; }
    }

    public class PluginUIService
    {
        /// <summary>
        /// Process-wide single instance; all registration and lookup goes through it.
        /// </summary>
        static PluginUIService _Instance = new PluginUIService();
        public static PluginUIService Instance => _Instance;
        List<PlugunUIProvider> Providers { get; } = new List<PlugunUIProvider>();
        /// <summary>
        /// Providers created before a failure in the loop stay registered, and the failure is only
        /// logged. Registering the same assembly twice adds its providers again.
        /// </summary>
        public void RegisterPluginsUI(string uiAsmName)
        {
            try
            {
                var sp = Assembly.Load(uiAsmName);
                foreach (var t in sp.GetTypes().Where(t => t.IsSubclassOf(typeof(PlugunUIProvider))).ToList())
                {
                    if (sp.CreateInstance(t.FullName) is PlugunUIProvider p)
                        Providers.Add(p);
                }

            }
            catch (Exception ex)
            {
				Logger.LogError(ex, "RegisterPluginsUI with " + uiAsmName);
            }
        }

        /// <summary>
        /// Providers are searched in registration order; the result is null when none lists the
        /// action.
        /// </summary>
        public virtual async Task<object> PerformCustomAction(string actionName, object prm)
        {
            foreach (var provider in Providers)
            {
                if(provider.CustomUIActions.Contains(actionName))
                    return await provider.PerformCustomAction(actionName, prm);
            }
            await Task.FromResult(0);
            return null;
        }

        public T CreateSidePanel<T>(string name = "", object prm = null) where T : class
        {
            // Types are matched exactly, so a provider declaring a derived or base type of T is
            // not chosen. The result is null when there is no match or the created object is not a
            // T.
            var r = Providers.FirstOrDefault(p => p.SidePanelInterface == typeof(T));
            return r?.CreateSidePanel(name, prm) as T;
        }
        public T CreateAcousticPanel<T>() where T : class
        {
            var r = Providers.FirstOrDefault(p => p.AcousticPanelInterface == typeof(T));
            return r?.CreateAcousticPanel() as T;
        }
        public T CreateSpectrsPanel<T>() where T : class
        {
            var r = Providers.FirstOrDefault(p => p.SpectrsPanelInterface == typeof(T));
            return r?.CreateSpectrsPanel() as T;
        }
        public T CreateMainWindow<T>() where T : class
        {
            var r = Providers.FirstOrDefault(p => p.MainWindowInterface == typeof(T));
            return r?.CreateMainWindow() as T;
        }
    }
}
