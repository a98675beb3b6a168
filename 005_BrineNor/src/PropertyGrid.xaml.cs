/*
 * Builds a WPF editing grid for the public properties of one or more selected objects, with labels
 * in column 0, a splitter in column 1 and editors in column 2 of MainGrid. SetSelectedObjects
 * collects browsable descriptors through TypeDescriptor. With several objects it keeps only the
 * properties that all of them share. It sorts them by PropertyOrderAttribute and then by name,
 * groups them by category and hands them to SetProps, which rebuilds every row. AddEditor picks an
 * editor for each property: first from the static registries, then from marker attributes, then
 * from the property type. Each editor writes back through SetPropertyValue, which raises
 * PropertyChanged and assigns the value to every selected object. BuildComplited stays false
 * during a rebuild so that filling editors with initial values writes nothing back.
 */
using Brideno;
using Brideno.Standard;
using Brideno.Standard.Attributes;
using RalnoRia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Control = System.Windows.Controls.Control;
using MessageBox = System.Windows.MessageBox;
using UserControl = System.Windows.Controls.UserControl;

namespace BrineNor
{
    /// <summary>
    /// Interaction logic for PropertyGrid.xaml
    /// </summary>
    public partial class PropertyGrid : UserControl
    {
        /// <summary>
        /// Current selection, assigned by SetSelectedObjects before any rows are built; every value
        /// read and write loops over it, so it must be set before any editor is used.
        /// </summary>
        object[] Objects;
        /// <summary>
        /// False while SetProps is rebuilding rows. Setting an editor's initial Text or selection
        /// fires its change handler, and this flag makes SetPropertyValue and the array row handler
        /// ignore those calls.
        /// </summary>
        bool BuildComplited=false;
        /// <summary>
        /// Property name mapped to the runtime type of the first selected object that supplied a
        /// descriptor with that name; AddEditor combines it with the name to look up registered
        /// custom editors.
        /// </summary>
        Dictionary<string, Type> PropertyOwners = new Dictionary<string, Type>();
        /// <summary>
        /// Half-transparent red (alpha 128) background shown on a text box whose text the converter
        /// rejected; the property keeps its previous value.
        /// </summary>
        Brush ErrorBkBrush = new SolidColorBrush(Color.FromArgb(128, 190, 0, 0));

        /// <summary>
        /// Registries shared by all grid instances, keyed by the owning type's FullName plus "."
        /// plus the property name, e.g. "Ns.Sensor.Port"; window editors are checked before control
        /// editors.
        /// </summary>
        static Dictionary<string, Type> EditorWindows = new Dictionary<string, Type>();
        static Dictionary<string, Type> EditorControls = new Dictionary<string, Type>();

        /// <summary>
        /// Регистрирует объект окна для редактирования свойства. Окно показывается по клику на кнопку. 
        /// </summary>
        /// <param name="type">Тип с свойством</param>
        /// <param name="propertyName">Имя свойства</param>
        /// <param name="editorWindowType">Окно(Window) для редактирования свойства. Должен реализовывать IPropertyGridEditorWindow</param>
        public static void RegisterEditorWindow(Type type, string propertyName, Type editorWindowType)
        {
            // Both checks run before anything is stored, so the registry only ever holds types
            // that AddEditorWindowControl can cast to IPropertyGridEditorWindow.
            if (!editorWindowType.GetInterfaces().Contains(typeof(IPropertyGridEditorWindow))) throw new ArgumentException("editorWindowType must be IPropertyGridEditorWindow");
            // IsSubclassOf is strict, so passing typeof(Window) itself is rejected; only derived
            // window types pass.
            if(!editorWindowType.IsSubclassOf(typeof(Window))) throw new ArgumentException("editorWindowType must be Window");

            var name = type.FullName + "." + propertyName;
            // Registering the same type and property again replaces the earlier editor type.
            EditorWindows[name] = editorWindowType;
        }

        /// <summary>
        /// Регистрирует контрол для редактирования свойства.
        /// </summary>
        /// <param name="type">Тип с свойством</param>
        /// <param name="propertyName">Имя свойства</param>
        /// <param name="editorControlType">Контрол для редактирования свойства. Должен реализовывать IPropertyGridEditorControl</param>
        public static void RegisterEditorControl(Type type, string propertyName, Type editorControlType)
        {
            // Same validation as for windows, but the type must implement
            // IPropertyGridEditorControl and derive strictly from a WPF Control.
            if (!editorControlType.GetInterfaces().Contains(typeof(IPropertyGridEditorControl))) throw new ArgumentException("editorControlType must be IPropertyGridEditorControl");
            if (!editorControlType.IsSubclassOf(typeof(Control))) throw new ArgumentException("editorControlType must be Control");

            var name = type.FullName + "." + propertyName;
            EditorControls[name] = editorControlType;
        }

        /// <summary>
        /// По умолчанию свойства не группируются по категориям
        /// </summary>
        public bool ShowCategory { get; set; }

        /// <summary>
        /// Вызывается когда в свойство онло записано новое значение
        /// </summary>
        public event EventHandler<GridPropertyChangedEventArgs> PropertyChanged;

