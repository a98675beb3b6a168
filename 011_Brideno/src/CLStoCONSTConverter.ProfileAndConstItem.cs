/*
 * Reads a line-based text profile into a module name and an array of constant items. Load takes
 * the trimmed first line as Reg3ModuleName. It then passes each later line to ParteLina, which
 * turns semicolon-separated key=value fields into a dictionary with upper-cased keys. Lines whose
 * COMMAND is TABLE or CURVE, and that carry every key that command needs, become
 * CLStoCONSTConverterConstItem objects. Any other line is skipped without error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Brideno
{
    public class CLStoCONSTConverterProfile
    {
        private string cLSName;

        public string CLSName
        {
            get => cLSName;
            set
            {
                cLSName = value;
            }
        }

        private string reg3ModuleName;

        public string Reg3ModuleName
        {
            get => reg3ModuleName;
            set
            {
                reg3ModuleName = value;
            }
        }


        private CLStoCONSTConverterConstItem[] items;

        public CLStoCONSTConverterConstItem[] Items
        {
            get => items;
            set
            {
                items = value;
            }
        }


        public CLStoCONSTConverterProfile()
        {

        }

        /// <summary>
        /// Empty fields are dropped. A field counts only if splitting on '=' yields exactly two
        /// non-empty parts, so "A=" and "A=B=C" are ignored. Keys are trimmed and upper-cased,
        /// values only trimmed, and the first occurrence of a key wins. Example: "command=Table;
        /// INLC_NAME = x ;inlc_name=y" gives {COMMAND: "Table", INLC_NAME: "x"}.
        /// </summary>
        Dictionary<string, string> ParteLina(string linija)
        {
            Dictionary<string, string> rez = new Dictionary<string, string>();

            string[] fields = linija.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string field in fields)
            {
                string[] keyvalue = field.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                if (keyvalue.Length == 2)
                {
                    string key = keyvalue[0].Trim().ToUpper();

                    if (!rez.ContainsKey(key))
                    {
                        rez.Add(key, keyvalue[1].Trim());
                    }
                }
            }

            return rez;
        }


        /// <summary>
        /// Items is assigned only after the loop finishes. If ReadAllLines throws, Items keeps its
        /// previous value.
        /// </summary>
        public void Load(string fileName)
        {
            List<CLStoCONSTConverterConstItem> items;


            string[] buffers = File.ReadAllLines(fileName);

            int index = 1;

            // An empty file returns here, before Reg3ModuleName or Items is touched.
            if (buffers.Length == 0)
                return;

            Dictionary<string, string> kvs;





            kvs = new Dictionary<string, string>();

            // The first line is always the module name, so parsing of key/value lines starts at
            // index 1.
            Reg3ModuleName = buffers[0].Trim();

            items = new List<CLStoCONSTConverterConstItem>();

            for (index = 1; index < buffers.Length; index++)
            {
                kvs = ParteLina(buffers[index]);

                if (!kvs.ContainsKey("COMMAND"))
                    continue;

                // Upper-casing the value makes the command match case-insensitive, while the other
                // values keep their case.
                string command = kvs["COMMAND"].ToUpper();

                if (command == "TABLE")
                {
                    // A TABLE line missing any of the three keys is dropped silently. Its
                    // TABLE_NAME value goes into Reg3ConstName.
                    if (kvs.ContainsKey("INLC_NAME"))
                        if (kvs.ContainsKey("CONST_NAME"))
                            if (kvs.ContainsKey("TABLE_NAME"))
                            {

                                CLStoCONSTConverterConstItem item = new CLStoCONSTConverterConstItem
                                {
                                    TableMode = false,
                                    CLSConstName = kvs["INLC_NAME"],
                                    Reg3CurveName = kvs["CONST_NAME"],
                                    Reg3ConstName = kvs["TABLE_NAME"],
                                };

                                items.Add(item);


                            }


                }

                // A CURVE line needs four keys. Its VALUE_NAME value goes into CLSPhisValName.
                if (command == "CURVE")
                {
                    if (kvs.ContainsKey("INLC_NAME"))
                        if (kvs.ContainsKey("CONST_NAME"))
                            if (kvs.ContainsKey("VALUE_NAME"))
                                if (kvs.ContainsKey("TABLE_SIZE"))
                                {
                                    CLStoCONSTConverterConstItem item = new CLStoCONSTConverterConstItem
                                    {
                                        TableMode = true,
                                        CLSConstName = kvs["INLC_NAME"],
                                        Reg3CurveName = kvs["CONST_NAME"],
                                        CLSPhisValName = kvs["VALUE_NAME"],
                                    };

                                    string table_size = kvs["TABLE_SIZE"];
                                    int tablein;
                                    tablein = 0;
                                    // The item is added only if TABLE_SIZE parses as an int. "12"
                                    // gives 12, while "12.5" or "x" discards the whole line.
                                    if (int.TryParse(table_size, out tablein))
                                    {
                                        item.TableSize = tablein;

                                        items.Add(item);
                                    }
                                }
                }
            }


            Items = items.ToArray();
        }
    }

    public class CLStoCONSTConverterConstItem
    {
        private string cLSConstName;

        public string CLSConstName
        {
            get => cLSConstName;
            set
            {
                cLSConstName = value;
            }
        }

        /// <summary>
        /// Set only for items built from CURVE lines; it stays null for TABLE items.
        /// </summary>
        private string cLSPhisValName;

        public string CLSPhisValName
        {
            get => cLSPhisValName;
            set
            {
                cLSPhisValName = value;
            }
        }


        private string reg3CurveName;

        public string Reg3CurveName
        {
            get => reg3CurveName;
            set
            {
                reg3CurveName = value;
            }
        }


        private string reg3ConstName;

        public string Reg3ConstName
        {
            get => reg3ConstName;
            set
            {
                reg3ConstName = value;
            }
        }


        /// <summary>
        /// Load sets this to true for CURVE lines and false for TABLE lines.
        /// </summary>
        private bool tableMode;

        public bool TableMode
        {
            get => tableMode;
            set
            {
                tableMode = value;
            }
        }


        /// <summary>
        /// Filled only for CURVE items from TABLE_SIZE; it stays 0 for TABLE items.
        /// </summary>
        private int tableSize;

        public int TableSize
        {
            get => tableSize;
            set
            {
                tableSize = value;
            }
        }


        public static CLStoCONSTConverterConstItem FromLine(string line)
        {
            return null;
        }
    }
}
