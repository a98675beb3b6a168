/*
 * Holds a serializable snapshot of the registrator and planshet state, filled once by the
 * constructor and read-only afterwards.
 */
using System;

namespace Brideno
{
    [Serializable]
    public class WcfDataProviderToolStatus
    {
        public WcfDataProviderToolStatus(bool connected, bool reg, bool rec, Brideno.Registration.Planshet plt)
        {
            this.IsRegistratorConnected = connected;
            this.IsRegistring = reg;
            this.IsRecording = rec;
            // With a null planshet, ToolName, PlanshetName and AsmTools stay null and IsAsm stays
            // false; AsmTools is filled only for an assembly.
            if (plt != null)
            {
                this.ToolName = plt.PriborName;
                this.PlanshetName = plt.Name;
                this.IsAsm = plt.IsAssembly;
                if (this.IsAsm)
                    this.AsmTools = plt.GetVariblePribors();
            }
        }

        public bool IsRegistratorConnected { get; private set; }
        public bool IsAsm { get; private set; }
        public bool IsRecording { get; private set; }
        public bool IsRegistring { get; private set; }
        public string ToolName { get; private set; }
        public string PlanshetName { get; private set; }
        public string[] AsmTools { get; private set; }

        public override string ToString()
        {
            // Produces one CRLF-separated line per flag and name; AsmTools is not included.
            return $"Connected: {IsRegistratorConnected}\r\nRegistring: {IsRegistring}\r\nRecording: {IsRecording}\r\nAsm: {IsAsm}\r\nTool:{ToolName}\r\nPlt: {PlanshetName}";
        }
    }
}
