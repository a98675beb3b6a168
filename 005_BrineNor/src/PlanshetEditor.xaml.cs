/*
 * Two WPF editor windows and a value converter. PlanshetEditorWindow edits a Planshet and
 * PriborConfigEditWindow edits a PriborConfig, each in one of two modes. In file mode the object
 * is loaded from a path, the file menu is shown, the button panel is collapsed, and saving goes
 * through SaveCmd or SaveAsCmd. In dialog mode the caller's object is edited in place. Edit
 * handlers set a Changed flag; on closing in dialog mode, unsaved changes trigger a save prompt.
 * GainsConverter turns a float array into a list for bindings.
 */
using System;
using System.Linq;
using System.Windows;
using Brideno;
using System.Windows.Controls;
using Brideno.Controls;
using System.IO;
using Brideno.Registration;
using System.Collections.Generic;
using System.Windows.Threading;
using System.IO.Ports;
using System.ComponentModel;
using RalnoRia;

namespace BrineNor
{
    public partial class PlanshetEditorWindow : Window
    {
        public Planshet Planshet { get; }
        /// <summary>
        /// Set by every edit handler and read only in Window_Closing to decide whether to ask about
        /// saving.
        /// </summary>
        bool Changed;
        /// <summary>
        /// Stays false until Loaded fires. This keeps text changes raised while the window first
        /// binds from counting as user edits.
        /// </summary>
        bool Inited = false;
        public bool OpenFileMode { get; set; } = false;
        public PlanshetEditorWindow(string fileName)
        {
            // File mode makes Window_Closing skip the save prompt entirely, because saving here is
            // done through the file menu commands.
            OpenFileMode = true;
            InitializeComponent();           
            OpenWindowsHelper.LimitWindowHeight(this);
            FillRtfItems();
            var pln = Planshet.FromFile(fileName);
            Title = Brideno.StringExtentions.Loc("Planshet settings - ", "Настройка планшета - ") + pln.Name.ToUpper();
            // The window content binds to the planshet, while the file menu binds to the window
            // itself so its SaveCmd and SaveAsCmd bindings resolve.
            DataContext = Planshet = pln;
            FileMenu.DataContext = this;
            FileMenu.Visibility = Visibility.Visible;
            ButtonsStackPanel.Visibility = Visibility.Collapsed;
            // This runs after Planshet is assigned, because it reads Planshet.PriborNumber.
            SetToolNumberMode();
        }

        /// <summary>
        /// Each read of the property builds a fresh command around the current Planshet.
        /// </summary>
        public WindowCommand SaveCmd => new WindowCommand(()=> { Planshet.Save(); });  
        public WindowCommand SaveAsCmd => new WindowCommand(()=> { UIUtils.SaveAs(Planshet); });

        public PlanshetEditorWindow(Planshet planshet)
        {
            InitializeComponent();
            OpenWindowsHelper.LimitWindowHeight(this);
            FillRtfItems();
            Title = Brideno.StringExtentions.Loc("Planshet settings - ", "Настройка планшета - ") + planshet.Name.ToUpper();
            // In dialog mode the handlers below assign edits straight into this caller-owned
            // object, so the caller sees them whatever the dialog result.
            DataContext = Planshet = planshet;             
            SetToolNumberMode();

        }

        /// <summary>
        /// Looks up the property descriptor with this exact name and returns its DisplayName for
        /// use in titles. For example, nameof(Planshet.Warnings) gives "Warnings", which maps to
        /// whatever display name the descriptor reports. An unknown name is returned unchanged.
        /// </summary>
        private string GetPropName(string propName)
        {
            var prop = TypeDescriptor.GetProperties(Planshet).Cast<PropertyDescriptor>().FirstOrDefault(p => p.Name == propName);
            if (prop != null) return prop.DisplayName;
            else return propName;
        }

        private void SetToolNumberMode()
        {
            // Exactly one of the two group boxes is visible: the plural one when NeedExpand is
            // true, the single one otherwise.
            NumberGroupBox.Visibility = Planshet.PriborNumber.NeedExpand ? Visibility.Collapsed : Visibility.Visible;
            NumbersGroupBox.Visibility = Planshet.PriborNumber.NeedExpand ? Visibility.Visible : Visibility.Collapsed;                                    
        }

