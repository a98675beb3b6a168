/*
 * Edits a WellInfo in a dialog. The constructor builds row models for its refer list, for each
 * browsable string property (offering values from the matching refer entry) and for GIS goals,
 * then binds itself as DataContext. The nested models write straight into the shared WellInfo, so
 * edits land on that object even when the dialog is cancelled, since Ok and Cancel only set
 * DialogResult. Choosing a goal rebuilds the goal types and, when the config flag is on, narrows
 * the refer data to that goal. Refer and goal editing work on clones that are adopted only when
 * the sub-dialog returns true.
 */
using System.Windows;
using Brideno;
using Brideno.Controls.Registration;
using Brideno.Registration;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;

namespace BrineNor
{
    /// <summary>
    /// Interaction logic for WellInfoWindow.xaml
    /// </summary>
    public partial class WellInfoWindow : Window
    {
        public WellInfo SelectedWellInfo { get; }
        public List<ReferMainDataModel> MainReferInfoCollection { get; set; } = new List<ReferMainDataModel>();
        public ObservableCollection<ReferDataModel> RefersData { get; set; } = new ObservableCollection<ReferDataModel>();
        public ObservableCollection<GoalDataModel> Goals { get; set; } = new ObservableCollection<GoalDataModel>();
        public ObservableCollection<GoalTypeDataModel> GoalTypes { get; set; } = new ObservableCollection<GoalTypeDataModel>();
        public WellInfoWindow(WellInfo selectedWellInfo)
        {
            InitializeComponent();
            SelectedWellInfo = selectedWellInfo;
            SetRefersData(selectedWellInfo);

            // Рефера на шапку
            var props = TypeDescriptor.GetProperties(typeof(WellInfo))
                .OfType<PropertyDescriptor>()
                .Where(p => p.IsBrowsable && p.PropertyType == typeof(string));
           // The entries are read once, outside the loop. Each property is then matched to an
           // entry by lower-cased name, so a property "Field" matches an entry "field".
           var refers = ReferEntry.GetEntries(RegPaths.ReferPath);
            foreach (var prop in props)
            {
                var entry = refers.Values.FirstOrDefault(r => r.Name.ToLower() == prop.Name.ToLower());
                var mainRef = new ReferMainDataModel { PropertyDescriptor = prop, WellInfo = selectedWellInfo };
                if (entry != null)
                {
                    // If no entry matches, Items stays empty and the row has no suggested values.
                    mainRef.Items.AddRange(entry.Variants);
                }
                MainReferInfoCollection.Add(mainRef);
            }
            // This runs after the header rows are built, because InitGisGoals may call
            // SetCurrentGoal, which can replace ReferInfo.Data and rebuild RefersData.
            InitGisGoals();
            DataContext = this;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;  
        }

        /// <summary>
        /// Clearing first stops repeated calls from duplicating rows. Each data item is paired with
        /// the entry it loads.
        /// </summary>
        public void SetRefersData(WellInfo info)
        {
            RefersData.Clear();
            foreach (var data in info.ReferInfo.Data)
            {
               
                var entry = data.LoadReferEntry();
                RefersData.Add(new ReferDataModel { Data = data, Entry = entry });
            }

        }

        private void EditRefersButton_Click(object sender, RoutedEventArgs e)
        {
            // The selector edits a clone, so cancelling it leaves the current ReferInfo untouched.
            var cond = SelectedWellInfo.ReferInfo.CloneXml<ReferInfo>();
            var srcDlg = new ReferEntrySelectorWindow(cond, RegPaths.ReferPath);
            srcDlg.Owner = this;
            srcDlg.Title = "Список параметров";
            var dlg = (bool)srcDlg.ShowDialog();
            if (dlg)
            {
                // Сохраняем данные
                var ret = srcDlg.GetInfo();
                // Инициализируем пустые параметры (не данные месторождения)
                foreach (var data in SelectedWellInfo.ReferInfo.Data)
                {
                    // Old values are carried over only for names still present in the returned
                    // info. Removed names are dropped, and newly added names keep whatever the
                    // selector gave them.
                    if (ret.GetData(data.Name) != null)
                        ret.SetData(data.Name, data.Data);
                }
                SelectedWellInfo.ReferInfo = ret;
                SetRefersData(SelectedWellInfo);
            }
        }
        /// <summary>
        /// If no goal name equals WellInfo.GisGoal, SetCurrentGoal is never called and GoalTypes
        /// keeps its previous contents.
        /// </summary>
        private void InitGisGoals()
        {
            Goals.Clear();
            foreach (var g in GisGoals.CurrentGisGoals.Collection)
            {
                Goals.Add(new GoalDataModel() { Goal = g, WellInfo = SelectedWellInfo } );
                if (SelectedWellInfo.GisGoal == g.Name)
                   SetCurrentGoal(g);
            }
        }

