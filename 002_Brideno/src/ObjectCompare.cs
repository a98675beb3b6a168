/*
 * Compares two object graphs property by property and collects differences as ObjectsDiffItem
 * entries, each holding a dotted path and either two string values or a message. Compare starts
 * the recursive compare at an empty path; compare sends IItemsCollection values to
 * collectionCompare, compares arrays element by element, recurses into some classes and otherwise
 * compares converter strings. collectionCompare pairs items by Name or by index and calls back
 * into compare for each pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Collections;

namespace Brideno
{
    public class ObjectsDiffItem
    {
        string path;
        string val1;
        string val2;

        public ObjectsDiffItem(string path, string error)
        {
            Path = path;
            Val1 = error;
            Val2 = "";
        }

        public ObjectsDiffItem(string path, string v1, string v2)
        {
            Path = path;
            Val1 = v1;
            Val2 = v2;
        }

        public string Path { get => path; set => path = value; }
        public string Val1
        {
            get
            {
                return val1;
            }

            set
            {
                val1 = value;
            }
        }
        public string Val2 { get => val2; set => val2 = value; }

        public override string ToString()
        {
            return "Path:" + Path + "\r\nVal1:" + Val1 + "\r\nVal2:" + Val2;
        }
    }

    public class ObjectCompare
    {
        public static List<ObjectsDiffItem> Compare(object o1, object o2)
        {
            List<ObjectsDiffItem> diff = new List<ObjectsDiffItem>();
            compare(diff, o1, o2, "");
            return diff;
        }

        static void collectionCompare(List<ObjectsDiffItem> a, IItemsCollection c1, IItemsCollection c2, string path)
        {
            IList lm = c1.GetList();
            IList lr = c2.GetList();
            // If the first element of either list implements IHasName, items are matched by name,
            // otherwise by index; only element 0 decides for the whole list.
            if (lm.Count > 0 && lm[0] is IHasName || lr.Count > 0 && lr[0] is IHasName)
            {
                //compare elements
                for (int i = 0; i < lm.Count; i++)
                {
                    IHasName itm1 = lm[i] as IHasName;
                    IHasName itm2 = c2.GetItem(itm1.Name) as IHasName;
                    if (itm2 == null)
                    {
                        a.Add(new ObjectsDiffItem(path, "Brak obiektu " + itm1.Name + " w wersji porównywanej"));
                    }
                    else
                    {
                        compare(a, itm1, itm2, path + "." + itm1.Name);
                        // After a matched pair is compared, differing positions add a reorder
                        // message; e.g. an item at index 0 in the first list and 2 in the second
                        // yields one entry.
                        if (lm.IndexOf(itm1) != lr.IndexOf(itm2))
                        {
                            a.Add(new ObjectsDiffItem(path, "Zmiana kolejności obiektów dla " + itm1.Name + " w porównaniu z wersją porównywaną"));
                        }
                    }
                }
                // Second pass finds names present only in the second collection; here the message
                // goes into Val2 with Val1 empty.
                for (int i = 0; i < lr.Count; i++)
                {
                    IHasName itm2 = lr[i] as IHasName;
                    if (c1.GetItem(itm2.Name) == null)
                    {
                        a.Add(new ObjectsDiffItem(path, "", "Brak obiektu " + itm2.Name + " w wersji porównywanej"));
                    }
                }
            }
            else
            {
                // Unnamed items are paired by index only when counts match; the child path uses
                // the element's ToString in brackets, e.g. "Items[5]".
                if (lm.Count == lr.Count)
                {
                    for (int i = 0; i < lm.Count; i++)
                    {
                        compare(a, lm[i], lr[i], string.Format("{0}[{1}]", path, lm[i]));
                    }
                }
                else
                {
                    a.Add(new ObjectsDiffItem(path, "Ilość obiektów jest różna"));
                }
            }
        }

        /// <summary>
        /// Null becomes an empty string; with a descriptor the property's TypeConverter produces
        /// the text, otherwise plain ToString.
        /// </summary>
        private static string formatValue(object o, PropertyDescriptor p = null)
        {
            if (o == null)
            {
                return "";
            }
            if (p == null)
            {
                return o.ToString();
            }
            return p.Converter.ConvertToString(o);
        }

        static void compare(List<ObjectsDiffItem> a, object o1, object o2, string path)
        {
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(o1);

            // A type mismatch adds one message at this path and skips every property of the pair.
            if (o1.GetType() != o2.GetType())
            {
                a.Add(new ObjectsDiffItem(path, "Porównywana wartość ma inny typ"));
            }
            else
            {
                foreach (PropertyDescriptor prop in props.Cast<PropertyDescriptor>())
                {
                    // Adds a dot only when the parent path is non-empty; e.g. parent "A" and
                    // property "B" give "A.B", while at the root just "B".
                    string pn = path;
                    if (pn.Length > 0) pn += ".";
                    pn += prop.DisplayName;
                    object v1 = prop.GetValue(o1);
                    object v2 = prop.GetValue(o2);
                    // Both null counts as equal; exactly one null is reported with the null side
                    // shown as an empty string.
                    if (v1 != null || v2 != null)
                    {
                        string str1 = formatValue(v1, prop);
                        string str2 = formatValue(v2, prop);
                        if (v1 == null || v2 == null)
                        {
                            a.Add(new ObjectsDiffItem(pn, str1, str2));
                        }
                        else
                        {
                            if (prop.PropertyType.GetInterfaces().Count(i => i == typeof(IItemsCollection)) > 0)
                            {
                                collectionCompare(a, v1 as IItemsCollection, v2 as IItemsCollection, pn);
                            }
                            else
                            if (prop.PropertyType.IsSubclassOf(typeof(Array)))
                            {
                                Array l1 = v1 as Array;
                                Array l2 = v2 as Array;
                                // Different lengths give one count message; equal lengths are
                                // compared by ToString, adding one entry per differing index under
                                // the same path.
                                if (l1.Length != l2.Length)
                                {
                                    a.Add(new ObjectsDiffItem(pn, "Ilość elementów jest różna"));
                                }
                                else
                                {
                                    for (int i = 0; i < l1.Length; i++)
                                    {
                                        if (formatValue(l1.GetValue(i)) != formatValue(l2.GetValue(i)))
                                        {
                                            a.Add(new ObjectsDiffItem(pn, formatValue(l1.GetValue(i)), formatValue(l2.GetValue(i))));
                                        }
                                    }
                                }
                            }
                            else
                            if (prop.PropertyType.IsClass && prop.PropertyType.Module.ToString().Contains("BrilaliaWin"))
                            {
                                // Classes from a module whose name contains that text are compared
                                // property by property; other classes fall through to string
                                // comparison.
                                compare(a, v1, v2, pn);
                            }
                            else
                            if (str1 != str2)
                            {
                                // Last case: values whose converter strings differ produce one
                                // entry holding both strings.
                                a.Add(new ObjectsDiffItem(pn, str1, str2));
                            }
                        }
                    }
                }
            }
        }
    }
}
