/*
 * Describes device commands as objects with attributed properties for a property editor, and keeps
 * them in a list that an items-collection editor can use. PriborCommand keeps each setting in a
 * private field behind a plain property. Its string form is just the command text.
 * PriborCommandCollecton groups commands by trimmed group name and finds them by exact name. It
 * also builds a collection from an older INI config, deep-copies itself through an XML round trip
 * and proposes unused names for new items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;

namespace Brideno
{
	[GlobalizedObject("Brideno.Properties.PriborConfig")]
	[System.ComponentModel.TypeConverterAttribute(typeof(ObjectInListTypeConverter))]
	public class PriborCommand : GlobalizedObject, IStringEditable
	{
		private string commName;
		private string cmd;
		private string group;
		private bool isNum;
		private string comParamStr;
		private string valDesc;
		private decimal minVal;
		private decimal maxVal;
		private decimal defVal;
		private decimal? lastVal;
		private bool isCmdExecAtStart;
		private double value;
		private RegCommandType cmdType;
		private bool cmdStrExecut;
		private PriborCommandVisibility visibility;

		public PriborCommand()
		{
			commName = "ComName";
			cmd = string.Empty;
			group = string.Empty;
			comParamStr = string.Empty;
			valDesc = "ar[0]";
			cmdType = RegCommandType.Param;
		}

		/// <summary>
		/// Sets the same defaults as the parameterless constructor, then overwrites Command and
		/// CommandName through their setters, so every other setting keeps its default.
		/// </summary>
		public PriborCommand(string commandName,string command)
		{
			commName = "ComName";
			cmd = string.Empty;
			group = string.Empty;
			comParamStr = string.Empty;
			valDesc = "ar[0]";
			cmdType = RegCommandType.Param;
			Command = command;
			CommandName = commandName;
		}

		public string CommandName
		{
			get
			{
				return commName;
			}
			set
			{
				commName = value;
			}
		}

		/// <summary>
		/// Read-only alias of CommandName, hidden from the editor.
		/// </summary>
		[Browsable(false)]
		public string Name => CommandName;

		public override string ToString()
		{
			return CommandName;
		}

		[GDisplayName("Текстовая команда")]
		[PropertyOrder(10)]
		public string Command
		{
			get
			{
				return cmd;
			}
			set
			{
				cmd = value;
			}
		}

		[PropertyOrder(20)]
		[GDisplayName("Группа")]
		public string Group
		{
			get
			{
				return group;
			}
			set
			{
				group = value;
			}
		}

		[System.ComponentModel.TypeConverterAttribute(typeof(BooleanTypeConverter))]
		[GDisplayName("Вводить число")]
		[PropertyOrder(30)]
		public bool IsNumeric
		{
			get
			{
				return isNum;
			}
			set
			{
				isNum = value;
			}
		}

		[PropertyOrder(40)]
		[GDisplayName("Формула (от x)")]
		public string Expression
		{
			get
			{
				return comParamStr;
			}
			set
			{
				comParamStr = value;
			}
		}

		/// <summary>
		/// The name the command value goes by in ValExpression and Expression.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public string ValParam => "x";

		[PropertyOrder(40)]
		[GDisplayName("Формула для %val% (от x)")]
		public string ValExpression
		{
			get
			{
				return valDesc;
			}
			set
			{
				valDesc = value;
			}
		}

		[GDisplayName("Мин значение")]
		[PropertyOrder(50)]
		public decimal MinValue
		{
			get
			{
				return minVal;
			}
			set
			{
				minVal = value;
			}
		}

		[PropertyOrder(60)]
		[GDisplayName("Макс значение")]
		public decimal MaxValue
		{
			get
			{
				return maxVal;
			}
			set
			{
				maxVal = value;
			}
		}

		[GDisplayName("Значение по умолчанию")]
		[PropertyOrder(70)]
		public decimal DefaultValue
		{
			get
			{
				return defVal;
			}
			set
			{
				defVal = value;
			}
		}

		/// <summary>
		/// Starts as null and stays null until something assigns it; the editor shows it but does
		/// not let the user change it.
		/// </summary>
		[System.ComponentModel.ReadOnly(true)]
		[GDisplayName("Последнее введённое значение")]
		[PropertyOrder(71)]
		public decimal? LastValue
		{
			get
			{
				return lastVal;
			}
			set
			{
				lastVal = value;
			}
		}

		[System.ComponentModel.TypeConverterAttribute(typeof(BooleanTypeConverter))]
		[GDisplayName("Выполнять команду при старте")]
		[PropertyOrder(80)]
		public bool PerfortCmdOnStart
		{
			get
			{
				return isCmdExecAtStart;
			}
			set
			{
				isCmdExecAtStart = value;
			}
		}

		/// <summary>
		/// Hidden from the editor; it is a double, while the limits and default are decimal.
		/// </summary>
		[Browsable(false)]
		public double Value
		{
			get
			{
				return value;
			}
			set
			{
				this.value = value;
			}
		}

		[System.ComponentModel.TypeConverterAttribute(typeof(EnumTypeConverter))]
		[GDisplayName("Тип команды")]
		[PropertyOrder(80)]
		public RegCommandType CommandType
		{
			get
			{
				return cmdType;
			}
			set
			{
				cmdType = value;
			}
		}

		[System.ComponentModel.TypeConverterAttribute(typeof(BooleanTypeConverter))]
		[PropertyOrder(90)]
		[GDisplayName("Выполнять строковую команду")]
		public bool PerformStringComand
		{
			get
			{
				return cmdStrExecut;
			}
			set
			{
				cmdStrExecut = value;
			}
		}

		[PropertyOrder(90)]
		[System.ComponentModel.TypeConverterAttribute(typeof(EnumTypeConverter))]
		[GDisplayName("Отображать")]
		public PriborCommandVisibility Visibility
		{
			get
			{
				return visibility;
			}
			set
			{
				visibility = value;
			}
		}

		/// <summary>
		/// String conversion carries only Command: ConvertFromString replaces the command text and
		/// leaves the name and every other setting as they were.
		/// </summary>
		public bool CanConvertFromString()
		{
			return true;
		}

		public string ConvertToString()
		{
			return Command;
		}

		public void ConvertFromString(string str)
		{
			Command = str;
		}
	}

	[System.ComponentModel.TypeConverterAttribute(typeof(ItemsListArrayConvertor))]
	public class PriborCommandCollecton : List<PriborCommand>, IItemsCollection
	{
		/// <summary>
		/// Keys are Group with surrounding spaces trimmed, so "Main " and "Main" land in one list,
		/// and an empty group becomes the key "". Each list keeps the collection's order.
		/// </summary>
		public Dictionary<string, List<PriborCommand>> GetGroups()
		{
			Dictionary<string, List<PriborCommand>> dictionary = new Dictionary<string, List<PriborCommand>>();
			foreach (PriborCommand item in this)
			{
				string text = item.Group.Trim();
				if (!dictionary.ContainsKey(text))
				{
					dictionary.Add(text, new List<PriborCommand>());
				}
				dictionary[text].Add(item);
			}
			return dictionary;
		}

		public bool DataTypeSupported(Type type)
		{
			return type == typeof(PriborCommand);
		}

		public System.Collections.IList GetList()
		{
			return this;
		}

		/// <summary>
		/// Returns the first command whose name matches exactly and case-sensitively, or null when
		/// none does.
		/// </summary>
		public object GetItem(string name)
		{
			foreach (PriborCommand item in this)
			{
				if (item.CommandName == name)
				{
					return item;
				}
			}
			return null;
		}

		public void SomePropertyChanged()
		{
		}

		/// <summary>
		/// Returns an empty collection when the file has no "!ReceiveCommands" group; imported
		/// commands get constructor defaults apart from name and command text.
		/// </summary>
		public static PriborCommandCollecton FromOldCfg(string fileName)
		{
			PriborCommandCollecton priborCommandCollecton = new PriborCommandCollecton();
			INIData iNIData = new INIData(fileName);
			INIGroup iNIGroup = iNIData.GetGroup("!ReceiveCommands");
			if (iNIGroup == null)
			{
				return priborCommandCollecton;
			}
			foreach (INIRecord current in iNIGroup.Records)
			{
				if (current.Remark)
				{
					continue;
				}
				// Remark lines and records whose names lack the "CMD_" prefix are ignored.
				if (!current.Name.StartsWith("CMD_"))
				{
					continue;
				}
				// Splitting on single spaces means two spaces in a row yield an empty token, which
				// the rebuild below turns back into two spaces.
				string[] tokens = current.Value.Split(' ');
				// Needs at least three tokens, so a value like "Reset RST" with only a name and
				// one word is dropped.
				if (tokens.Length > 2)
				{
					string name = tokens[0];
					string command = string.Empty;
					// Rejoins tokens after the name, each followed by a space: "Reset RST 1" gives
					// name "Reset" and command "RST 1 " with a trailing space.
					for (int tokenIndex = 1; tokenIndex < tokens.Length; tokenIndex++)
					{
						command = command + tokens[tokenIndex] + " ";
					}
					priborCommandCollecton.Add(new PriborCommand(name, command));
				}
			}
			return priborCommandCollecton;
		}

		public override string ToString()
		{
			return "";
		}

		public string CollectionName => "Команды";

		/// <summary>
		/// Serializing to memory and reading back yields a separate copy of the list and its
		/// commands; only public read-write properties travel, so read-only ones like Name and
		/// ValParam are rebuilt from other values.
		/// </summary>
		public IItemsCollection Clone()
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(PriborCommandCollecton));
			MemoryStream w = new MemoryStream();
			xmlSerializer.Serialize(w, this);
			w.Position = 0L;
			return xmlSerializer.Deserialize(w) as PriborCommandCollecton;
		}

		private bool ContainsName(string name)
		{
			foreach (PriborCommand item in this)
			{
				if (item.CommandName == name)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Tries "Cmd1" first, then appends 1, 2, ... to it; if "Cmd1" and "Cmd11" exist, the
		/// result is "Cmd12". The new command is returned but not added to the collection.
		/// </summary>
		public object NewItem()
		{
			string text = "Cmd1";
			if (ContainsName(text))
			{
				int suffix = 1;
				while (ContainsName(text + suffix))
				{
					suffix++;
				}
				text += suffix;
			}
			return new PriborCommand(text, string.Empty);
		}
	}
}