        public PropertyGrid()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Writes one value to every selected object; this is how all editors except array rows
        /// commit edits.
        /// </summary>
        private void SetPropertyValue(PropertyDescriptor p, object val)
        {
            // Ignores calls made while rows are being built, so initial values pushed into editors
            // are not written back or reported.
            if (BuildComplited == false) return;
            // The event is raised before the objects are assigned, so handlers that read the
            // selected objects still see the old value.
            PropertyChanged?.Invoke(this, new GridPropertyChangedEventArgs() { PropertyName = p.Name, NewValue = val });

            foreach (var o in Objects)
            {
                // A public property with the same name on the concrete type is preferred; the
                // descriptor is used only when reflection finds none, e.g. for properties added by
                // a custom type descriptor.
                var prop = o.GetType().GetProperties().FirstOrDefault(pp => pp.Name == p.Name);
                if (prop != null)
                    prop.SetValue(o, val);
                else
                    p.SetValue(o, val);
            }
        }

        /// <summary>
        /// Returns the value shared by all selected objects, or null when any object has null or
        /// the values differ. For example, values 5 and 5 give 5, values 5 and 7 give null, and
        /// editors then show an empty or unselected state.
        /// </summary>
        private object GetPropertyValue(PropertyDescriptor p)
        {
            object result = null;

            for (int i = 0; i < Objects.Length; i++)
            {
                var o = Objects[i];

                var prop = o.GetType().GetProperties().FirstOrDefault(pp => pp.Name == p.Name);

                object val = null;

                if (prop != null)
                    val = prop.GetValue(o);
                else
                    val = p.GetValue(o);

                // A single null ends the scan at once, even if other objects hold values.
                if (val == null) return null;
                if (i == 0)
                    result = val;
                else if (!result.Equals(val))
                    return null;
            }

            return result;
        }

        /// <summary>
        /// Returns the first attribute on the descriptor that is assignable to T, or default(T),
        /// which is null for attribute classes.
        /// </summary>
        private T GetAttribute<T>(PropertyDescriptor pi)
        {
            var a = pi.Attributes.Cast<Attribute>().FirstOrDefault(at => at is T);
            // The cast goes through object because T has no constraint that lets an Attribute be
            // converted to it directly.
            if (a != null) return (T)(object)a;
            return default(T);
        }

        /// <summary>
        /// Resolves the converter named in a TypeConverterAttribute and creates a new instance
        /// through its parameterless constructor. It returns null when there is no attribute, when
        /// Type.GetType cannot resolve the name, or when the type is not a TypeConverter; the
        /// caller then keeps its default converter.
        /// </summary>
        private TypeConverter GetCustomTypeConverter(PropertyDescriptor p)
        {
            var tc = GetAttribute<TypeConverterAttribute>(p);
            if (tc != null)
            {
                var type = Type.GetType(tc.ConverterTypeName);
                if (type != null)
                    return Activator.CreateInstance(type) as TypeConverter;
            }

            return null;
        }


        private string GetDisplayName(PropertyDescriptor p)
        {
            return p.DisplayName;
        }

        /// <summary>
        /// Properties without PropertyOrderAttribute get 0, so they sort alongside properties
        /// explicitly ordered 0.
        /// </summary>
        private int GetPropOrderIndex(PropertyDescriptor p)
        {
            var order = GetAttribute<PropertyOrderAttribute>(p);
            if (order != null) return order.Order;
            return 0;
        }

        /// <summary>
        /// GlobalizedCategoryAttribute takes precedence over CategoryAttribute; an empty string
        /// means uncategorised, and SetProps lists that group first.
        /// </summary>
        private string GetPropertyCategory(PropertyDescriptor p)
        {
            var cat = GetAttribute<GlobalizedCategoryAttribute>(p);
            if (cat != null) return cat.Category;
            var cat1 = GetAttribute<CategoryAttribute>(p);
            if (cat1 != null) return cat1.Category;
            return "";
        }

        private bool AllObjectsHasProperty(PropertyDescriptor prop)
        {
            // Requires a reflected public property with the same name and the same type on each
            // object's runtime type, so a descriptor only TypeDescriptor exposes is dropped
            // whenever several objects are selected.
            return Objects.All(o => o.GetType().GetProperties().Any(p => p.Name == prop.Name && p.PropertyType == prop.PropertyType));
        }