        private void FillRtfItems()
        {
            // Offers the .rtf files in the REPORT folder under the application path, listed by
            // file name without their directory. Directory.GetFiles throws if that folder does not
            // exist.
            var dir = Path.Combine(RegPaths.App, "REPORT");
            RTFHeaderComboBox.ItemsSource = Directory.GetFiles(dir, "*.rtf").Select(f => Path.GetFileName(f)).ToList();
        }

        private void ItemsListEditorControl_TryGetNewItem(object sender, TryGetNewItemEventArgs e)
        {
            var list = Planshet.GetNewPlanshetMethodVariants();
            // If no variant is selected, the add is cancelled rather than inserting a null item.
            var sel =  OneItemSelectWindow.ShowSelectDialog<NewItemVariant>(this, list, "Выберите тип", 0);
            if (sel != null) e.NewItem = sel.NewItem;
            else e.Cancel = true;
        }

        private async void CurveWriteParamsButton_Click(object sender, RoutedEventArgs e)
        {
            // A null result from the property editor leaves both the parameters and Changed
            // untouched.
            var p = await Brideno.GlobalUI.UI.EditObjectProps<LasWritingParams>(Planshet.LasWritingParams,GetPropName(nameof(Planshet.LasWritingParams)));
            if (p != null) { Planshet.LasWritingParams = p; Changed=true;}
        }        

        private void WarningsButton_Click(object sender, RoutedEventArgs e)
        {            
            // The editor works on an XML clone, so the original collection is only replaced when
            // the list editor returns true.
            var wl = Planshet.Warnings.CloneXml<WarningCollection>();
            var pg = new ItemsListEditorWindow(wl) { Title = GetPropName(nameof(Planshet.Warnings)) };
            if (pg.ShowDialog() ==true) { Planshet.Warnings = wl;Changed=true;}            
        }

        private async void CustomFileFormatButton_Click(object sender, RoutedEventArgs e)
        {
            var p = await Brideno.GlobalUI.UI.EditObjectProps<UserFormat>(Planshet.UserFormat,GetPropName(nameof(Planshet.UserFormat)));
            if (p != null) { Planshet.UserFormat = p; Changed = true;}       
        }


        private void ItemsListEditorControl_PropertyValueChanged(object sender, GridPropertyChangedEventArgs e)
        {
            // A change to ConstantSourse re-runs the visibility choice between the number group
            // boxes and refreshes the numbers list so its items redraw. Any other property change
            // only marks the planshet changed.
            if (e.PropertyName == "ConstantSourse")
            {
                SetToolNumberMode();
                NumbersItemsControl.Items.Refresh();
            }
            Changed = true;
        }

        private void ChangePriborButton_Click(object sender, RoutedEventArgs e)
        {
            var cfgPath = RegPaths.CfgPath;
            // The choices are the .pcfg file names in the config folder, without their extension.
            List<string> names = new List<string>(Directory.GetFiles(cfgPath, "*.pcfg").Select(f=>Path.GetFileNameWithoutExtension(f)));
            var win = new GetStringWithSourceWindow(Planshet.PriborName, names) { Title = GetPropName(nameof(Planshet.PriborName)), Owner=this};           
            if (win.ShowDialog()==true)
            {
                Planshet.PriborName = win.SelectedString;
                // PriborName is set from code here, so the bound text block is refreshed
                // explicitly.
                PriborNameTextBlock.UpdateTextBinding();
                Changed = true;
            }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the window, and Window_Closing then sees true, so no
            // prompt appears.
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // A false result does not suppress the prompt: if Changed is set, Window_Closing still
            // asks whether to save.
            DialogResult = false;
        }

        private void ItemsListEditorControl_Added(object sender, Brideno.Controls.AddItemEventArgs e)
        {
            Changed = true;
        }

        private void ItemsListEditorControl_Deleted(object sender, EventArgs e)
        {
            Changed = true;
        }

        private void ItemsListEditorControl_Cleared(object sender, EventArgs e)
        {
            Changed = true;
        }

