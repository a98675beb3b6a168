/*
 * Serializable snapshot of a registration tool's state, built once from connection flags and an
 * optional Registration.Planshet. Every property has a private setter, so values are fixed after
 * construction. ToString puts the flags and names on one line but leaves out AsmTools.
 */
using System;

namespace Brideno
{
    [Serializable]
    public class WcfDataProviderToolStatus
    {
        bool isRegistratorConnected;
        public bool IsRegistratorConnected { get => isRegistratorConnected; private set => isRegistratorConnected = value; }

        bool isAsm;
        public bool IsAsm { get => isAsm; private set => isAsm = value; }


        bool isRecording;
        public bool IsRecording { get => isRecording; private set => isRecording = value; }

        bool isRegistring;
        public bool IsRegistring { get => isRegistring; private set => isRegistring = value; }

        string toolName;
        public string ToolName { get => toolName; private set => toolName = value; }

        string planshetName;
        public string PlanshetName { get => planshetName; private set => planshetName = value; }


        string[] asmTools;
        public string[] AsmTools { get => asmTools; private set => asmTools = value; }


        /// <summary>
        /// When plt is null, ToolName, PlanshetName and AsmTools stay null and IsAsm stays false.
        /// </summary>
        public WcfDataProviderToolStatus(bool connected, bool reg, bool rec, Registration.Planshet plt)
        {
            IsRegistratorConnected = connected;
            IsRegistring = reg;
            IsRecording = rec;
            if (plt != null)
            {
                ToolName = plt.PriborName;
                PlanshetName = plt.Name;
                IsAsm = plt.IsAssembly;
                // AsmTools is filled only for assembly planshets; otherwise it stays null, not
                // empty.
                if (IsAsm)
                    AsmTools = plt.GetVariblePribors();
            }
        }
        public override string ToString()
        {
            return $"Connected:{IsRegistratorConnected} IsRegistring:{IsRegistring} Record:{IsRecording} IsAsm:{IsAsm} ToolName:{ToolName} Planshet:{PlanshetName}";
        }
    }
}
