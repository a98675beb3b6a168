/*
 * Stores text values for named refers, turns them into a variable collection, and rebuilds refer
 * entry files from a section of a text config file. ReferInfoData pairs a name with a value and
 * can look up the ReferEntry of that name. ReferInfo keeps a list of these items. SyncRefersData
 * adds blank items for the entries found in a refer folder, and GetData and SetData edit items by
 * name. UpdateVaribles copies the non-blank values into Varibles, keyed by each entry's variable
 * name. WSUpdateRefers clears the folder, reads one config section, runs an external program for
 * each line to get its variants, and saves one ReferEntry file per well-formed line.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.IO;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using ICSharpCode.SharpZipLib.Zip;
using System.Management;
using Brideno.Registration.Refer;

namespace Brideno.Registration
{
    /// <summary>
    /// ToString returns Name, so anything that shows this object as text shows only its name.
    /// </summary>
    [TypeConverter(typeof(StringConverter))]
    public class ReferInfoData
    {
        private string _name;
        private string _data;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return Name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ReferEntry LoadReferEntry()
        {
            return LoadReferEntry(RegPaths.ReferPath);
        }

        /// <summary>
        /// The entry of this name from the given folder (well refers or curve refers).
        /// </summary>
        public ReferEntry LoadReferEntry(string path)
        {
            // FirstOrDefault gives null when no entry name matches, so callers must check for it;
            // the match ignores case but, unlike ReferInfo.GetData, does not trim spaces.
            return ReferEntry.GetEntries(path).Values.FirstOrDefault(a => a.Name.Equals(Name,
                 StringComparison.OrdinalIgnoreCase));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ReferInfoData()
        {
            _name = "";
            _data = "";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ReferInfoData(String name, String data)
        {
            _name = "";
            _data = "";
            _name = name;
            _data = data;
        }

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _name;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _name = value;
            }
        }

        public string Data
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _data;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _data = value;                
            }
        }
    }

	/// <summary>
	/// Data is the editable source and Varibles is derived from it, and Varibles only reflects Data
	/// after UpdateVaribles has run.
	/// </summary>
	[TypeConverter(typeof(ReferInfoTypeConverter))]
	public class ReferInfo
	{
		private VaribleCollection _varibles;
		private VaribleCollection _customVaribles;
        private List<ReferInfoData> _data;

        [MethodImpl(MethodImplOptions.NoInlining)]
		public void SyncRefersData(string referPath)
		{
			// Adds a blank item for each entry name that is not in WellInfo.MainWellStrings and
			// has no item yet by GetData's trimmed, case-insensitive match, so existing values are
			// kept and a second call adds nothing.
			foreach (string name in ReferEntry.GetEntries(referPath).Keys)
			{
				if (WellInfo.MainWellStrings.Contains(name))
				{
					continue;
				}
				if (GetData(name) != null)
				{
					continue;
				}
				Data.Add(new ReferInfoData(name, ""));
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string[] ReadConfigLines()
		{
			// Reads the config file under RegPaths.App in code page 1251; a missing file gives an
			// empty array, not an exception.
			string configPath = RegPaths.App + uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(28364);
			string[] array = new string[0];
			List<string> list = new List<string>();
			if (!File.Exists(configPath))
			{
				return array;
			}
			StreamReader streamReader = new StreamReader(configPath, Encoding.GetEncoding(1251));
			try
			{
				// Splitting on '\r' and then trimming '\n' handles CRLF line ends: "a\r\n\r\nb"
				// splits to "a", "\n" and "\nb", which trim to "a", "" and "b", and the blank one
				// is dropped below.
				string[] lines = streamReader.ReadToEnd().Split(new char[] { '\r' }, StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0; i < lines.Length; i++)
				{
					string line = lines[i].Trim(' ', '\n');
					if (line.Length <= 0)
					{
                        continue;
					}
					// Lines that begin with a fixed marker string are left out of the result.
					if (!line.StartsWith(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(246)))
					{
						list.Add(line);
					}
				}
                array = list.ToArray();
			}
			finally
			{
				((IDisposable)streamReader).Dispose();
			}
			return array;
		}

        /// <summary>
        /// Returns the header line and every line after it, up to but not including the next line
        /// that starts with the closing marker. The header test runs first, so a line that matches
        /// both opens the section. A repeated header appends another run, and a section with no
        /// closing line runs to the end of the file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string[] ReadSection(string section)
		{
			List<string> sectionLines = new List<string>();
			bool inSection = false;
			string[] configLines = ReadConfigLines();
			for (int i = 0; i < configLines.Length; i++)
			{
				string line = configLines[i];
				if (line.StartsWith(section))
				{
					inSection = true;
				}
				else if (line.StartsWith(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(158)))
				{
					inSection = false;
				}
				if (inSection)
				{
                    sectionLines.Add(line);
				}
			}
			return sectionLines.ToArray();
		}

        /// <summary>
        /// referPath must end with a directory separator, because the new file paths are built by
        /// plain string concatenation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public static void WSUpdateRefers(string referPath, string section)
		{
			// Files matching the fixed search pattern are deleted, and ReferEntry.UpdateEntries
			// runs, before any new file is written.
			string[] files = Directory.GetFiles(referPath, uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(28404));
			for (int i = 0; i < files.Length; i++)
			{
				File.Delete(files[i]);
			}
			ReferEntry.UpdateEntries();
			string[] array = ReadSection(section);
			int lineIndex = 0;
			for (int j = 0; j < array.Length; j++)
			{
				// Each line is expected as name*unit*script*count: "Depth*m*calc*3" gives name
				// "Depth", unit "m", and LoadVariants gets "calc" and 3. Empty fields are removed,
				// so "Depth**calc*3" has only three fields and makes no file.
				string[] fields = array[j].Split(new char[] { '*' }, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length >= 4)
                {
                    string name = fields[0].Trim();
                    string script = fields[2];
                    string unit = fields[1].Trim();
                    List<string> variants = new List<string>();
                    int variantCount = 0;
                    // A count that does not parse leaves the entry with an empty variant list, and
                    // the external program is not run.
                    if (int.TryParse(fields[3], out variantCount))
                    {
                        variants = LoadVariants(script, variantCount);
                    }

                    ReferEntry referEntry = new ReferEntry();
                    referEntry.Name = name;
                    referEntry.Variants = variants;
                    referEntry.Unit = unit;

                    // The file name is the section line index in a fixed format, then a fixed
                    // separator, then the name; any invalid file-name characters are then replaced
                    // with '_'.
                    StringBuilder fileName = new StringBuilder(lineIndex.ToString(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(322)) + uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(4740) + name);
                    char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
                    for (int k = 0; k < invalidFileNameChars.Length; k++)
                    {
                        fileName.Replace(invalidFileNameChars[k], '_');
                    }
                    referEntry.Save(referPath + fileName.ToString() + uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(10908));
                }
				// lineIndex counts every section line, including the header and any skipped lines,
				// so file numbers follow each line's position in the section and can have gaps.
				lineIndex++;
			}
		}

        /// <summary>
        /// Runs an external program under RegPaths.App with the trimmed script and the count as
        /// arguments and blocks until it exits. It then reads the program's output file under
        /// RegPaths.App, in code page 1251, as the variant list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<string> LoadVariants(string script, int count)
        {
            Process process = new Process();
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.FileName = RegPaths.App + uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(28416);
            process.StartInfo.Arguments = script.Trim() + uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(44) + count.ToString();
            process.Start();
            process.WaitForExit();

            string text = "";
            using (StreamReader streamReader = new StreamReader(RegPaths.App + uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(28450), Encoding.GetEncoding(1251)))
            {
                text = streamReader.ReadToEnd();
            }

            // Unlike ReadConfigLines, blank lines are kept here: "x\r\n" splits to "x" and "\n",
            // which trim to "x" and "".
            string[] array = text.Split(new char[] { '\r' }, StringSplitOptions.RemoveEmptyEntries);
            List<string> list = new List<string>();
            foreach (string line in array)
            {
                list.Add(line.Trim(' ', '\n'));
            }
            return list;
        }


		/// <summary>
		/// CustomVaribles is not set here and stays null until it is assigned.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ReferInfo()
		{
			_varibles = new VaribleCollection();
			_data = new List<ReferInfoData>();
		}

		public VaribleCollection Varibles
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _varibles;
			}
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _varibles = value;
            }
		}

		public VaribleCollection CustomVaribles
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _customVaribles;
			}
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				_customVaribles = value;
			}
		}

        /// <summary>
        /// Rebuilds Varibles from Data and the entries in RegPaths.ReferPath. An item is skipped if
        /// its lowercased name is not a key, its trimmed value is blank, or its entry's variable
        /// name is blank. Otherwise the trimmed value is set under the trimmed, lowercased variable
        /// name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public void UpdateVaribles()
		{
			Varibles.Clear();
			Dictionary<string, ReferEntry> entries = ReferEntry.GetEntries(RegPaths.ReferPath);
			foreach (ReferInfoData referInfoData in Data)
			{
				// The item name is lowercased before the lookup, so it only finds keys stored in
				// lowercase or in a dictionary whose comparer ignores case.
				if (!entries.ContainsKey(referInfoData.Name.ToLower()))
				{
					continue;
				}
				ReferEntry referEntry = entries[referInfoData.Name.ToLower()];
				string variableName = referEntry.VaribleName.Trim().ToLower();
				string dataText = referInfoData.Data.Trim();
				if (dataText.Length <= 0)
				{
					continue;
				}
                if (variableName.Length > 0)
				{
                    Varibles.Set(variableName, dataText);
				}
			}
		}

        public List<ReferInfoData> Data
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get 
			{ 
				return _data; 
			}
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _data = value;
            }
		}

        /// <summary>
        /// Scans the list for the first item whose name equals the argument after both are trimmed
        /// and upper-cased, so " depth" matches "DEPTH"; returns null if there is none.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ReferInfoData GetData(String name)
        {
            foreach (ReferInfoData referInfoData in Data)
            {
                if (referInfoData.Name.Trim().ToUpper() == name.Trim().ToUpper())
                {
                    return referInfoData;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Updates the first matching item in place or appends a new one, so items added here never
        /// repeat a name under GetData's comparison.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetData(String name, String data)
        {
            ReferInfoData referInfoData = GetData(name);
            if (referInfoData != null)
            {
                referInfoData.Data = data;
            }
            else
            {
                Data.Add(new ReferInfoData(name, data));
            }
        }
	}
}
