/*
 * Parses a space-separated script line into the RegCommand list exposed by Commands. The
 * constructor walks the tokens with a single index: a lowercased token is matched as a command
 * name, its case reads arguments from the following tokens and advances the index past those it
 * consumed, and unknown tokens are skipped. Arguments are fixed-count fields, leading runs of
 * decimal or 0x-hex numbers, or a braced block gathered by ExtractInternalCmd. kaskad_cmd adds
 * nothing to the list and instead sends its values during parsing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brideno
{
    public class VulcanCommandSequence
    {
        List<RegCommand> _Commands = new List<RegCommand>();
        public List<RegCommand> Commands { get { return _Commands; } }

        /// <summary>
        /// Gathers tokens from the first one beginning with "{" through the one ending with "}",
        /// strips the braces, drops empty pieces and joins them with a trailing space. pos advances
        /// once per token scanned, so the caller's index ends on the closing token. For example,
        /// "v6_cmd { set 5 }" moves pos from 0 to 4 and returns "set 5 ". Tokens before the opening
        /// brace are scanned but not kept, and with no closing brace the scan runs to the end.
        /// </summary>
        string ExtractInternalCmd(string [] parsed, ref int pos)
        {
            int j = 0;

            bool addingStarted = false;
            bool addingFinished = false;
            List<string> strfrag = new List<string>();
            for (j = pos + 1; j < parsed.Length; j++)
            {
                string curr = parsed[j].Trim();
                if (curr == "{" || curr.StartsWith("{"))
                {
                    addingStarted = true;
                }
                // A single token such as "{go}" both starts and finishes the block, giving "go ".
                if (curr == "}" || curr.EndsWith("}"))
                {
                    addingFinished = true;
                }
                curr = curr.Trim('}', '{');

                if (addingStarted)
                {
                    if (curr.Length > 0)
                    {
                        strfrag.Add(curr);
                    }
                }
                pos++;

                if (addingFinished)
                {
                    break;
                }
            }
            string cmd = "";
            foreach (string s in strfrag)
            {
                cmd += s + " ";
            }
            return cmd;
        }

        public VulcanCommandSequence(string param)
        {
            // Runs of spaces produce no empty tokens. Tabs and line breaks are not separators, so
            // they stay inside tokens.
            string[] parsed = param.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // At least two tokens are required overall, so a line holding only "kaskad_last_asm"
            // is rejected even though that command takes no arguments.
            if (parsed.Length < 2)
            {
                throw new ArgumentException("Неверная строка параметров:\r\n" + param);
            }
            for (int i = 0; i < parsed.Length; i++)
            {
                int n = 0;
                // Command names match case-insensitively; argument tokens are not lowercased at
                // this point.
                string cmd = parsed[i].Trim().ToLower();
                switch (cmd)
                {
                    case "v6_cmd":
                        // i is passed by reference and ends on the closing-brace token, so the
                        // loop's i++ resumes after the block.
                        string v6cmd = ExtractInternalCmd(parsed, ref i);
                        RegCommand command = new RegCommand(RegCommandType.V6Cmd);
                        command.Param = v6cmd;
                        _Commands.Add(command);
                        break;
                    case "v6_cmd_rs485":
                        RegCommand commandRs485 = new RegCommand(RegCommandType.V6CmdRs485);

                        // Parsing stops at the first token TryParseDecHexByte rejects. i skips
                        // only the bn accepted tokens, so the rejected token is read next as a
                        // command name.
                        byte[] bytes = new byte[parsed.Length - i - 1];
                        byte b = 0;
                        int bn = 0;
                        for (n = 0; n < bytes.Length; n++)
                        {
                            string curr = (n + i + 1 < parsed.Length ? parsed[n + i + 1].Trim().ToLower() : "");
                            if (!curr.TryParseDecHexByte(out b))
                            {
                                break;
                            }
                            bytes[n] = b;
                            bn++;
                        }
                        byte[] rs485Param = new byte[bn];
                        for (n = 0; n < bn; n++)
                        {
                            rs485Param[n] = bytes[n];
                        }

                        commandRs485.Param = rs485Param;
                        _Commands.Add(commandRs485);
                        i += bn;
                        break;
                    case "drameno_sti":
                        // Convert.ToInt16 reads decimal only and throws on other text or on values
                        // outside -32768..32767; a missing token throws IndexOutOfRangeException.
                        // The same holds for setui, setuin, incu, inci, aktorui, gekatui and
                        // yasonui.
                        int kedrsti_kanal = Convert.ToInt16(parsed[i + 1]);
                        int kedrsti_posled = Convert.ToInt16(parsed[i + 2]);
                        _Commands.Add(new RegCommand(RegCommandType.DramenoSTI, new decimal[] { kedrsti_kanal, kedrsti_posled }));
                        i += 2;
                        break;
                    case "setui":
                        int ui_kanal = Convert.ToInt16(parsed[i + 1]);
                        int ui_posled = Convert.ToInt16(parsed[i + 2]);
                        _Commands.Add(new RegCommand(RegCommandType.UI, new decimal[] { ui_kanal, ui_posled }));
                        i += 2;
                        break;
                    case "setuin":
                        int uin_kanal = Convert.ToInt16(parsed[i + 1]);
                        int uin_posled = Convert.ToInt16(parsed[i + 2]);
                        _Commands.Add(new RegCommand(RegCommandType.UIN, new decimal[] { uin_kanal, uin_posled }));
                        i += 2;
                        break;
                    case "incu":
                        int incu_kanal = Convert.ToInt16(parsed[i + 1]);
                        _Commands.Add(new RegCommand(RegCommandType.IncU, new decimal[] { incu_kanal }));
                        i += 1;
                        break;
                    case "inci":
                        int inci_kanal = Convert.ToInt16(parsed[i + 1]);
                        _Commands.Add(new RegCommand(RegCommandType.IncI, new decimal[] { inci_kanal }));
                        i += 1;
                        break;
                    case "sleep":
                        int sleepTime = 0;
                        // int.TryParse sets sleepTime to 0 when the token is not a plain integer,
                        // so "sleep abc" yields a 0 sleep instead of an error. waitu and waiti
                        // behave the same way.
                        int.TryParse(parsed[i + 1], out sleepTime);
                        _Commands.Add(new RegCommand(RegCommandType.Sleep, new decimal[] { sleepTime }));
                        i += 1;
                        break;
                    case "waitu":
                        int sleepTimeU = 0;
                        int.TryParse(parsed[i + 1], out sleepTimeU);
                        _Commands.Add(new RegCommand(RegCommandType.WaitU, new decimal[] { sleepTimeU }));
                        i += 1;
                        break;
                    case "waiti":
                        int sleepTimeI = 0;
                        int.TryParse(parsed[i + 1], out sleepTimeI);
                        _Commands.Add(new RegCommand(RegCommandType.WaitI, new decimal[] { sleepTimeI }));
                        i += 1;
                        break;
                    case "waitkb":
                        int kbWord = 0;
                        int kbNumber = 0;
                        // The first value trims 'k' and 'b' from both ends ("kb5" gives 5). The
                        // second parses the next raw token, so "kb5" there gives 0.
                        int.TryParse(parsed[i + 1].ToLower().Trim('k', 'b'), out kbWord);
                        int.TryParse(parsed[i + 2].Trim(), out kbNumber);

                        _Commands.Add(new RegCommand(RegCommandType.WaitKB, new decimal[] { kbWord, kbNumber }));
                        i += 2;
                        break;
                    case "setrelec8":
                        // Four tokens are joined and read as one hex number, so "01 02 0A FF"
                        // gives 0x01020AFF. setrelec8_nocheck and setrele2 build their value the
                        // same way.
                        int rele = GetRele(parsed[i + 1], parsed[i + 2], parsed[i + 3], parsed[i + 4]);
                        i += 4;
                        _Commands.Add(new RegCommand(RegCommandType.Rele, new decimal[] { rele }));
                        break;
                    case "setrelec8_nocheck":
                        int rele2 = GetRele(parsed[i + 1], parsed[i + 2], parsed[i + 3], parsed[i + 4]);
                        i += 4;
                        _Commands.Add(new RegCommand(RegCommandType.ReleNoCheck, new decimal[] { rele2 }));
                        break;
                    case "setrele64":
                        // Eight tokens are joined into one 64-bit hex value. Eight "FF" tokens
                        // give 0xFFFFFFFFFFFFFFFF, which Convert.ToInt64 reads as -1.
                        long rele64 = GetRele64(parsed[i + 1], parsed[i + 2], parsed[i + 3], parsed[i + 4], parsed[i + 5], parsed[i + 6], parsed[i + 7], parsed[i + 8]);
                        i += 8;
                        _Commands.Add(new RegCommand(RegCommandType.Rele64, new decimal[] { rele64 }));
                        break;
                    case "setrele2":
                        int rele2_0 = GetRele(parsed[i + 1], parsed[i + 2], parsed[i + 3], parsed[i + 4]);
                        i += 4;
                        _Commands.Add(new RegCommand(RegCommandType.Rele2, new decimal[] { rele2_0 }));
                        break;
                    case "setrelec8ui":
                        int releui = GetRele(parsed[i + 1], parsed[i + 2], parsed[i + 3], parsed[i + 4]);
                        string Usxnom_sreleui = parsed[i + 5];
                        string Isxnom_sreleui = parsed[i + 6];
                        int Usxnom_releui = 0;
                        int Isxnom_releui = 0;
                        int.TryParse(Usxnom_sreleui, out Usxnom_releui);
                        int.TryParse(Isxnom_sreleui, out Isxnom_releui);


                        i += 6;
                        _Commands.Add(new RegCommand(RegCommandType.ReleUI, new decimal[] { releui, Usxnom_releui, Isxnom_releui }));


                        break;
                    case "vrout0":
                        // Only the third token after the name is read, and the two before it are
                        // skipped unread. GetParam takes it as hex, so "$1A" gives 26.
                        ushort p = GetParam(parsed[i + 3]);
                        _Commands.Add(new RegCommand(RegCommandType.Param, new decimal[] { p }));
                        i += 3;

                        break;
                    case "inputprm":
                        // The value is read as decimal in 0..65535; anything else throws.
                        _Commands.Add(new RegCommand(RegCommandType.Param, new decimal[] { Convert.ToUInt16(parsed[i + 1]) }));
                        i++;
                        break;
                    case "cmd_prm":
                        RegCommand cmdPrmCommand = new RegCommand(RegCommandType.CmdPrm);
                        // The loop reads the leading run of integers, 0x-prefixed ones in base 16
                        // and the rest in base 10, and stops at the first FormatException.
                        // "cmd_prm 5 0x10 setui" keeps 5 and 16. An out-of-range number throws
                        // OverflowException, which is not caught. kaskad_cmd, magiscmd, write_adr
                        // and vulcancomandb read their arguments the same way.
                        decimal[] bytesPrm = new decimal[parsed.Length - i - 1];
                        int nPrm = 0;
                        for (n = 0; n < bytesPrm.Length; n++)
                        {
                            int DecHex = 10;
                            string value = (n + i + 1 < parsed.Length ? parsed[n + i + 1].Trim().ToLower() : "");
                            if (value.StartsWith("0x"))
                            {
                                DecHex = 16;
                            }
                            try
                            {
                                int val = Convert.ToInt32(value, DecHex);
                                bytesPrm[n] = val;
                                nPrm++;
                            }
                            catch (FormatException)
                            {
                                break;
                            }
                        }
                        decimal[] cmdPrmParam = new decimal[nPrm];
                        for (n = 0; n < nPrm; n++)
                        {
                            cmdPrmParam[n] = bytesPrm[n];
                        }

                        cmdPrmCommand.Param = cmdPrmParam;
                        _Commands.Add(cmdPrmCommand);
                        // Only the numbers kept are skipped, so the token that ended the run is
                        // matched next as a command name.
                        i += nPrm;
                        break;
                    case "kaskad_last_asm":
                        // Needs KaskadAsmGlobal.Kaskad to be set, since its LastTableCmd is read
                        // directly. No tokens are consumed.
                        _Commands.Add(new RegCommand(KaskadAsmGlobal.Kaskad.LastTableCmd));
                        break;
                    case "kaskad_cmd":
                        decimal[] kaskadValues = new decimal[parsed.Length - i - 1];
                        int kaskadCount = 0;
                        for (n = 0; n < kaskadValues.Length; n++)
                        {
                            int DecHex = 10;
                            string value = (n + i + 1 < parsed.Length ? parsed[n + i + 1].Trim().ToLower() : "");
                            if (value.StartsWith("0x"))
                            {
                                DecHex = 16;
                            }
                            try
                            {
                                int val = Convert.ToInt32(value, DecHex);
                                kaskadValues[n] = val;
                                kaskadCount++;
                            }
                            catch (FormatException)
                            {
                                break;
                            }
                        }
                        // The first number is the command and the rest are its data, sent at once
                        // through SendCmd; "kaskad_cmd 3 0x10 7" sends 3 with {16, 7}. The
                        // decimal-to-ushort casts throw OverflowException for negatives or values
                        // over 65535. If Kaskad is unset, the ?. skips the send.
                        if (kaskadCount > 0)
                        {
                            ushort[] pack = new ushort[kaskadCount - 1];
                            for (int j = 1; j < kaskadCount; j++)
                                pack[j - 1] = (ushort)kaskadValues[j];

                            KaskadAsmGlobal.Kaskad?.SendCmd((ushort)kaskadValues[0], pack);
                        }
                        i += kaskadCount;
                        break;
                    case "magiscmd":
                        RegCommand magisCommand = new RegCommand(RegCommandType.VulcanComandB);

                        List<decimal> lannolixData = new List<decimal>();
                        int magisArgCount = parsed.Length - i - 1;
                        int lannolixDataLength = 0;
                        for (n = 0; n < magisArgCount; n++)
                        {
                            int DecHex = 10;
                            string value = (n + i + 1 < parsed.Length ? parsed[n + i + 1].Trim().ToLower() : "");
                            if (value.StartsWith("0x"))
                            {
                                DecHex = 16;
                            }
                            try
                            {
                                int val = Convert.ToInt32(value, DecHex);
                                // Each value becomes index/byte pairs for its low and high byte.
                                // The index is half the list's count so far: 0 then 1 for the
                                // first value, 2 then 3 for the second.
                                lannolixData.Add(lannolixData.Count/2);
                                lannolixData.Add(val & 0xFF); // младший байт регистра
                                lannolixData.Add(lannolixData.Count/2);
                                lannolixData.Add((val >> 8) & 0xFF); // старший байт регистра
                                lannolixDataLength++;
                            }
                            catch (FormatException)
                            {
                                break;
                            }
                        }

                        // Формируем команду записи регистров в вулкан instruction 0xC6, 2 регистра, адрес1 мл, адрес1 ст, адрес2 мл, адрес2 ст, вывод 16 бит значение рег1[0], рег1[1], рег2[0], рег2[1] 
                        lannolixData.InsertRange(0, new decimal[] { 0xC6, 2, 0});
                        // The full result for "magiscmd 0x1234" is {0xC6, 2, 0, 0, 0x34, 1, 0x12,
                        // 0xFF, 1}. The header is inserted before the pairs, and the trailer holds
                        // 0xFF and the count of values read.
                        lannolixData.AddRange(new decimal[] { 0xFF, lannolixDataLength });
                        magisCommand.Param = lannolixData.ToArray();
                        _Commands.Add(magisCommand);
                        i += lannolixDataLength;
                        break;

                    case "write_adr":
                        RegCommand writeAdrCommand = new RegCommand(RegCommandType.VulcanComandB);

                        List<int> adrData = new List<int>();
                        int writeArgCount = parsed.Length - i - 1;
                        int nAdr = 0;
                        for (n = 0; n < writeArgCount; n++)
                        {
                            int DecHex = 10;
                            string value = (n + i + 1 < parsed.Length ? parsed[n + i + 1].Trim().ToLower() : "");
                            if (value.StartsWith("0x"))
                            {
                                DecHex = 16;
                            }
                            try
                            {
                                int val = Convert.ToInt32(value, DecHex);
                                adrData.Add(val);
                            }
                            catch (FormatException)
                            {
                                break;
                            }
                        }

                        // Формируем команду записи регистров в вулкан instruction 0xC6, 2 регистра, адрес1 мл, адрес1 ст, адрес2 мл, адрес2 ст, вывод 16 бит значение рег1[0], рег1[1], рег2[0], рег2[1] 
                        List<decimal> writeData = new List<decimal>();
                        writeData.AddRange(new decimal[] { 0xC6, 2, 0 });
                        // Arguments are taken as address/value pairs. The value's low byte goes to
                        // the address and its high byte to the address plus one, so "write_adr
                        // 0x10 0x1234" gives {0xC6, 2, 0, 16, 0x34, 17, 0x12}. A final unpaired
                        // number is left out by the k < Count-1 bound.
                        for(int k=0; k < adrData.Count-1; k+= 2)
                        {
                            int adrl = adrData[k];
                            int vall = adrData[k+1];
                            writeData.AddRange(new decimal[] { adrl, vall & 0xFF, adrl + 1, (vall >> 8) & 0xFF });
                        }
                        writeAdrCommand.Param = writeData.ToArray();
                        _Commands.Add(writeAdrCommand);
                        i += nAdr;
                        break;

                    case "vulcancomandb":
                        RegCommand comandBCommand = new RegCommand(RegCommandType.VulcanComandB);
                        decimal[] comandBValues = new decimal[parsed.Length - i - 1];
                        int comandBCount = 0;
                        for (n = 0; n < comandBValues.Length; n++)
                        {
                            int DecHex = 10;
                            string value = (n + i + 1 < parsed.Length ? parsed[n + i + 1].Trim().ToLower() : "");
                            if (value.StartsWith("0x"))
                            {
                                DecHex = 16;
                            }
                            try
                            {
                                int val = Convert.ToInt32(value, DecHex);
                                comandBValues[n] = val;
                                comandBCount++;
                            }
                            catch (FormatException)
                            {
                                break;
                            }
                        }

                        // Values are passed on as parsed, trimmed to the count read; for example,
                        // "vulcancomandb 0xC6 1" gives {198, 1}.
                        decimal[] comandBParam = new decimal[comandBCount];
                        for (n = 0; n < comandBCount; n++)
                        {
                            comandBParam[n] = comandBValues[n];
                        }

                        comandBCommand.Param = comandBParam;
                        _Commands.Add(comandBCommand);
                        i += comandBCount;
                        break;

                    case "loadprm":
                        // The next token is kept as a string, unparsed and with its case
                        // unchanged.
                        string s = parsed[i + 1];
                        RegCommand commandLoadPrm = new RegCommand(RegCommandType.LoadPrm);
                        commandLoadPrm.Param = s;
                        _Commands.Add(commandLoadPrm);
                        i++;
                        break;

                    case "aktorui":
                        int aktorui_kanal = Convert.ToInt16(parsed[i + 1]);
                        int aktorui_posled = Convert.ToInt16(parsed[i + 2]);
                        _Commands.Add(new RegCommand(RegCommandType.AktorUI, new decimal[] { aktorui_kanal, aktorui_posled }));
                        i += 2;
                        break;

                    case "gekatui":
                        int gekatui_kanal = Convert.ToInt16(parsed[i + 1]);
                        int gekatui_posled = Convert.ToInt16(parsed[i + 2]);
                        _Commands.Add(new RegCommand(RegCommandType.GekatUI, new decimal[] { gekatui_kanal, gekatui_posled }));
                        i += 2;
                        break;

                    case "yasonui":
                        int yasonui_kanal = Convert.ToInt16(parsed[i + 1]);
                        int yasonui_posled = Convert.ToInt16(parsed[i + 2]);
                        // yasonui produces a TalrezoUI command with two Int16 arguments, as
                        // aktorui and gekatui do.
                        _Commands.Add(new RegCommand(RegCommandType.TalrezoUI, new decimal[] { yasonui_kanal, yasonui_posled }));
                        i += 2;
                        break;
                    default:
                        break;
                }
            }
        }


        /// <summary>
        /// Trims and joins the tokens, then parses the result in base 16, so "0 0 1 F" gives 0x001F
        /// = 31. A non-hex character, or more digits than Int32 holds, throws.
        /// </summary>
        private int GetRele(params string[] s)
        {
            string sTmp = "";
            foreach (string tmp in s)
            {
                sTmp += tmp.Trim();
            }
            return Convert.ToInt32(sTmp, 16);
        }

        /// <summary>
        /// Works like GetRele but returns a long, so up to 16 hex digits fit.
        /// </summary>
        private long GetRele64(params string[] s)
        {
            string sTmp = "";
            foreach (string tmp in s)
            {
                sTmp += tmp.Trim();
            }
            return Convert.ToInt64(sTmp, 16);
        }


        private ushort GetParam(string s)
        {
            // Strips leading and trailing '$', spaces and tabs, then reads base 16 into a ushort.
            // "$FF" gives 255, and anything above FFFF throws.
            return Convert.ToUInt16(s.Trim(new char[] { '$', ' ', '\t' }), 16);
        }
    }
}
