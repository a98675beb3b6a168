/*
 * Describes the GIS monitoring goals that are shown and edited in a property grid and stored as an
 * XML file. Each OneGisGoal holds a name, research types, a report template and the reference
 * lists it uses. GisGoals keeps the goals in a list and exposes it through IItemsCollection for a
 * generic collection editor. A shared instance is loaded through Settings when the type is
 * initialized and is reachable through CurrentGisGoals. Attributes on the properties choose the
 * display names, converters and editors the grid uses.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Controls.Registration
{
	/// <summary>
	/// Список информации по справочникам
	/// </summary>
	public class SelectReferListTypeEditor
		: UITypeEditor
	{
		/// <summary>
		/// Returns null as the edited value, whatever value is passed in.
		/// </summary>
		public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object value )
		{
			return null;
		}

		/// <summary>
		/// With style None, the property grid shows neither a drop-down nor a dialog button for
		/// Refers.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
		{
			return UITypeEditorEditStyle.None;
		}
	}

	/// <summary>
	/// Wraps one ReferInfo so it can be shown under its own display name.
	/// </summary>
	public class ReferInfoShell
	{
		[GDisplayName( "Данные по исследованию" )]
		public ReferInfo Info
		{
			get
			{
				return info;
			}
			set
			{
				info = value;
			}
		}

		public ReferInfoShell()
		{
		}

		public ReferInfoShell( ReferInfo info )
		{
			this.info = info;
		}

		ReferInfo info;
	}

	/// <summary>
	/// Диапазон для целей ГИС мониторинга
	/// </summary>
	public class OneGisGoal
	{
		public OneGisGoal()
		{
		}

		[TypeConverter( typeof( OneGisGoalTypeConverter ) )]
		[GDisplayName( "Типы исследований" )]
		public string[] Types
		{
			get
			{
				return _types;
			}
			set
			{
				_types = value;
			}
		}

		[GDisplayName( "Название цели ГИС" )]
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		/// <summary>
		/// The goal's name is its text in lists, and it is null when no name is set.
		/// </summary>
		public override string ToString()
		{
			return _name;
		}

		[FileSearсh( Path = "REPORT", Ext = ".xls", ShowExt = false )]
		[Editor( typeof( SelectFileTypeEditor ), typeof( UITypeEditor ) )]
		[GDisplayName( "Шаблон" )]
		public string Report
		{
			get
			{
				return _report;
			}
			set
			{
				_report = value;
			}
		}

		[GDisplayName( "Используемые справочники" )]
		[Editor( typeof( SelectReferListTypeEditor ), typeof( UITypeEditor ) )]
		[TypeConverter( typeof( SelectReferListTypeConverter ) )]
		public string[] Refers
		{
			get
			{
				return _refers;
			}
			set
			{
				_refers = value;
			}
		}
		
		/// <summary>
		/// Compares names with ordinal string equality and stops at the first match; Refers must be
		/// set first, since iterating a null array throws.
		/// </summary>
		public bool ContainsRefer( string referName )
		{
			foreach( string r in _refers )
			{
				if( r == referName )
					return true;
			}

			return false;
		}

		string[] _types;
		string _name;
		string _report;
		string[] _refers;
	}

	/// <summary>
	/// XML-соериализуемый список заданий для
	/// мониторинга в ГИС.
	/// </summary>
	public class GisGoals: XmlSerrializedObject, IItemsCollection
	{
		public GisGoals()
		{
		}

		public List<OneGisGoal> Collection
		{
			get
			{
				return _goals;
			}
			set
			{
				_goals = value;
			}
		}

		/// <summary>
		/// Hides the base name with new and adds "Gis", so these goals use their own file name.
		/// </summary>
		public static new string File_Name
		{
			get
			{
				return XmlSerrializedObject.File_Name + "Gis";
			}
		}

		public static GisGoals CurrentGisGoals
		{
			get
			{
				return _CurrentGoals;
			}
			set
			{
				_CurrentGoals = value;
			}
		}

		#region IItemsCollection Members

		public bool DataTypeSupported( Type type )
		{
			return type == typeof( OneGisGoal );
		}

		public System.Collections.IList GetList()
		{
			return Collection;
		}

		/// <summary>
		/// Hands back this same instance, so changes made through the result reach this object
		/// directly.
		/// </summary>
		public IItemsCollection Clone()
		{
			return this;
		}


		public object NewItem()
		{
			return null;
		}

		public string CollectionName
		{
			get
			{
				return "ГИС ГЛОНАСС мониторинг";
			}
		}

		public void SomePropertyChanged( System.Windows.Forms.PropertyValueChangedEventArgs e )
		{
			// Ничего дополнительного
		}

		/// <summary>
		/// Finds a goal by exact name; with duplicate names the first in list order wins, and null
		/// means no goal matched.
		/// </summary>
		public object GetItem( string name )
		{
			foreach( OneGisGoal ogg in Collection )
			{
				if( ogg.Name == name )
				{
					return ogg;
				}
			}

			return null;
		}
		#endregion

		#region XMLSerializable Members

		public override string FileFilter
		{
			get
			{
				return "Цели ГИС мониторинга (*.ggis)|*.ggis";
			}
		}

		public override string DefaultDir
		{
			get
			{
				return "SERVICE";
			}
		}

		public override XmlSerrializedObject CreateNew()
		{
			return new GisGoals();
		}

		public override string EditorCaption
		{
			get
			{
				return "Цели ГИС мониторинга";
			}
		}

		#endregion

		/// <summary>
		/// Loaded once during static initialization of the type; setting CurrentGisGoals replaces
		/// it for all callers.
		/// </summary>
		private static GisGoals _CurrentGoals = Settings.Load<GisGoals>();

		List<OneGisGoal> _goals = new List<OneGisGoal>();
	}

	/// <summary>
	/// Конвертер типа для задания значений только из списка
	/// </summary>
	public class OneGisGoalTypeConverter
		: StringArrayConverter
	{
		/// <summary>
		/// Returns null for every value and target type.
		/// </summary>
		public override object ConvertTo( ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType )
		{
			return null;
		}
	}

}