        /// <summary>
        /// Replaces the selection and rebuilds the whole grid. Callers should await it, because
        /// file search editors load their items asynchronously while rows are created.
        /// </summary>
        public async Task SetSelectedObjects(params object[] objects)
        {
            // Stored first, because the editors created during SetProps read their initial values
            // from these objects.
            Objects = objects;

            var props = new List<PropertyDescriptor>();
            var order = new Dictionary<string, int>();
            foreach (var o in objects)
            {
                var pds = TypeDescriptor.GetProperties(o).Cast<PropertyDescriptor>().ToList();

                foreach (var p in pds)
                {
                    var browsableAttr = GetAttribute<BrowsableAttribute>(p);
                    if (browsableAttr == null || browsableAttr.Browsable) //Не показываем свойства с Browsable=false 
                    {
                        // The first descriptor seen for a name wins; descriptors with the same
                        // name on later objects are skipped, and their order index and owner type
                        // are ignored.
                        if (!props.Any(pr => pr.Name == p.Name))
                        {
                            props.Add(p);
                            order[p.Name] = GetPropOrderIndex(p);
                            PropertyOwners[p.Name] = o.GetType();//Храним тип к которому относится свойство с таким именем
                        }
                    }
                }
            }

            // With a single object every browsable descriptor is kept, including ones not backed
            // by a reflected property.
            if (objects.Length > 1)
            {
                props = props.Where(p => AllObjectsHasProperty(p)).ToList();
            }

            //Для того чтобы в порядке PropertyOrderAttribute но если порядок одинаровый - по алфавиту
            props = props.OrderBy(p => p.Name).ToList();
            // This works because LINQ OrderBy is stable: sorting by name first and then by order
            // index keeps names alphabetical within equal indexes. For example, A(1), C(0), B(0)
            // becomes B, C, A.
            props = props.OrderBy(p => order[p.Name]).ToList();

            //Группируем по категории
            Dictionary<string, List<PropertyDescriptor>> CatProps = new Dictionary<string, List<PropertyDescriptor>>();
            // When ShowCategory is false every property lands in the single "" group, so no
            // category headers appear.
            foreach (var p in props)
            {
                var cat = "";
                if(ShowCategory)
                    cat=GetPropertyCategory(p);

                if (CatProps.ContainsKey(cat) == false)
                    CatProps[cat] = new List<PropertyDescriptor>();

                CatProps[cat].Add(p);
            }

            await SetProps(CatProps);
        }

        /// <summary>
        /// Adds a 1-pixel splitter in column 1, between the labels and the editors.
        /// </summary>
        private void AddSplitter()
        {
            var splitter = new GridSplitter();
            splitter.HorizontalAlignment = HorizontalAlignment.Center;
            splitter.VerticalAlignment = VerticalAlignment.Stretch;
            splitter.Background = new SolidColorBrush(Colors.LightGray);
            splitter.ShowsPreview = true;
            splitter.Width = 1;
            splitter.Margin = new Thickness(2);

            Grid.SetColumn(splitter, 1);
            // Spans 10000 rows so the splitter covers every row SetProps may add without knowing
            // the count in advance.
            Grid.SetRowSpan(splitter, 1000 * 10);
            MainGrid.Children.Add(splitter);
        }

        /// <summary>
        /// Adds a bold, grey header row spanning all three columns; the caller passes the next free
        /// row index and advances it by one.
        /// </summary>
        private void AddCategory(int row, string cat)
        {
            MainGrid.RowDefinitions.Add(new RowDefinition());
            var txt = new TextBlock
            {
                Text = cat,
                Padding = new Thickness(16, 4, 4, 4),
                FontWeight = FontWeights.Bold,
                Background = new SolidColorBrush(Color.FromArgb(255, 220, 220, 220))
            };
            Grid.SetRow(txt, row);
            Grid.SetColumn(txt, 0);
            Grid.SetColumnSpan(txt, 3);
            MainGrid.Children.Add(txt);
        }

        /// <summary>
        /// Adds a thin grey line spanning all three columns, top-aligned in its row. It returns the
        /// line so that array element rows can hide it with the rest of the element.
        /// </summary>
        private FrameworkElement AddSeparatorLine(int row)
        {
            MainGrid.RowDefinitions.Add(new RowDefinition());
            // X1=0, X2=1 with Stretch.Fill scales the one-unit segment to the full width of the
            // cell span.
            var line = new Line
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Top,
                Stroke = new SolidColorBrush(Colors.Gray),
                Stretch = Stretch.Fill,
                Margin = new Thickness(1),

                StrokeThickness = 0.5,
                X1 = 0,
                X2 = 1
            };
            Grid.SetRow(line, row);
            Grid.SetColumn(line, 0);
            Grid.SetColumnSpan(line, 3);
            MainGrid.Children.Add(line);
            return line;
        }