        private void SetCurrentGoal(OneGisGoal goal)
        {
            GoalTypes.Clear();
            foreach (var t in goal.Types)
                GoalTypes.Add(new GoalTypeDataModel() { Name = t, WellInfo = SelectedWellInfo } );
            if (Reg3Config.Instance.FillReferDataFromGloal)
            {
                var refers = SelectedWellInfo.ReferInfo;
                // Only the well's refers that the goal contains are kept. An empty-valued item is
                // then appended for each registry entry the goal contains but the well lacks, with
                // names compared in lower case. For example, if the well has A and B and the goal
                // contains A and C, the result is A followed by an empty C, provided C is in the
                // registry.
                var goalRefers = refers.Data.Where(d => goal.ContainsRefer(d.Name)).ToList();
                var goalEmptyRefers = ReferEntry.GetEntries(RegPaths.ReferPath).Values.Where(r => goalRefers.Count(rr => rr.Name.ToLower() == r.Name.ToLower()) == 0 && goal.ContainsRefer(r.Name)).ToList();
                // Replacing Data discards the well's refer values that fall outside the goal.
                refers.Data = goalRefers;
                refers.Data.AddRange(goalEmptyRefers.Select(en => new ReferInfoData(en.Name, "")));
                SetRefersData(SelectedWellInfo);
            }
        }

        private void GisGloalRadioButton_Checked(object sender, RoutedEventArgs e)
        {
           // Only a RadioButton whose Tag holds a GoalDataModel switches the goal; any other
           // sender or tag is ignored.
           var btn = sender as RadioButton;
           if (btn != null )
            {
                var goal = btn.Tag as GoalDataModel;
                if (goal != null) 
                    SetCurrentGoal(goal.Goal);
            }
        }       

        private void EditGoalsButton_Click(object sender, RoutedEventArgs e)
        {

            // The edited clone becomes CurrentGisGoals only on confirmation, and the goal rows are
            // then rebuilt from it.
            var cond = GisGoals.CurrentGisGoals.CloneXml() as GisGoals;
            var dlg = new ItemsListEditorWindow(cond) { Owner = this, Title = "Список целей ГИС" };
            if (dlg.ShowDialog() == true)
            {
                GisGoals.CurrentGisGoals = cond;
                InitGisGoals();
            }
        }

        public class ReferMainDataModel
        {
            public WellInfo WellInfo { get; set; }           
            public PropertyDescriptor PropertyDescriptor { get; set; }
            /// <summary>
            /// The getter reads the property through the descriptor as text. The setter first
            /// passes the value to ReferEntry.AddValue under the property name and then writes it
            /// into WellInfo.
            /// </summary>
            public string Value
            {
                get => PropertyDescriptor?.GetValue(WellInfo)?.ToString() ?? null;
                set
                {
                    ReferEntry.AddValue(PropertyDescriptor.Name, value);
                    PropertyDescriptor?.SetValue(WellInfo, value);
                }
            }
            public List<string> Items { get; set; } = new List<string>();
        }

        public class ReferDataModel
        {
            public ReferEntry Entry { get; set; }
            public ReferInfoData Data { get; set; }
        }

        public class GoalDataModel
        {
            public OneGisGoal Goal { get; set; }
            public WellInfo WellInfo { get; set; }
            /// <summary>
            /// Selection comes from WellInfo.GisGoal, and setting false does nothing. A row is
            /// therefore deselected only when another row stores its own name, as a radio group
            /// does.
            /// </summary>
            public bool IsSelected { get { return WellInfo.GisGoal == Goal.Name; } set { if (value) { WellInfo.GisGoal = Goal.Name; } } }
            
        }

        public class GoalTypeDataModel
        {
            public string Name { get; set; }
            public WellInfo WellInfo { get; set; }
            /// <summary>
            /// This works like GoalDataModel.IsSelected but against WellInfo.GisGoalType.
            /// </summary>
            public bool IsSelected { get { return WellInfo.GisGoalType == Name; } set { if (value) { WellInfo.GisGoalType = Name; } } }
        }
    }

}
