/*
 * Loads an INI-style file into an ordered list of groups, each holding key=value records and
 * comment records, and writes it back. The constructor parses every line. GetValue and GetRecord
 * look records up by name, and the getters and setters for Rele, Porog and Gain values read or
 * change those records in place. Nothing reaches disk until one of the Write overloads runs.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Brideno
{
	public sealed class INIData
	{
		private string fileName;
		private List<INIGroup> groups;

		private const string _Porog = "Porog";
		private const string _Rele = "Rele";
		private const string _Gain = "Gain";



		#region Fiels
		/// <summary>
		/// Имя конфигурационного файла
		/// </summary>
		public string FileName
		{
			get { return fileName; }
		}

		/// <summary>
		/// Коллекция групп
		/// </summary>
		public List<INIGroup> Groups
		{
			get { return groups; }
			set { groups = value; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Значение по параметру param
		/// </summary>
		/// <param name="param"></param>
		/// <returns></returns>
		public string GetValue(string param)
		{
			//передает имя параметра считывает из record (значение в записи) возвращает его
			string value = null;
			// Groups and their records are searched in file order, and the first record with the
			// name wins even if another group has the same name; null means no record has it.
			foreach (INIGroup group in groups)
			{
				foreach (INIRecord record in group.Records)
				{
					if (record.Name == param)
					{
						value = record.Value;
						break;
					}
				}
				if (value != null)
					break;
			}

			return value;
		}

		public string GetValue(string group, string param)
		{
			// GetGroup throws when the group is absent, while a missing parameter in an existing
			// group returns null.
			INIGroup _group = GetGroup(group);
			foreach (INIRecord record in _group.Records)
			{
				if (record.Name == param)
					return record.Value;
			}
			return null;
		}

		/// <summary>
		/// Получить запись по item 
		/// </summary>
		/// <param name="group"></param>
		/// <param name="param"></param>
		/// <returns></returns>
		public INIRecord GetRecord(string group, string param)
		{
			INIGroup _group = GetGroup(group);
			foreach (INIRecord record in _group.Records)
			{
				if (record.Name == param)
					return record;
			}
			return null;
		}

		/// <summary>
		/// Значение реле
		/// </summary>
		/// <returns></returns>
		public int GetRele()
		{
			//бежит по элементам групп
			return Convert.ToInt32(GetValue(_Rele));
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="rele">значение реле</param>
		public void SetRele(int rele)
		{
			// Throws when no group has a Rele record; otherwise only the first group holding one
			// is updated.
			if( GetValue(_Rele) == null)
				throw new Exception("INI No records");
			 
			foreach (INIGroup group in groups)
			{
				INIRecord record = GetRecord(group.Name, _Rele);
				if (record != null)
				{
					record.Value = rele.ToString();
					break;
				}
			}
		}

		/// <summary>
		/// Пороги
		/// </summary>
		/// <returns></returns>
		public float[] GetPorogs()
		{
			// Reading stops at the first missing name, so Porog=1 and Porog2=2 give {1, 2}, and a
			// missing Porog gives an empty array even when Porog2 exists.
			List<float> p = new List<float>();
			int i = 0;
			string _p;
			do
			{
				// The first name has no suffix and the second is Porog2, matching the names
				// SetPorogs writes.
				_p = i > 0 ? _Porog + (i + 1) : _Porog;
				i++;
				if (GetValue(_p) != null)
					p.Add(Convert.ToSingle(GetValue(_p))); 
			} while (GetValue(_p) != null);
			return p.ToArray();
		}

		/// <summary>
		/// установить порог
		/// </summary>
		/// <param name="porogs"></param>
		public void SetPorogs(float[] porogs)
		{
			if(GetValue(_Porog) == null)
				throw new Exception("INI No records");
			
			// Array element i-1 goes to the i-th name. Names not found in the file are skipped
			// without error, and records past the array's length keep their old values.
			for (int i = 1; i <= porogs.Length; i++)
			{
				string name = i == 1 ? _Porog : _Porog + i;
				foreach (INIGroup group in groups)
				{
					INIRecord record = GetRecord(group.Name, name);
					if (record != null)
					{
						record.Value = porogs[i - 1].ToString();
						break;
					}
				}
			}
		}

		/// <summary>
		/// Усиления коэфициенты
		/// </summary>
		/// <returns></returns>
		public float[] GetGains()
		{
			List<float> gains = new List<float>();
			int i = 0;
			string _gain;
			do
			{
				// Uses the same naming as GetPorogs: Gain, then Gain2, Gain3 and so on.
				_gain = i > 0 ? _Gain + (i + 1) : _Gain;
				i++;
				if (GetValue(_gain) != null)
					gains.Add(Convert.ToSingle(GetValue(_gain)));
			} while (GetValue(_gain) != null);
			return gains.ToArray();
		}

		public void SetGains(float[] gain)
		{
			if (GetValue(_Gain) == null)
				throw new Exception("INI No records");

			for (int i = 1; i <= gain.Length; i++)
			{
				string name = i == 1 ? _Gain : _Gain + i;
				foreach (INIGroup group in groups)
				{
					INIRecord record = GetRecord(group.Name, name);
					if (record != null)
					{
						record.Value = gain[i - 1].ToString();
						break;
					}
				}
			}
		}

		/// <summary>
		/// Записываем
		/// </summary>
		public void Write()
		{
			// Saves back to the path the object was loaded from.
			Write(fileName);
		}


		/// <summary>
		/// Получить группу
		/// </summary>
		/// <param name="groupName">имя группы</param>
		/// <returns></returns>
		public INIGroup GetGroup(string groupName)
		{
			foreach (INIGroup group in groups)
			{
				if (group.Name == groupName)
					return group;
			}
			throw new Exception("Ini group don't have record");
			
		}

		/// <summary>
		/// Записывает группы в файл
		/// </summary>
		/// <param name="fileName"></param>
		public void Write(string fileName)
	{
		    // FileMode.Create truncates an existing file, and each group is followed by an empty
		    // line.
		    FileStream writer =	File.Open(fileName, FileMode.Create);
			StreamWriter sw = new StreamWriter(writer);
			try
			{
				foreach (INIGroup group in this.groups)
				{
					group.Write(sw);
					sw.WriteLine("");
				}
				sw.Close();
			}
			catch (Exception e)
			{
				throw e;
			}
	}	
		#endregion
		/// <summary>
		/// Читает строку, создает группу
		/// </summary>
		/// <param name="fileName"></param>
		public INIData(string fileName)
		{
			//имя файла
			this.fileName = fileName;
			this.groups = new List<INIGroup>(); //cсписок элементов группы

			using (StreamReader reader = new StreamReader(fileName))
			{
				INIGroup currentGroup = null;

				while (!reader.EndOfStream)
				{
					string line = reader.ReadLine().Trim();
					// Everything from the first '#' on is a comment. It is stored as a remark
					// record ahead of the line's key, or dropped if no group has started yet, so
					// "x=a#b" gives the remark "#b" followed by x with value "a".
					int posCommentsStart = line.IndexOf('#');
					if (posCommentsStart >= 0)
					{
						string comments = line.Substring(posCommentsStart);
						line = line.Substring(0, posCommentsStart);
						if (currentGroup != null)
						{
							currentGroup.Records.Add(new INIRecord(comments));
						}
					}
					if (line.Length == 0)
						continue;

					if ((line[0] == '[') && (line[line.Length - 1] == ']'))
					{
						// A header containing "General" anywhere becomes the group "General". Any
						// other header keeps its brackets, so its group name looks like "[Main]".
						if (line.IndexOf("General") == -1)
							currentGroup = new INIGroup(line);
						else
							currentGroup = new INIGroup("General");
						groups.Add(currentGroup);
					}
					else
					{
						// Only the first '=' separates the name; later parts are joined again, so
						// "a=b=c" gives name "a" and value "b=c". A line with no '=' gets an empty
						// value, and name and value are not trimmed.
						string[] pair = line.Split(new char[] { '=' });
						string name = pair[0];
						string value = "";
						if (pair.Length == 2)
							value = pair[1];
						else if (pair.Length > 2)
						{
							for (int i = 1; i < pair.Length; ) 
							{
									value += pair[i] + '=';
									i = 1 + i;
							}
							value = value.Substring(0, value.LastIndexOf( '='));
						}	
						// A key line before any section header leaves currentGroup null, and this
						// line throws.
						currentGroup.Records.Add(new INIRecord(name, value));
					}
				}
			}
		}
	}
}
