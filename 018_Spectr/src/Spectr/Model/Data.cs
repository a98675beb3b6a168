/*
 * Keeps named objects in one lazily created instance that the static methods share across the
 * program, so any code can store, read, copy or drop data by name. Reading a missing name returns
 * null, and setting an existing name replaces its value.
 */
using System.Collections.Generic;

namespace Spectr.Model
{
    public class Data
    {
        private Dictionary<string, object> Datas = new Dictionary<string, object>();
        private void clear()
        {
            Datas.Clear();
        }

        private void freeData(string name)
        {
            if(Datas.ContainsKey(name))
            {
                Datas.Remove(name);
            }
        }

        private object getData(string name)
        {
              if(!Datas.ContainsKey(name))return null;
              else return Datas[name];
        }

        private void setData(string name, object data)
        {
            if (!Datas.ContainsKey(name))Datas.Add(name, data);
            else Datas[name] = data;
        }

        private static Data inst;

        private static Data GetInst()
        {
            if (inst == null) inst = new Data();
            return inst;
        }

        public static object GetData(string name)
        {
            return GetInst().getData(name);
        }
        public static void SetData(string name, object data)
        {
            GetInst().setData(name, data);
        }
        public static void FreeData(string name)
        {
            GetInst().freeData(name);
        }
        public static void Clear()
        {
            GetInst().clear();
        }
        /// <summary>
        /// Both names then refer to the same object; a missing source stores null under the new
        /// name.
        /// </summary>
        public static void DupData(string name, string newName)
        {
            object dat = GetData(name);
            SetData(newName, dat);
        }
    }
}