        private void NumberComboBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (Inited) Changed = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Inited = true;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // File mode never prompts.
            if (OpenFileMode==false)
            {
                if (DialogResult != true && Changed)
                {
                    // The question allows a third answer. A null answer cancels the close and
                    // keeps the window open; true or false becomes the DialogResult the caller
                    // receives.
                    var res = MessageBoxWindow.Question(Brideno.StringExtentions.Loc("Save changes?", "Сохранить изменения?", "Dəyişikliklər saxıanılsın?"), Title, MessageBoxWindow.IconImage.Question, true);
                    if (res == null)
                    {
                        e.Cancel = true;
                        return;
                    }
                    DialogResult = res;                 
                }
            }
        }
    }    

    public partial class PriborConfigEditWindow : Window
    {
        public PriborConfig Cfg { get; }
        /// <summary>
        /// Set only by propertyGrid_PropertyValueChanged, including edits written back through the
        /// description and big-string editors.
        /// </summary>
        bool Changed;
        public bool OpenFileMode { get; set; }=false;

        /// <summary>
        /// With this constructor Cfg stays null and the grid has no selected object.
        /// </summary>
        public PriborConfigEditWindow()
        {
         InitializeComponent();
         OpenWindowsHelper.LimitWindowHeight(this);
        }

        public PriborConfigEditWindow(string fileName)
        {
            OpenFileMode = true;
            InitializeComponent();
            OpenWindowsHelper.LimitWindowHeight(this);
            Cfg = PriborConfig.FromFile(fileName);
            propertyGrid.SelectedObject = Cfg;
            Title = Cfg.Name;
            FileMenu.Visibility = Visibility.Visible;
            ButtonsStackPanel.Visibility = Visibility.Collapsed;
            // The window is its own DataContext, so bindings reach Cfg and the save commands
            // through it.
            DataContext = this;
        }

        public WindowCommand SaveCmd => new WindowCommand(() => { Cfg.Save(); });
        public WindowCommand SaveAsCmd => new WindowCommand(() => { UIUtils.SaveAs(Cfg); });

        public PriborConfigEditWindow(PriborConfig cfg)
        {            
            InitializeComponent();
            OpenWindowsHelper.LimitWindowHeight(this);
            FileMenu.Visibility = Visibility.Collapsed;
            // In dialog mode the grid edits the caller's config in place.
            propertyGrid.SelectedObject = cfg;          
            Cfg = cfg;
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

      private void EditDescription_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag must hold the grid's PropertyItem; for any other sender or tag
            // nothing happens.
            if (sender is Button btn)
            {
                if (btn.Tag is Xceed.Wpf.Toolkit.PropertyGrid.PropertyItem pi)
                {
                    // A null value is edited as an empty string.
                    var text = pi.Value?.ToString() ?? "";                   
                    var win = new RtfEditorWindow(text) { Owner = this,Title="Описание" };
                    if (win.ShowDialog() == true)
                    {
                        // Only an accepted editor writes back, and it writes the text produced by
                        // GetPropertyGridValue.
                        pi.Value = win.GetPropertyGridValue();
                    }
                }
            }
        }

        private void BigStringEdit_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button btn)
            {
                if (btn.Tag is Xceed.Wpf.Toolkit.PropertyGrid.PropertyItem pi)
                {
                    // The same Tag convention applies here; the editor window is titled with the
                    // property's display name.
                    var text = pi.Value?.ToString() ?? "";
                    var win = new BigStringEditorWindow(text) { Owner = this, Title = pi.DisplayName };
                    if (win.ShowDialog() == true)
                    {
                        pi.Value = win.SelectedText;
                    }
                }
            }
        }
        /// <summary>
        /// Uses the same prompt rules as the planshet editor: no prompt in file mode, and a null
        /// answer cancels the close.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (OpenFileMode == false)
            {
                if (DialogResult != true && Changed)
                {
                    var res = MessageBoxWindow.Question(Brideno.StringExtentions.Loc("Save changes?", "Сохранить изменения?", "Dəyişikliklər saxıanılsın?"), Title, MessageBoxWindow.IconImage.Question, true);
                    if (res == null)
                    {
                        e.Cancel = true;
                        return;
                    }
                    DialogResult = res;
                }
            }
        }
        private void propertyGrid_PropertyValueChanged(object sender, Xceed.Wpf.Toolkit.PropertyGrid.PropertyValueChangedEventArgs e)
        {
            Changed = true;
        }
    }

    public class GainsConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// A float array becomes a List&lt;float&gt; of the same values, so {1.5f, 2f} gives a
        /// two-item list. Any other input, including null, yields null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is float[] def)
            {
                return def.ToList();
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Converting back always throws NotImplementedException, so this converter only serves
            // source-to-target bindings.
            throw new NotImplementedException();
        }
    }
}