        /// <summary>
        /// Builds the label, text editor and separator for one element of an array property. All
        /// three start collapsed and are returned so the expand button in AddArrayItem can show or
        /// hide them together; obj is the array instance the element descriptor reads and writes.
        /// </summary>
        List<FrameworkElement> AddArrayRow(PropertyDescriptor p, int row, object obj)
        {
            var result = new List<FrameworkElement>();

            MainGrid.RowDefinitions.Add(new RowDefinition());
            var txt = new TextBlock
            {
                Text = GetDisplayName(p),
                Margin = new Thickness(48, 4, 4, 4),
                Visibility = Visibility.Collapsed
            };
            Grid.SetRow(txt, row);
            Grid.SetColumn(txt, 0);
            MainGrid.Children.Add(txt);

            var editTb = new TextBox
            {
                BorderThickness = new Thickness(0),
                Padding = new Thickness(2),
                FontWeight = FontWeights.Medium,
                Margin = new Thickness(4, 2, 4, 2),
                IsEnabled = (p.IsReadOnly == false),
                Visibility = Visibility.Collapsed
            };

            // The context hands the element descriptor and the owning array to the converter
            // during conversions.
            var context = new MyContext(p) { Instance = obj };

            // Text editing is enabled only for writable elements whose converter accepts strings;
            // otherwise the box stays disabled and shows the value read-only.
            if (p.IsReadOnly == false && p.Converter.CanConvertFrom(context, typeof(string)))
            {
                // Original background, restored after a previously failed conversion succeeds.
                var bg = editTb.Background;
                editTb.TextChanged += (sender, e) =>
                {
                    // Initial Text assignments below raise TextChanged while the grid is still
                    // being built, so they are ignored here.
                    if (this.BuildComplited == false) return;

                    var val = p.GetValue(obj);
                    // Elements whose current value is null are left unchanged whatever is typed.
                    if (val != null)
                    {
                        var converter = p.Converter;
                        if (converter != null)
                            try
                            {
                                var obj1 = converter.ConvertFrom(context, null, editTb.Text);
                                // Writes straight to the array element through the descriptor, not
                                // through SetPropertyValue, so PropertyChanged is not raised for
                                // element edits.
                                p.SetValue(obj, obj1);
                                editTb.Background = bg;
                            }
                            catch
                            {
                                // Any conversion exception only turns the box red and keeps the
                                // old element value.
                                editTb.Background = ErrorBkBrush;
                            }
                    }
                };
            }
            else
                editTb.IsEnabled = false;

            // Strings are shown as they are; other non-null values go through the converter's
            // string form, and a null result leaves the box empty.
            var val1 = p.GetValue(obj);
            if (val1 is string)
                editTb.Text = (string)val1;
            else if (val1 != null && p.Converter is TypeConverter)
            {
                var converter = p.Converter;
                var s = converter.ConvertTo(context, null, val1, typeof(string));
                if (s != null)
                    editTb.Text = s.ToString();
            }
            Grid.SetRow(editTb, row);
            Grid.SetColumn(editTb, 2);

            // The separator is placed in the element's own row, top-aligned, so it draws a line
            // above the element.
            var l = AddSeparatorLine(row++);
            l.Visibility = Visibility.Collapsed;

            result.Add(txt);
            result.Add(l);
            MainGrid.Children.Add(editTb);
            result.Add(editTb);

            return result;
        }


        /// <summary>
        /// Adds an expandable array property: a header row with a toggle button and the name,
        /// followed by one collapsed row per element. It returns the next free row index so
        /// AddPropertyRow's caller continues after the elements.
        /// </summary>
        private int AddArrayItem(PropertyDescriptor p, int row, ArrayConverter ac)
        {
            MainGrid.RowDefinitions.Add(new RowDefinition());
            var sp = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Margin = new Thickness(8, 4, 4, 4)
            };

            var btn = new System.Windows.Controls.Primitives.ToggleButton
            {
                Content = ">",
                Margin = new Thickness(1),
                MinWidth = 20,
                Height = 25,
                Padding = new Thickness(1),
                IsChecked = false
            };
            var txt = new TextBlock
            {
                Text = GetDisplayName(p),
                Margin = new Thickness(4, 4, 4, 4)
            };
            sp.Children.Add(btn);
            sp.Children.Add(txt);
            if (string.IsNullOrEmpty(p.Description) == false)
                sp.ToolTip = p.Description;
            Grid.SetRow(sp, row);
            Grid.SetColumn(sp, 0);
            MainGrid.Children.Add(sp);
            row++;

            // The instance is the value all selected objects share; if they differ it is null, and
            // the converter may then return no element descriptors.
            var context = new MyContext(p) { Instance = GetPropertyValue(p) };

            var descriptors = ac.GetProperties(context, GetPropertyValue(p), new Attribute[] { });

            List<FrameworkElement> elements = new List<FrameworkElement>();
            // A null descriptor collection is treated as empty, leaving just the header row.
            foreach (PropertyDescriptor c in descriptors ?? PropertyDescriptorCollection.Empty)
            {
                elements.AddRange(AddArrayRow(c, row, context.Instance));
                row++;
            }

            // Each click sets every element control's visibility to match the toggle; ">" means
            // collapsed and "<" means expanded.
            btn.Click += (sender, e) =>
            {
                foreach (var c in elements)
                {
                    c.Visibility = btn.IsChecked.GetValueOrDefault() ? Visibility.Visible : Visibility.Collapsed;
                }
                btn.Content = btn.IsChecked.GetValueOrDefault() ? "<" : ">";
            };

