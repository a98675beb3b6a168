/*
 * Keeps a card of tasks, each with a code, a description and a list of steps, as XML files in a
 * plugin folder under the application path, and lets the user edit the card in a property dialog.
 * Static caches hold the card and a separate current-info record. Each cache is loaded from its
 * file on first read and written back after the folder is created. Edit works on the cached card
 * and replaces the cache with the dialog's result before saving. CreateTest writes a sample card
 * straight to the card file.
 */
using Brideno;
using Brideno.Plugins;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class SyvetiaCard
    {
        /// <summary>
        /// Shared cache behind CurentInfo; it is empty until the first read or set.
        /// </summary>
        static SyvetiaRecInfo curentInfo;
        public static SyvetiaRecInfo CurentInfo
        {
            get
            {
                // The file is loaded only while the cache is empty, so a load that yields null is
                // tried again on the next read.
                if (curentInfo == null)
                {
                    Directory.CreateDirectory(FilesPath);
                    curentInfo = Utils.TryLoadFromXml<SyvetiaRecInfo>(CurentInfoFileName, false);
                }

                return curentInfo;
            }
            set
            {
                // The cache is replaced first, then written at once, so readers and the file
                // match.
                curentInfo = value;
                Directory.CreateDirectory(FilesPath);
                curentInfo.SaveAsXml(CurentInfoFileName);
            }
        }

        public static void Edit()
        {
            // The dialog opens on the cached card, loading it if needed; without OK this method
            // neither replaces the cache nor saves.
            ConfigForm elForm = new ConfigForm(Instance, false, PropertySort.NoSort);
            if (elForm.ShowDialog() != DialogResult.OK)
                return;
            Directory.CreateDirectory(FilesPath);
            // Swapping the cache for the dialog's selected object makes later Instance reads see
            // the edited card.
            fcard = elForm.SelectedObject as SyvetiaCard;

            fcard.SaveAsXml(CardsFileName);
        }



        public static void CreateTest()
        {
            SyvetiaTasks card = new SyvetiaTasks();
            SyvetiaTask task = new SyvetiaTask { Name = "Test1", Description = "Test" };
            task.Steps.Steps.Add(new SyvetiaStep { Name = "Mo25Start", Description = "Stu1" });
            task.Steps.Steps.Add(new SyvetiaStep { Name = "Wait", Description = "neiron" });

            card.Tasks.Add(task);


            // The cached card is not reset here, so Instance keeps what it already held.
            new SyvetiaCard { Tasks = card }.SaveAsXml(CardsFileName);
        }

        public static string FilesPath => Path.Combine(RegPaths.App, "SyvetiaPlugin");
        public static string CardsFileName => Path.Combine(FilesPath, "Tasks.xlstcard");
        public static string CurentInfoFileName => Path.Combine(FilesPath, "CurentInfo.xmlTask");







        static SyvetiaCard fcard;
        public static SyvetiaCard Instance
        {
            get
            {
                // Loaded only once the cache is empty; a null result leads to another attempt on
                // the next read.
                if (fcard == null)
                    fcard = Utils.TryLoadFromXml<SyvetiaCard>(CardsFileName, true);

                return fcard;
            }
        }

        internal SyvetiaTasks tasks;
        [DisplayName("Задачи")]
        public SyvetiaTasks Tasks { get => tasks; set => tasks = value; }
    }

    [Editor(typeof(NamedCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(ItemsListArrayConvertor))]
    public class SyvetiaTasks : IItemsCollection
    {
        public bool DataTypeSupported(Type type)
        {
            return false;
        }
        List<SyvetiaTask> tasks;
        [DisplayName("Задачи")]
        public List<SyvetiaTask> Tasks { get => tasks; set => tasks = value; }


        public System.Collections.IList GetList()
        {
            return Tasks;
        }

        public IItemsCollection Clone()
        {
            return this;
        }

        public SyvetiaTasks()
        {
            tasks = new List<SyvetiaTask>();
        }

        public object NewItem()
        {
            return new SyvetiaTask();
        }

        public void SomePropertyChanged()
        {
            return;
        }

        public string CollectionName => "Задачи";

        /// <summary>
        /// Returns the first task whose Name matches exactly, or null if none does; with duplicate
        /// names, later tasks cannot be found.
        /// </summary>
        public object GetItem(string name)
        {
            return Tasks.FirstOrDefault(a => a.Name == name);
        }
    }
    public class SyvetiaTask : IHasName
    {
        string name;
        [DisplayName("Код")]
        public string Name { get => name; set => name = value; }
        string description;
        [DisplayName("Описание")]
        public string Description { get => description; set => description = value; }

        SyvetiaSteps steps;
        [DisplayName("Шаги")]
        [TypeConverter(typeof(ItemsListArrayConvertor))]
        public SyvetiaSteps Steps { get => steps; set => steps = value; }

        public SyvetiaTask()
        {
            // New tasks start with empty strings and an empty step collection, so steps can be
            // added straight away, as CreateTest does.
            name = "";
            description = "";
            steps = new SyvetiaSteps();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
