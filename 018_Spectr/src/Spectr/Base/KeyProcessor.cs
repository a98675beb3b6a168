/*
 * Dispatches key presses to actions registered per key in one static map shared by the whole
 * program; several actions can share a key and run in registration order. The array methods match
 * keys and actions by index and ignore any extras.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Spectr.Base
{
    public static class KeyProcessor
    {
        private static Dictionary<Keys, List<Action>> ActionList = new Dictionary<Keys, List<Action>>();

        public static void RegisterAction(Keys key, Action action)
        {
            if (ActionList.ContainsKey(key))
            {
                ActionList[key].Add(action);
            }
            else
            {
                ActionList.Add(key, new List<Action>() { action });
            }
        }

        public static void RegisterActions(Keys[] key, Action[] action)
        {
            int n = Math.Min(key.Length, action.Length);
            for (int i = 0; i < n; i++)
            {
                RegisterAction(key[i], action[i]);
            }
        }
        public static void ClearActions()
        {
            ActionList.Clear();
        }
        public static void ProcessCmdKey(Keys key)
        {
            if (ActionList.ContainsKey(key))
            {
                // A copy is invoked so that an action can register or remove actions without
                // breaking the loop.
                List<Action> acl = new List<Action>(ActionList[key]);
                foreach (Action ac in acl) ac.Invoke();
            }
        }

        public static void RemoveAction(Keys key, Action action)
        {
            if (ActionList.ContainsKey(key))
            {
                // Removes one occurrence, and drops the key once its list is empty.
                if (ActionList[key].Contains(action)) ActionList[key].Remove(action);
                if (ActionList[key].Count == 0) ActionList.Remove(key);
            }
        }
        public static void RemoveActions(Keys[] key, Action[] action)
        {
            int n = Math.Min(key.Length, action.Length);
            for (int i = 0; i < n; i++)
            {
                RemoveAction(key[i], action[i]);
            }
        }
    }
}
