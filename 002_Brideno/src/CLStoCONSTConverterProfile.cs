/*
 * Parses a converter profile. The first line is the constants module name, and each later line is
 * a ';'-separated list of KEY=value pairs describing one item. An item is either a single constant
 * (MODE=CONST) or a calibration table (MODE=TABLE). Lines with another mode or a missing required
 * key are dropped without error.
 */
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Brideno
{    
    public class CLStoCONSTConverterProfile
    {
        /// <summary>
        /// Keys are trimmed and upper-cased, values are trimmed, and the first occurrence of a key
        /// wins. Splitting on every '=' with empty parts removed drops pairs such as "KEY=" or
        /// "KEY=a=b".
        /// </summary>
        private Dictionary<string, string> ReadVals(string line)
        {
            var ret = new Dictionary<string, string>();
            foreach (var l in line.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var l2 = l.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                if (l2.Length == 2)
                {
                    var name = l2[0].Trim().ToUpper();
                    if (!ret.ContainsKey(name))
                        ret.Add(name, l2[1].Trim());
                }
            }
            return ret;
        }

        public void Load(string fileName)
        {
            var lines = File.ReadAllLines(fileName);
            // An empty file leaves Reg3ModuleName and Items null.
            if (lines.Length > 0)
            {
                this.Reg3ModuleName = lines[0].Trim();
                var l = new List<CLStoCONSTConverterConstItem>();
                for (int i = 1; i < lines.Length; i++)
                {
                    var values = ReadVals(lines[i]);
                    if (values.ContainsKey("MODE"))
                    {
                        // Mode values are upper-cased too, so "table" and "TABLE" both work.
                        var mode = values["MODE"].ToUpper();

                        // Example: "MODE=CONST; CLS_CONST=K1; CURVE=GR; REG_CONST=A" maps CLS
                        // value K1 to constant A of curve GR.
                        if (mode == "CONST")
                        {
                            if (values.ContainsKey("CLS_CONST") && values.ContainsKey("CURVE") && values.ContainsKey("REG_CONST"))
                            {
                                var c = new CLStoCONSTConverterConstItem()
                                {
                                    TableMode = false,
                                    CLSConstName = values["CLS_CONST"],
                                    Reg3CurveName = values["CURVE"],
                                    Reg3ConstName = values["REG_CONST"]
                                };
                                l.Add(c);
                            }
                        }

                        if (mode == "TABLE")
                        {
                            if (values.ContainsKey("CLS_CONST") && values.ContainsKey("CURVE") && values.ContainsKey("PHIS_CONST") && values.ContainsKey("TABLE_SIZE"))
                            {
                                var c = new CLStoCONSTConverterConstItem()
                                {
                                    TableMode = true,
                                    CLSConstName = values["CLS_CONST"],
                                    Reg3CurveName = values["CURVE"],         
                                    CLSPhisValName = values["PHIS_CONST"]
                                };
                                var v = values["TABLE_SIZE"];
                                int s = 0;
                                // A TABLE_SIZE that does not parse as an integer drops the item.
                                if (int.TryParse(v, out s))
                                {
                                    c.TableSize = s;
                                    l.Add(c);
                                }
                            }
                        }
                    }
                }

                this.Items = l.ToArray();
            }
        }

        public string CLSName { get; set; }
        public string Reg3ModuleName { get; set; }

        public CLStoCONSTConverterConstItem[] Items { get; set; }

    }
}
