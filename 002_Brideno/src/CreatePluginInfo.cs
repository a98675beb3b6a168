namespace Brideno
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    public class CreatePluginProxyInfo
    {
        public CreatePluginProxyInfo()
        {

        }

        /// <summary>
        /// Формат AssemblyName:ClassTypeName:Arguments
        /// </summary>
        public CreatePluginProxyInfo(string prm)
        {
            // Needs at least three colon-separated parts or ss[1]/ss[2] throws; parts after the
            // third are dropped. Example: "Brideno : Calc : x" gives PluginName
            // "Brideno.Plugins.Calc", Arguments "x".
            var ss = prm.Split(':');
            var assemblyName = ss[0].Trim();
            var typeName = ss[1].Trim();
            var args = ss[2].Trim();
            if(assemblyName == "Brideno")
            {
                assemblyName = "Brideno." + "Plugins";
            }
            PluginName = assemblyName + "." + typeName;
            Arguments = args;
        }
        public string PluginName { get; set; }
        public string Arguments { get; set; }
    }
    public class CreatePluginProxyContext
    {
        public Brideno.Registration.Planshet Planshet { get; set; }
        public PriborConfig PriborConfig { get; set; }
        public List<CreatePluginProxyInfo> Plugins { get; set; } = new List<CreatePluginProxyInfo>();

    }
}
