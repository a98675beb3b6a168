/*
 * Keeps a registry of IMethod objects keyed by their Name and runs them by name through Process.
 * RegisterMethods throws on a name already present, leaving the earlier entries added, while
 * SetMethod replaces. GetMethod throws for an unknown name.
 */
using System;
using System.Collections.Generic;

namespace Spectr.Model
{
    public class Processor
    {
        private static Dictionary<string, IMethod> methods = new Dictionary<string, IMethod>();

        public static void RegisterMethods(IMethod[] meths)
        {
            foreach (IMethod met in meths) Add(met);
        }
        private static void Add(IMethod meth)
        {
            methods.Add(meth.Name, meth);
        }
        private static void Remove(IMethod meth)
        {
            if (methods.ContainsKey(meth.Name)) methods.Remove(meth.Name);
        }
        public static void RemoveMethods(IMethod[] method)
        {
            foreach (IMethod met in method) Remove(met);
        }

        public static IMethod GetMethod(string name)
        {
            return methods[name];
        }
        public static void SetMethod(string name, IMethod data)
        {
            if (!methods.ContainsKey(name)) methods.Add(name, data);
            else methods[name] = data;
        }

        public static void Clear()
        {
            methods.Clear();
        }

        private static void dummyCallback(int a, int b) { return; }
        public static MethodErrorCode Process(string method, string[] pars, Action<int, int> CallBack = null)
        {
            // A missing callback becomes a no-op, so methods can always call it; after each run
            // the code waits for pending finalizers and then forces a collection.
            var res = GetMethod(method).Process(pars, CallBack == null ? dummyCallback : CallBack); GC.WaitForPendingFinalizers(); GC.Collect();
            return res;
        }
    }
}
