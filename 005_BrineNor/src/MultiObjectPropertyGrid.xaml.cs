/*
 * Builds a property editor inside a WPF grid for one or more objects edited at once.
 * SetSelectedObjects gathers the supported, browsable properties the objects share and groups them
 * by category. SetProps then rebuilds the grid rows: a label in column 0, a splitter in column 1,
 * and in column 2 an editor chosen by AddEditor. Each editor reads the common value through
 * GetPropertyValue and writes edits through SetPropertyValue, which updates every selected object
 * and raises PropertyChanged. The BuildComplited flag is false while the grid is being built, so
 * values assigned to editors during construction are not written back to the objects.
 */
using Brideno;
using Brideno.Standard.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Media;
using Xceed.Wpf.Toolkit;
using Color = System.Drawing.Color;
using Brush = System.Windows.Media.Brush;

namespace BrineNor
{
	public partial class MultiObjectPropertyGrid : UserControl
	{
		/// <summary>
		/// Half-transparent red (alpha 128) shown behind a numeric text box whose text the
		/// converter rejects.
		/// </summary>
		Brush ErrorBkBrush = new SolidColorBrush( new System.Windows.Media.Color() { A = 128, R = 190, G = 0, B = 0 } );
		public MultiObjectPropertyGrid()
		{
			InitializeComponent();
		}
		public event EventHandler<GridPropertyChangedEventArgs> PropertyChanged;
		public bool ShowCategory { get; set; }
		object[] Objects;
		bool BuildComplited;
		/// <summary>
		/// Writes only after SetProps has finished, because editors such as the string and numeric
		/// text boxes attach TextChanged before their initial text is set. For each object it uses
		/// the first public runtime property with the descriptor's name, otherwise the descriptor
		/// itself, and it raises PropertyChanged once after every object has been updated.
		/// </summary>
		void SetPropertyValue( PropertyDescriptor p, object val )
		{
			if( !BuildComplited )
				return;
			foreach( object o in Objects )
			{
				PropertyInfo pi = o.GetType().GetProperties().FirstOrDefault( pp => pp.Name == p.Name );
				if( pi != null )
					pi.SetValue( o, val );
				else
					p.SetValue( o, val );
			}
			PropertyChanged?.Invoke( this, new GridPropertyChangedEventArgs() { PropertyName = p.Name, NewValue = val } );
		}
		/// <summary>
		/// Returns the value only when every object has a non-null value and all of them equal the
		/// first. For example, widths 5 and 5 give 5, while 5 and 6, or 5 and null, give null, so
		/// the editor starts empty.
		/// </summary>
		object GetPropertyValue( PropertyDescriptor p )
		{
			object val = null;
			for( int i = 0; i < Objects.Length; i++ )
			{
				var o = Objects[i];
				PropertyInfo pi = o.GetType().GetProperties().FirstOrDefault( pp => pp.Name == p.Name );
				object v = null;
				if( pi != null )
					v = pi.GetValue( o );
				else
					v = p.GetValue( o );
				if( v == null )
					return null;
				if( i == 0 )
					val = v;
				else
				{
					if( !val.Equals( v ) )
						return null;
				}
			}
			return val;
		}
		/// <summary>
		/// Returns the first attribute of type T on the descriptor, or default(T) when there is
		/// none.
		/// </summary>
		T GetAttribute<T>( PropertyDescriptor pi )
		{
			var att = pi.Attributes.Cast<Attribute>().FirstOrDefault( at => at is T );
			if( att != null )
				return ( T )( object )att;
			return default(T);
		}
		/// <summary>
		/// Type.GetType resolves ConverterTypeName, and Activator needs a parameterless
		/// constructor. The result is null when the type cannot be resolved or is not a
		/// TypeConverter.
		/// </summary>
		TypeConverter GetCustomTypeConverter( PropertyDescriptor p )
		{
			TypeConverterAttribute at = GetAttribute<TypeConverterAttribute>( p );
			if( at != null )
			{
				Type t = Type.GetType( at.ConverterTypeName );
				if( t != null )
				{
					object o = Activator.CreateInstance( t );
					return o as TypeConverter;
				}
			}
			return null;
		}
		string GetDisplayName( PropertyDescriptor p )
		{
			return p.DisplayName;
		}
		int GetPropOrderIndex( PropertyDescriptor p )
		{
			PropertyOrderAttribute at = GetAttribute<PropertyOrderAttribute>( p );
			if( at != null )
				return at.Order;
			return 0;
		}
		/// <summary>
		/// A GlobalizedCategoryAttribute wins over a standard CategoryAttribute. With neither, the
		/// empty string is used, which sorts first among the category keys.
		/// </summary>
		string GetPropertyCategory( PropertyDescriptor p )
		{
			GlobalizedCategoryAttribute at = GetAttribute<GlobalizedCategoryAttribute>( p );
			if( at != null )
				return at.Category;
			CategoryAttribute at1 = GetAttribute<CategoryAttribute>( p );
			if( at1 != null )
				return at1.Category;
			return "";
		}
		/// <summary>
		/// Matches on both name and property type, so a property with the same name but a different
		/// type on another object excludes it.
		/// </summary>
		bool AllObjectsHasProperty( PropertyDescriptor prop )
		{
			return Objects.All( o => o.GetType().GetProperties().Any( p => p.Name == prop.Name && p.PropertyType == prop.PropertyType ) );
		}
		/// <summary>
		/// Only string, enum, int, double, decimal and bool properties reach the grid; other types
		/// are filtered out before any editor is chosen.
		/// </summary>
		bool IsPropertySupported( PropertyDescriptor prop )
		{
			var type = prop.PropertyType;
			if( type == typeof( string ) || type.IsEnum || type == typeof( int ) || type == typeof( double ) ||
				type == typeof( decimal ) || type == typeof( bool ) )
				return true;
			return false;
		}
		public async Task SetSelectedObjects( params object[] objects )
		{
			BuildComplited = false;
			Objects = objects;
			var l = new List<PropertyDescriptor>();
			Dictionary<string, int> order = new Dictionary<string, int>();
			var dict = new Dictionary<string, List<PropertyDescriptor>>();
			// Duplicate names are dropped, so the first object's descriptor stands for every
			// object. A property with no BrowsableAttribute counts as browsable.
			foreach( var o in objects )
			{
				foreach( PropertyDescriptor item in TypeDescriptor.GetProperties( o ).Cast<PropertyDescriptor>().
					ToList().Where( pr => IsPropertySupported( pr ) ) )
				{
					BrowsableAttribute at = GetAttribute<BrowsableAttribute>( item );
					if( at == null || at.Browsable )
						if( !l.Any( pr => pr.Name == item.Name ) )
						{
							l.Add( item );
							order[item.Name] = GetPropOrderIndex( item );
						}
				}
			}
			// With several objects, only properties present on all of them are kept.
			if( objects.Length > 1 )
				l = l.Where( p => AllObjectsHasProperty( p ) ).ToList();
			// OrderBy is stable, so sorting by name and then by order index keeps names
			// alphabetical within one index. For example, A(0), B(-1), C(0) becomes B, A, C.
			l = l.OrderBy( p => p.Name ).ToList();
			l = l.OrderBy( p => order[p.Name] ).ToList();
			foreach( PropertyDescriptor item in l )
			{
				// With ShowCategory off, every property goes under the single "" key.
				string cat = "";
				if( ShowCategory )
					cat = GetPropertyCategory( item );
				if( !dict.ContainsKey( cat ) )
					dict[cat] = new List<PropertyDescriptor>();
				dict[cat].Add( item );
			}
			await SetProps( dict );
		}
		void AddSplitter()
		{
			GridSplitter s = new GridSplitter()
			{
				HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
				VerticalAlignment = System.Windows.VerticalAlignment.Stretch,
				Background = new SolidColorBrush( System.Windows.Media.Colors.LightGray ),
				ShowsPreview = true,
				Width = 0.5d,
				Margin = new System.Windows.Thickness( 2d )
			};
			Grid.SetColumn( s, 1 );
			// A row span of 10000 lets the splitter cover all property rows, however many are
			// added later.
			Grid.SetRowSpan( s, 10000 );
			MainGrid.Children.Add( s );
		}
		void AddCategory( int row, string cat )
		{
			MainGrid.RowDefinitions.Add( new System.Windows.Controls.RowDefinition() );
			TextBlock tb = new System.Windows.Controls.TextBlock();
			tb.Text = cat;
			tb.Padding = new System.Windows.Thickness( 16, 4, 4, 4 );
			tb.FontWeight = System.Windows.FontWeights.Bold;
			tb.Background = new SolidColorBrush( new System.Windows.Media.Color() { R = 220, G = 220, B = 220, A = 255 } );
			Grid.SetRow( tb, row );
			Grid.SetColumn( tb, 0 );
			Grid.SetColumnSpan( tb, 3 );
			MainGrid.Children.Add( tb );
		}
		System.Windows.FrameworkElement AddSeparatorLine( int row )
		{
			MainGrid.RowDefinitions.Add( new System.Windows.Controls.RowDefinition() { Height = System.Windows.GridLength.Auto } );
			System.Windows.Shapes.Line line = new System.Windows.Shapes.Line();
			line.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
			line.VerticalAlignment = System.Windows.VerticalAlignment.Top;
			line.Stroke = new SolidColorBrush( System.Windows.Media.Colors.LightGray );
			line.Stretch = System.Windows.Media.Stretch.Fill;
			line.Margin = new System.Windows.Thickness( 1 );
			line.StrokeThickness = 0.5d;
			line.X1 = 0;
			line.X2 = 1;
			Grid.SetRow( line, row );
			Grid.SetColumn( line, 0 );
			Grid.SetColumnSpan( line, 3 );
			MainGrid.Children.Add( line );
			return line;
		}
		/// <summary>
		/// Adds a fixed 28-pixel row with the label and its editor, then returns the next free row
		/// index.
		/// </summary>
		async Task<int> AddPropertyRow( PropertyDescriptor p, int row )
		{
			MainGrid.RowDefinitions.Add( new System.Windows.Controls.RowDefinition()
			{
				Height = new System.Windows.GridLength( 28d, System.Windows.GridUnitType.Pixel )
			} );
			var tb = new System.Windows.Controls.TextBlock();
			tb.Text = GetDisplayName( p );
			tb.Margin = new System.Windows.Thickness( 16, 4, 4, 4 );
			if( !string.IsNullOrEmpty( p.Description ) )
				tb.ToolTip = p.Description;
			Grid.SetRow( tb, row );
			Grid.SetColumn( tb, 0 );
			MainGrid.Children.Add( tb );
			// The row is added before AddEditor runs, so the editor lands in the same row as its
			// label.
			await AddEditor( p, row );
			row++;
			return row;
		}
		async Task SetProps( Dictionary<string, List<PropertyDescriptor>> props )
		{
			// Rebuilds from scratch, which lets SetSelectedObjects be called again for a new
			// selection. Layout example: one category with two properties and ShowCategory on
			// gives separator 0, header 1, property 2, separator 3, property 4, separator 5, then
			// the star row.
			MainGrid.RowDefinitions.Clear();
			MainGrid.Children.Clear();
			AddSplitter();

			int row = 0;
			AddSeparatorLine( row++ );
			foreach( var cat in props.Keys.OrderBy( k => k ) )
			{
				if( ShowCategory )
					AddCategory( row++, cat );
				foreach( PropertyDescriptor pd in props[cat] )
				{
					row = await AddPropertyRow( pd, row );

					AddSeparatorLine( row++ );
				}
			}
			// The final star row takes up leftover height so the other rows stay at the top.
			MainGrid.RowDefinitions.Add( new System.Windows.Controls.RowDefinition() { Height = new System.Windows.GridLength( 1d, System.Windows.GridUnitType.Star ) } );
			BuildComplited = true;
		}
		/// <summary>
		/// Enums report their underlying type code and would count as numeric here. Nullable types
		/// report TypeCode.Object and return false.
		/// </summary>
		public static bool IsNumericType( Type t )
		{
			switch( Type.GetTypeCode( t ) )
			{
				case TypeCode.Byte:
				case TypeCode.Decimal:
				case TypeCode.Double:
				case TypeCode.Int16:
				case TypeCode.Int32:
				case TypeCode.Int64:
				case TypeCode.SByte:
				case TypeCode.Single:
				case TypeCode.UInt16:
				case TypeCode.UInt32:
				case TypeCode.UInt64:
					return true;
			}
			return false;
		}