            return row;
        }

        /// <summary>
        /// Adds one property at the given row and returns the next free row. Array properties are
        /// delegated whole to AddArrayItem; others get a label in column 0 and an editor from
        /// AddEditor in column 2.
        /// </summary>
        private async Task<int> AddPropertyRow(PropertyDescriptor p, int row)
        {
            if (p.Converter is ArrayConverter)
            {
                return AddArrayItem(p, row, p.Converter as ArrayConverter);
            }

            MainGrid.RowDefinitions.Add(new RowDefinition());
            var txt = new TextBlock
            {
                Text = GetDisplayName(p),
                Margin = new Thickness(8, 4, 4, 4)
            };
            if (string.IsNullOrEmpty(p.Description) == false)
                txt.ToolTip = p.Description;
            Grid.SetRow(txt, row);
            Grid.SetColumn(txt, 0);
            MainGrid.Children.Add(txt);



            await AddEditor(p, row);

            row++;

            return row;
        }

        /// <summary>
        /// Clears MainGrid and rebuilds it from grouped descriptors. Row indexes are counted in i,
        /// and each helper is handed the current i before it is advanced. Groups are ordered by
        /// key, so the uncategorised "" group comes first.
        /// </summary>
        private async Task SetProps(Dictionary<string, List<PropertyDescriptor>> props)
        {
            BuildComplited = false;
            MainGrid.RowDefinitions.Clear();
            MainGrid.Children.Clear();
            AddSplitter();
            int i = 0;

            // Row 0 is always a separator line, so the first property starts at row 1 or, with
            // categories shown, after the first header.
            AddSeparatorLine(i++);
            foreach (var c in props.Keys.OrderBy(k=>k))
            {
                if(ShowCategory)
                    AddCategory(i++, c);
                foreach (var p in props[c])
                {
                    i = await AddPropertyRow(p, i);
                    AddSeparatorLine(i++);
                }
            }

            // Set only after every editor exists; from here on, user changes in editors are
            // written to the objects.
            BuildComplited = true;
        }

        /// <summary>
        /// True for integer and floating-point type codes plus Decimal. Char and Boolean return
        /// false, and so do nullable numeric types, since their type code is Object; AddEditor
        /// handles those separately.
        /// </summary>
        public static bool IsNumericType(Type t)
        {
            var tc = Type.GetTypeCode(t);
            return (tc == TypeCode.Byte ||
            tc == TypeCode.SByte ||
            tc == TypeCode.UInt16 ||
            tc == TypeCode.UInt32 ||
            tc == TypeCode.UInt64 ||
            tc == TypeCode.Int16 ||
            tc == TypeCode.Int32 ||
            tc == TypeCode.Int64 ||
            tc == TypeCode.Decimal ||
            tc == TypeCode.Double ||
            tc == TypeCode.Single);
        }

        /// <summary>
        /// Places a registered custom control editor, but only when exactly one object is selected;
        /// with several objects the row keeps just its label. The control is created through its
        /// parameterless constructor and receives the current value only when it is non-null.
        /// </summary>
        private void AddEditorControlControl(PropertyDescriptor p, int row, Type editorControl)
        {
            if (Objects.Length == 1)
            {
                var val = GetPropertyValue(p);
                var c = Activator.CreateInstance(editorControl);
                if (c is IPropertyGridEditorControl)
                {
                    var e = (c as IPropertyGridEditorControl);
                    if (val != null)
                        e.SetPropertyGridValue(val);
                    var c1 = c as Control;
                    if (c1 != null)
                    {
                        Grid.SetRow(c1, row);
                        Grid.SetColumn(c1, 2);
                        MainGrid.Children.Add(c1);
                    }
                }
            }
        }

        /// <summary>
        /// Places a text summary and an Edit button that opens a registered or built-in editor
        /// window; this happens only when exactly one object is selected. A first window instance
        /// is created just to format the summary through GetValueText.
        /// </summary>
        private void AddEditorWindowControl(PropertyDescriptor p, int row, Type editorWindow)
        {
            if (Objects.Length == 1)
            {
                var val = GetPropertyValue(p);

                var dp = new DockPanel
                {
                    LastChildFill = false,
                    Margin = new Thickness(4)
                };
                var p1 = new Button
                {
                    Content = "Edit".Loc("Изменить"),
                    Margin = new Thickness(4, 2, 4, 2)
                };
                var w = Activator.CreateInstance(editorWindow) as IPropertyGridEditorWindow;
                var txt = new TextBlock
                {
                    Text = w.GetValueText(val),
                    Margin = new Thickness(4, 2, 4, 2),
                    FontWeight = FontWeights.Medium
                };
                DockPanel.SetDock(txt, Dock.Left);
                // Each click creates a new window, so no state carries over from an earlier
                // dialog.
                p1.Click += (o, e) =>
                {
                    w = Activator.CreateInstance(editorWindow) as IPropertyGridEditorWindow;
                    if (w != null)
                    {
                        w.Title = GetDisplayName(p);
                        w.Owner = Window.GetWindow(this);
                        var val1 = GetPropertyValue(p);
                        // When the current value is null the click does nothing and no dialog is
                        // shown.
                        if (val1 != null)
                        {
                            // The window edits the result of CloneXml instead of the live value,
                            // so cancelling leaves the object untouched; only a true dialog result
                            // writes the edited value back.
                            var val2 = val1.CloneXml();
                            w.SetPropertyGridValue(val2);
                            if (w.ShowDialog().GetValueOrDefault())
                            {
                                var val3 = w.GetPropertyGridValue();
                                SetPropertyValue(p, val3);
                                txt.Text = w.GetValueText(val3);
                            }
                        }
                    }
                };
                // With LastChildFill off, the button stays at the right edge and the summary text
                // at the left.
                DockPanel.SetDock(p1, Dock.Right);
                dp.Children.Add(p1);
                dp.Children.Add(txt);

                Grid.SetRow(dp, row);
                Grid.SetColumn(dp, 2);
                MainGrid.Children.Add(dp);
            }
        }

        /// <summary>
        /// Chooses and places the editor for one property. The priority is: a custom editor
        /// registered for the owner type and property, then the marker attributes in a fixed order,
        /// then the property type. Window-based editors place themselves, while control editors are
        /// returned and styled at the end. A type that matches no branch, e.g. DateTime, gets no
        /// editor and shows only its label.
        /// </summary>
        private async Task AddEditor(PropertyDescriptor p, int row)
        {
            Control control = null;
            var t = p.PropertyType;

            //Object может регистрировать свои кастомные редакторы через методы RegisterEditorWindow и RegisterEditorControl
            if (PropertyOwners.ContainsKey(p.Name))
            {
                var obj = PropertyOwners[p.Name];
                var fullname = obj.FullName + "." + p.Name;
                if (EditorWindows.ContainsKey(fullname))
                {
                    AddEditorWindowControl(p, row, EditorWindows[fullname]);
                    return;
                }
                else if (EditorControls.ContainsKey(fullname))
                {
                    AddEditorControlControl(p, row, EditorControls[fullname]);
                    return;
                }
            }

            var fsa = GetAttribute<FileSearсhAttribute>(p);
            var fgs = GetAttribute<FolderSelectEditorAttribute>(p);
            var cps = GetAttribute<ComPortEditorAttribute>(p);
            var psa = GetAttribute<PropertyWindowEditorAttribute>(p);
            var lsed = GetAttribute<LargeStringEditorAttribute>(p);

            // If several marker attributes are present, this order decides: property window, COM
            // port, folder, large string, then file search.
            if (psa != null)
            {
                AddEditorWindowControl(p, row, typeof(PropertyGridWindow));
            }
            else if (cps != null)
            {
                control = AddComPortEditor(p);
            }
            else if (fgs != null)
            {
                control = AddGetFolderEditor(p);
            }
            else if (lsed != null)
            {
                AddEditorWindowControl(p, row, typeof(LargeStringEditorWindow));
            }
            else if (fsa != null)
            {
                control = await AddFileSearchEditor(p, fsa);
            }
            else if (t.GetInterfaces().Contains(typeof(IItemsCollection)))
            {
                AddEditorWindowControl(p, row, typeof(ItemsListEditorWindow));
            }
            else if (t == typeof(string[]))
            {
                AddEditorWindowControl(p, row, typeof(StringArrayEditorWindow));
            }
            else if (t == typeof(System.Drawing.Color))
            {
                control = AddDrawingColorEditor(p);
            }
            else if (t.IsEnum)
            {
                control = AddEnumEditor(p, t);
            }
            else if (t == typeof(string))
            {
                control = AddStringEditor(p);
            }
            else if (t == typeof(bool))
            {
                control = AddBoolEditor(p);
            }
            else
            {
                // Nullable numeric types get a NullableConverter, whose ConvertFrom of an empty
                // string yields null, so clearing the box stores null. The chain below cannot
                // override this, because none of its branches match a nullable type.
                if (t == typeof(long?) || t == typeof(ulong?) || t == typeof(int?) || t == typeof(uint?) || t == typeof(short?) || t == typeof(ushort?) || t == typeof(decimal?) || t == typeof(double?) || t == typeof(byte?) || t == typeof(float?))
                    control = AddNumericEditor(p, new NullableConverter(t));

                // int, uint, double and decimal get dedicated converters; the remaining numeric
                // types fall back to the default converter TypeDescriptor returns.
                if (t == typeof(int))
                    control = AddNumericEditor(p, new Int32Converter());
                else if (t == typeof(uint))
                    control = AddNumericEditor(p, new UInt32Converter());
                else if (t == typeof(double))
                    control = AddNumericEditor(p, new NormDoubleConverter());
                else if (t == typeof(decimal))
                    control = AddNumericEditor(p, new NormDecimalConverter());
                else if (IsNumericType(t))
                    control = AddNumericEditor(p, TypeDescriptor.GetConverter(t));
            }
            // Common styling for returned controls; read-only properties get a disabled editor,
            // even for editors that attach change handlers regardless.
            if (control != null)
            {
                control.FontWeight = FontWeights.Medium;
                control.Margin = new Thickness(4, 0, 4, 0);
                control.IsEnabled = p.IsReadOnly == false;
                Grid.SetRow(control, row);
                Grid.SetColumn(control, 2);
                MainGrid.Children.Add(control);
            }
        }

        /// <summary>
        /// Folder picker: a wrapping text shows the current path, and a "Выбрать папку" button,
        /// left out for read-only properties, opens a Windows Forms folder dialog.
        /// </summary>
        private Control AddGetFolderEditor(PropertyDescriptor p)
        {
            var ctrl = new System.Windows.Controls.UserControl();

            var dp = new DockPanel { LastChildFill = true };
            ctrl.Content = dp;

            var txt = new TextBlock { Margin = new Thickness(2), TextWrapping = TextWrapping.WrapWithOverflow };
            var btn = new Button { Content = "Выбрать папку" };
            DockPanel.SetDock(btn, Dock.Right);
            if (!p.IsReadOnly)
                dp.Children.Add(btn);
            dp.Children.Add(txt);

            var val = GetPropertyValue(p);
            if(val is string)
                txt.Text = val.ToString();
            btn.Click += (sender, e) =>
            {
                // Re-reads the value at click time so the dialog starts at the folder currently
                // stored, not the one shown at build time.
                val = GetPropertyValue(p);
                System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
                if(val!=null)
                    dlg.SelectedPath = val.ToString();

                // Only a confirmed dialog writes the path and updates the text; cancelling changes
                // nothing.
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    SetPropertyValue(p, dlg.SelectedPath);
                    txt.Text = dlg.SelectedPath;
                }
            };

            return ctrl;
        }

        /// <summary>
        /// File picker control: search items from the attribute's Path, Ext and ShowExt are loaded
        /// and awaited before the current value is applied, and each later change is written
        /// through SetPropertyValue.
        /// </summary>
        private async Task<Control> AddFileSearchEditor(PropertyDescriptor p, FileSearсhAttribute fsa)
        {
            var ctrl = new FileSearchPropertyControl
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                MinWidth = 200,
                FontWeight = FontWeights.Medium
            };
            await ctrl.SetSearchItems(fsa.Path, fsa.Ext, fsa.ShowExt);
            var val = GetPropertyValue(p);
            if (val != null)
                ctrl.SetPropertyGridValue(val);
            ctrl.PropertyGridValueChanged += (sender, e) =>
            {
                var fname = ctrl.GetPropertyGridValue();
                SetPropertyValue(p, fname);
            };
            return ctrl;
        }

        /// <summary>
        /// Colour picker for properties stored as System.Drawing.Color, WPF Color or an int holding
        /// packed ARGB. The initial value and write-back are converted according to the value's
        /// type or the property type.
        /// </summary>
        private Control AddDrawingColorEditor(PropertyDescriptor p)
        {
            var ctrl = new Xceed.Wpf.Toolkit.ColorPicker
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                Width = 70
            };
            var val = GetPropertyValue(p);
            if (val != null)
            {
                if (val is System.Drawing.Color)
                    ctrl.SelectedColor = DrawingColorToColor((System.Drawing.Color)val);
                else if (val is System.Windows.Media.Color)
                    ctrl.SelectedColor = (System.Windows.Media.Color)(val);
                else if (val is int)
                {
                    // The int is read as 32-bit ARGB, e.g. unchecked((int)0xFF0000FF) is opaque
                    // blue.
                    ctrl.SelectedColor = DrawingColorToColor(System.Drawing.Color.FromArgb((int)val));
                }
            }
            ctrl.SelectedColorChanged += (sender, e) =>
            {
                // SelectedColor is nullable; a cleared selection writes nothing.
                if (ctrl.SelectedColor != null)
                {
                    if (p.PropertyType == typeof(System.Windows.Media.Color))
                        SetPropertyValue(p, ctrl.SelectedColor.Value);
                    else if (p.PropertyType == typeof(System.Drawing.Color))
                        SetPropertyValue(p, ColorToDrawingColor(ctrl.SelectedColor.Value));
                    else if (p.PropertyType == typeof(int))
                        SetPropertyValue(p, ColorToDrawingColor(ctrl.SelectedColor.Value).ToArgb());
                }
            };
            return ctrl;
        }

        /// <summary>
        /// Copies the four channels; the result is an unnamed colour, so it is not Equal to a named
        /// System.Drawing.Color such as Red, even with identical channels.
        /// </summary>
        private System.Drawing.Color ColorToDrawingColor(System.Windows.Media.Color color)
        {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        private System.Windows.Media.Color DrawingColorToColor(System.Drawing.Color color)
        {
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// COM port selector: the current value is applied only when it is a string, and writable
        /// properties store SelectedPort on every change.
        /// </summary>
        private Control AddComPortEditor(PropertyDescriptor p)
        {
            var ctrl = new ComPortEditControl
            {
                MinWidth = 80,
                HorizontalAlignment = HorizontalAlignment.Left
            };
            var val = GetPropertyValue(p);
            if (val is string)
                ctrl.SetPropertyGridValue(val);
            if (p.IsReadOnly == false)
                ctrl.PropertyGridValueChanged += (o, e) =>
                {
                    SetPropertyValue(p, ctrl.SelectedPort);
                };
            return ctrl;
        }

        /// <summary>
        /// Combo box listing every value of the enum with names from EnumTypeConverter.GetEnumName.
        /// The current value is preselected by Equals, so mixed values across objects, or a value
        /// not in the list such as a combined flag, leave nothing selected.
        /// </summary>
        private Control AddEnumEditor(PropertyDescriptor p, Type t)
        {
            var cb = new ComboBox
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                MinWidth = 70
            };
            var vals = Enum.GetValues(t);
            var val = GetPropertyValue(p);
            object valItem = null;
            foreach (var v in vals)
            {
                var name = EnumTypeConverter.GetEnumName(v);
                var item = new EnumItem(v, name);
                cb.Items.Add(item);
                if (v.Equals(val))
                    valItem = item;
            }
            if (valItem != null)
                cb.SelectedItem = valItem;
            if (p.IsReadOnly == false)
                cb.SelectionChanged += (o, e) =>
                {
                    var item = cb.SelectedItem as EnumItem;
                    // A cleared selection yields a null item, and null is then written to the
                    // property.
                    SetPropertyValue(p, item?.Item);
                };
            return cb;
        }

        /// <summary>
        /// Text box for numbers. A TypeConverterAttribute on the property overrides the converter
        /// passed in. Each keystroke is converted and stored, or turns the box red on failure. When
        /// focus leaves, the text is rewritten to the stored value's canonical form, e.g. typing
        /// "007" into an int property stores 7 and then shows "7".
        /// </summary>
        private Control AddNumericEditor(PropertyDescriptor p, TypeConverter converter)
        {
            var cvt = GetCustomTypeConverter(p);
            if (cvt != null)
                converter = cvt;

            var tb = new TextBox
            {
                BorderThickness = new Thickness(0),
                Padding = new Thickness(2),
            };
            var bg = tb.Background;
            if (p.IsReadOnly == false)
            {
                tb.TextChanged += (sender, e) =>
                {
                    try
                    {
                        // The context carries only the descriptor; Instance stays null for these
                        // conversions.
                        var obj = converter.ConvertFrom(new MyContext(p), null, tb.Text);
                        tb.Background = bg;
                        SetPropertyValue(p, obj);
                    }
                    catch (Exception)
                    {
                        tb.Background = ErrorBkBrush;
                    }
                };
                tb.LostFocus += (sender, e) =>
                {
                    var val = GetPropertyValue(p);
                    if (val != null)
                    {
                        var obj = converter.ConvertTo(val, typeof(string));
                        if (obj != null)
                            if (tb.Text != obj.ToString())
                                tb.Text = obj.ToString();
                    }
                };
            }

            // Setting the initial text fires TextChanged, but SetPropertyValue ignores it because
            // the build is still running.
            var val1 = GetPropertyValue(p);
            if (val1 != null)
            {
                var obj = converter.ConvertTo(val1, typeof(string));
                if (obj != null)
                    tb.Text = obj.ToString();
            }
            return tb;
        }

        /// <summary>
        /// Yes/No combo box: index 0 means true and index 1 means false. Mixed or non-bool values
        /// leave both unselected.
        /// </summary>
        private Control AddBoolEditor(PropertyDescriptor p)
        {
            var cb = new ComboBox
            {
                HorizontalAlignment = HorizontalAlignment.Left,
                MinWidth = 70
            };
            cb.Items.Add(GetYesString());
            cb.Items.Add(GetNoString());

            var val = GetPropertyValue(p);
            if (val is bool)
            {
                cb.SelectedIndex = ((bool)val) ? 0 : 1;
            }

            if (p.IsReadOnly == false)
                cb.SelectionChanged += (o, e) =>
                {
                    // Any index other than 0, including -1 after a cleared selection, writes
                    // false.
                    var isYes = cb.SelectedIndex == 0;
                    SetPropertyValue(p, isYes);
                };

            return cb;
        }

        private string GetYesString()
        {
            return "Да";
        }
        private string GetNoString()
        {
            return "Нет";
        }

        /// <summary>
        /// Plain text box that writes the whole text on every keystroke; a non-string or mixed
        /// value starts it empty.
        /// </summary>
        private Control AddStringEditor(PropertyDescriptor p)
        {
            var tb = new TextBox
            {
                BorderThickness = new Thickness(0),
                Padding = new Thickness(2)
            };
            if (p.IsReadOnly == false)
                tb.TextChanged += (sender, e) =>
                {
                    SetPropertyValue(p, tb.Text);
                };

            var val = GetPropertyValue(p);
            if (val is string)
                tb.Text = (string)val;

            return tb;
        }

        /// <summary>
        /// Pairs an enum value with its display name; the combo box shows ToString, and the editor
        /// reads Item back when the selection changes.
        /// </summary>
        public class EnumItem
        {
            public EnumItem(object item, string name)
            {
                Item = item;
                Name = name;
            }
            public object Item { get; set; }
            public string Name { get; set; }
            public override string ToString()
            {
                return Name.ToString();
            }
        }

        //Для парсинга числовых свойст
        public class MyContext : ITypeDescriptorContext
        {
            /// <summary>
            /// Minimal type descriptor context passed to converters: it supplies the descriptor and
            /// an optional Instance, offers no container or services, and reports the component as
            /// not changeable from OnComponentChanging.
            /// </summary>
            private PropertyDescriptor propertyDescriptor;
            public MyContext(PropertyDescriptor pd)
            {
                propertyDescriptor = pd;
            }
            public IContainer Container => null;

            public object Instance { get; set; }

            public PropertyDescriptor PropertyDescriptor => propertyDescriptor;

            public object GetService(Type serviceType)
            {
                return null;
            }

            public void OnComponentChanged()
            {
            }

            public bool OnComponentChanging()
            {
                return false;
            }
        }
    }


}
