/*
 * Describes one data-request command for a tool (code, expected reply size, polling time) and
 * formats it as a slash-separated parameter string. A second class holds these requests in a list
 * and exposes them through IItemsCollection, so generic editing code can add, clone, look up and
 * list them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Collections;

namespace Brideno.Plugins
{
    public class KaskadIdRequestItem :IHasName
    {
        [GDisplayName("Название")]
        public string Name { get; set; }
        [GDisplayName("Код команды запроса данных")]
        [TypeConverter(typeof(IntHexTypeConverter))]
        public int RequestCode { get; set; }
        [GDisplayName("Кол-во байт в ответе")]
        public int ByteCount { get; set; }
        [GDisplayName("Длительность опроса, мс")]
        public int Time { get; set; }

        [Browsable(false)]
        public int WordCount
        {
            // Integer division drops an odd byte, so a ByteCount of 7 gives 3 words.
            get { return ByteCount / 2; }
        }

        /// <summary>
        /// The third field is Time divided by freq in whole units, so Time 1000 with freq 100 gives
        /// 10; a freq of zero throws DivideByZeroException.
        /// </summary>
        public string GetPrmString(int freq)
        {
            return  RequestCode.ToHexClient() + "/" + ByteCount.ToStringClient()
                + "/" + (Time / freq).ToStringClient();
        }

        /// <summary>
        /// Same string as the one-argument overload, followed by "/+" when enabled or "/-" when
        /// not.
        /// </summary>
        public string GetPrmString(int freq, bool enabled)
        {
            return  RequestCode.ToHexClient() + "/" + ByteCount.ToStringClient()
                + "/" + (Time / freq).ToStringClient() + (enabled ? "/+" : "/-");
        }
    }

    public class KaskadIdRequestItems : IItemsCollection
    {
        List<KaskadIdRequestItem> _Items = new List<KaskadIdRequestItem>();
        public List<KaskadIdRequestItem> Items
        {
            get { return _Items; }
            set { _Items = value; }
        }

        public KaskadIdRequestItems()
        {

        }

        public string CollectionName
        {
            get { return "Запросы"; }
        }

        /// <summary>
        /// The new list holds the same item objects, so editing an item in the clone also changes
        /// it here.
        /// </summary>
        public IItemsCollection Clone()
        {
            KaskadIdRequestItems clone = new KaskadIdRequestItems();
            foreach (var item in this.Items)
            {
                clone.Items.Add(item);
            }
            return clone;
        }

        public bool DataTypeSupported(Type type)
        {
            return type == typeof(KaskadIdRequestItems);
        }

        /// <summary>
        /// Returns null when no item's name matches.
        /// </summary>
        public object GetItem(string name)
        {
            return Items.Where(p => p.Name.IsEqual(name)).FirstOrDefault();
        }

        /// <summary>
        /// Returns the live list itself, so callers that add or remove entries change this
        /// collection directly.
        /// </summary>
        public IList GetList()
        {
            return Items;
                
        }

        public object NewItem()
        {
            return new KaskadIdRequestItem();
        }

        public void SomePropertyChanged(PropertyValueChangedEventArgs e)
        {
            
        }
    }
}