		#region Editors

		/// <summary>
		/// Does nothing unless exactly one object is selected. The value is passed to the control
		/// only when it is non-null.
		/// </summary>
		void AddEditorControlControl( PropertyDescriptor p, int row, Type editorControl )
		{
			if( Objects.Length != 1 )
				return;
			var val = GetPropertyValue( p );
			IPropertyGridEditorControl eControl = Activator.CreateInstance( editorControl ) as IPropertyGridEditorControl;
			if( eControl != null )
			{
				if( val != null )
					eControl.SetPropertyGridValue( val );
				Control cntrol = eControl as Control;
				if( cntrol != null )
				{
					Grid.SetRow( cntrol, row );
					Grid.SetColumn( cntrol, 2 );
					MainGrid.Children.Add( cntrol );
				}
			}
		}
		/// <summary>
		/// Folder and file-search attributes take priority over the property type. Of those two,
		/// the folder editor wins when both attributes are present. No editor is added when no
		/// branch matches, so the row shows only its label.
		/// </summary>
		async Task AddEditor( PropertyDescriptor p, int row )
		{
			Control c = null;
			Type t = p.PropertyType;
			var fse = GetAttribute<FileSearсhAttribute>( p );
			if( null != GetAttribute<FolderSelectEditorAttribute>( p ) )
				c = AddGetFolderEditor( p );
			else if( fse != null )
				c = await AddFileSearchEditor( p, fse );
			else if( t == typeof( System.Drawing.Color ) )
				c = AddDrawingColorEditor( p );
			else if( t.IsEnum )
				c = AddEnumEditor( p, t );
			else if( t == typeof( string ) )
				c = AddStringEditor( p );
			else if( t == typeof( bool ) )
				c = AddBoolEditor( p );
			else if( t == typeof( long? ) || t == typeof( ulong? ) || t == typeof( int? ) || t == typeof( uint? ) ||
					t == typeof( short? ) || t == typeof( ushort? ) || t == typeof( decimal? ) || t == typeof( double? ) ||
					t == typeof( byte? ) || t == typeof( float? ) )
				c = AddNumericEditor( p, new System.ComponentModel.NullableConverter( t ) );
			else if( t == typeof( int ) )
				c = AddNumericEditor( p, new System.ComponentModel.Int32Converter() );
			else if( t == typeof( uint ) )
				c = AddNumericEditor( p, new System.ComponentModel.UInt32Converter() );
			else if( t == typeof( double ) )
				c = AddNumericEditor( p, new NormDoubleConverter() );
			else if( t == typeof( decimal ) )
				c = AddNumericEditor( p, new NormDecimalConverter() );
			else if( IsNumericType( t ) )
				c = AddNumericEditor( p, System.ComponentModel.TypeDescriptor.GetConverter( t ) );
			if( c != null )
			{
				c.Margin = new System.Windows.Thickness( 0, 0, 0, 0 );
				VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
				// A read-only property still shows its value, but in a disabled control.
				c.IsEnabled = !p.IsReadOnly;
				Grid.SetRow( c, row );
				Grid.SetColumn( c, 2 );
				MainGrid.Children.Add( c );
			}
		}
		Control AddGetFolderEditor( PropertyDescriptor p )
		{
			System.Windows.Controls.UserControl mainGrid = new System.Windows.Controls.UserControl();
			DockPanel grid = new DockPanel()
			{
				LastChildFill = true
			};
			mainGrid.Content = grid;
			System.Windows.Controls.TextBlock textBlock = new System.Windows.Controls.TextBlock
			{
				Margin = new System.Windows.Thickness( 2 ),
				TextWrapping = System.Windows.TextWrapping.WrapWithOverflow
			};
			// The button is added only for writable properties. It is docked right, so the text
			// block fills the rest of the row.
			System.Windows.Controls.Button getFolderButton = new Button()
			{
				Content = "Выбрать папку",
			};
			DockPanel.SetDock( getFolderButton, Dock.Right );
			if( !p.IsReadOnly )
				grid.Children.Add( getFolderButton );
			grid.Children.Add( textBlock );
			var pval = GetPropertyValue( p );
			if( pval is string )
				textBlock.Text = pval.ToString();
			getFolderButton.Click += ( sender, e ) =>
			{
				// Re-reads the current value on each click so the dialog opens at the latest path,
				// not the one present when the editor was built.
				pval = GetPropertyValue( p );
				System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
				if( pval != null )
					dialog.SelectedPath = pval.ToString();
				if( System.Windows.Forms.DialogResult.OK == dialog.ShowDialog() )
				{
					SetPropertyValue( p, dialog.SelectedPath );
					textBlock.Text = dialog.SelectedPath;
				}
			};
			return mainGrid;
		}
		async Task<Control> AddFileSearchEditor( PropertyDescriptor p, FileSearсhAttribute fsa )
		{
			FileSearchPropertyControl control = new FileSearchPropertyControl();
			control.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
			control.MinWidth = 200d;
			// Search items are loaded before the initial value is applied to the control.
			await control.SetSearchItems( fsa.Path, fsa.Ext, fsa.ShowExt );
			var p1 = GetPropertyValue( p );
			if( p1 != null )
				control.SetPropertyGridValue( p1 );
			control.PropertyGridValueChanged += ( sender, e ) =>
			{
				var val = control.GetPropertyGridValue();
				SetPropertyValue( p, val );
			};
			return control;
		}
		Control AddDrawingColorEditor( PropertyDescriptor p )
		{
			ColorPicker colorPicker = new ColorPicker();
			colorPicker.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
			colorPicker.Width = 70d;
			var val = GetPropertyValue( p );
			if( val != null )
			{
				// Accepts three stored forms. An int is treated as packed ARGB, so 0xFF0000FF
				// gives A=255, R=0, G=0, B=255.
				if( val is Color )
					colorPicker.SelectedColor = DrawingColorToColor( ( Color )val );
				else if( val is System.Windows.Media.Color )
					colorPicker.SelectedColor = ( System.Windows.Media.Color )val;
				else if( val is int )
					colorPicker.SelectedColor = DrawingColorToColor( Color.FromArgb( ( int )val ) );
			}
			colorPicker.SelectedColorChanged += ( object sender, System.Windows.RoutedPropertyChangedEventArgs<System.Nullable<System.Windows.Media.Color>> e ) =>
			{
				if( colorPicker.SelectedColor.HasValue )
				{
					// Writes back in the same form the property's type declares, packing an int
					// through ToArgb.
					if( p.PropertyType == typeof( System.Windows.Media.Color ) )
						SetPropertyValue( p, colorPicker.SelectedColor.Value );
					else if( p.PropertyType == typeof( Color ) )
						SetPropertyValue( p, ColorToDrawingColor( colorPicker.SelectedColor.Value ) );
					else if( p.PropertyType == typeof( int ) )
						SetPropertyValue( p, ColorToDrawingColor( colorPicker.SelectedColor.Value ).ToArgb() );
				}
			};
			return colorPicker;
		}
		Color ColorToDrawingColor( System.Windows.Media.Color color )
		{
			return Color.FromArgb( color.A, color.R, color.G, color.B );
		}
		System.Windows.Media.Color DrawingColorToColor( Color color )
		{
			return System.Windows.Media.Color.FromArgb( color.A, color.R, color.G, color.B );
		}
		Control AddEnumEditor( PropertyDescriptor p, Type t )
		{
			ComboBox cb = new System.Windows.Controls.ComboBox();
			cb.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
			cb.MinWidth = 70;
			Array arr = Enum.GetValues( t );
			var val = GetPropertyValue( p );
			object selItem = null;
			foreach( object o in arr )
			{
				string n = EnumTypeConverter.GetEnumName( o );
				var ei = new EnumItem( o, n );
				cb.Items.Add( ei );
				// Selects the item equal to the common value. For mixed values nothing is
				// selected.
				if( o.Equals( val ) )
					selItem = ei;
			}
			if( selItem != null )
				cb.SelectedItem = selItem;
			if( !p.IsReadOnly )
				cb.SelectionChanged += ( object o, System.Windows.Controls.SelectionChangedEventArgs e ) =>
				{
					EnumItem it = cb.SelectedItem as EnumItem;
					// When the selection is cleared, it.Item is null and null is written.
					SetPropertyValue( p, it?.Item );
				};
			return cb;
		}
		Control AddNumericEditor( PropertyDescriptor p, TypeConverter converter )
		{
			// A converter named by a TypeConverterAttribute on the property replaces the default
			// one for its type.
			TypeConverter customConverter = GetCustomTypeConverter( p );
			if( customConverter != null )
				converter = customConverter;

			System.Windows.Controls.TextBox tb = new System.Windows.Controls.TextBox()
			{
				BorderThickness = new System.Windows.Thickness( 0 ),
				Padding = new System.Windows.Thickness( 2 )
			};
			var bg = tb.Background;
			if( !p.IsReadOnly )
			{
				tb.TextChanged += ( object sender, System.Windows.Controls.TextChangedEventArgs e ) =>
				{
					try
					{
						// Every keystroke is parsed. Text that parses is written at once and
						// restores the normal background; text that fails tints the box with
						// ErrorBkBrush and leaves the objects unchanged.
						var val = converter.ConvertFrom( new MyContext( p ), null, tb.Text );
						tb.Background = bg;
						SetPropertyValue( p, val );
					}
					catch( Exception )
					{
						tb.Background = ErrorBkBrush;
					}
				};
				tb.LostFocus += ( object sender, System.Windows.RoutedEventArgs e ) =>
				{
					// On leaving the box, the text is rewritten to the converter's format of the
					// stored value. For example, typing "007" for an int stores 7 and then shows
					// "7". Mixed values (null) leave the text as typed.
					var val = GetPropertyValue( p );
					if( val != null )
					{
						var str = converter.ConvertTo( val, typeof( string ) );
						if( str != null && tb.Text != str.ToString() )
							tb.Text = str.ToString();
					}
				};
			}
			var gpv = GetPropertyValue( p );
			if( gpv != null )
			{
				var text = converter.ConvertTo( gpv, typeof( string ) );
				if( text != null )
					tb.Text = text.ToString();
			}
			return tb;
		}
		Control AddBoolEditor( PropertyDescriptor p )
		{
			var cb = new System.Windows.Controls.CheckBox()
			{
				HorizontalAlignment = System.Windows.HorizontalAlignment.Left
			};
			var gpv = GetPropertyValue( p );
			// Set before the handlers are attached, so the initial state writes nothing. Mixed or
			// null values leave the box unchecked.
			if( gpv is bool )
				cb.IsChecked = ( bool )gpv;
			if( !p.IsReadOnly )
			{
				// Checked and Unchecked both write IsChecked == true, so each toggle stores the
				// new state.
				cb.Checked += ( object o, System.Windows.RoutedEventArgs e ) =>
				{
					SetPropertyValue( p, cb.IsChecked == true );
				};
				cb.Unchecked += ( object o, System.Windows.RoutedEventArgs e ) =>
				{
					SetPropertyValue( p, cb.IsChecked == true );
				};
			}
			else
				cb.IsEnabled = false;
			return cb;
		}
		string GetYesString()
		{
			return "Да";
		}
		string GetNoString()
		{
			return "Нет";
		}
		Control AddStringEditor( PropertyDescriptor p )
		{
			System.Windows.Controls.TextBox tb = new System.Windows.Controls.TextBox()
			{
				BorderThickness = new System.Windows.Thickness( 0 ),
				Padding = new System.Windows.Thickness( 2 )
			};
			if( !p.IsReadOnly )
			{
				tb.TextChanged += ( object sender, System.Windows.Controls.TextChangedEventArgs e ) =>
				{
					SetPropertyValue( p, tb.Text );
				};
			}
			var gpv = GetPropertyValue( p );
			if( gpv is string )
				tb.Text = ( string )gpv;
			return tb;
		}

		#endregion

		/// <summary>
		/// ComboBox item pairing an enum value with its display name; ToString supplies the text
		/// the combo box shows.
		/// </summary>
		public class EnumItem
		{
			public EnumItem( object item, string name )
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

		/// <summary>
		/// Minimal context passed to numeric converters so they can see the property descriptor.
		/// Instance is never set here, and no services or container are offered.
		/// </summary>
		public class MyContext : ITypeDescriptorContext
		{
			PropertyDescriptor propertyDescriptor;
			public MyContext( PropertyDescriptor pd )
			{
				propertyDescriptor = pd;
			}
			public IContainer Container
			{
				get { return null; }
			}
			public object Instance { get; set; }
			public PropertyDescriptor PropertyDescriptor
			{
				get { return propertyDescriptor; }
			}
			public object GetService( Type serviceType )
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
	/// <summary>
	/// Raised once per edit, after the value has been applied to all selected objects.
	/// </summary>
	public class GridPropertyChangedEventArgs : EventArgs
	{
		public string PropertyName { get; set; }
		public object NewValue { get; set; }
	}

	public class PropertyGridEditorPropertyCahngedEventArgs : EventArgs
	{
		public string[] ValidationErrors { get; set; }
	}
}
