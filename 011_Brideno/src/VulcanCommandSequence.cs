/*
 * Parses text into a list of RegCommand, one for each nonempty line or NUL-separated piece. Each
 * piece is written as an address, a colon, then the command text. A piece without a colon leaves
 * the list empty.
 */
using System;
using System.Collections.Generic;

namespace Brideno
{
    public class VulcanCommandSequence
    {
        private List<RegCommand> _Commands = new List<RegCommand>();

        public List<RegCommand> Commands { get { return _Commands; } }

       public VulcanCommandSequence(string param)
        {
            if (string.IsNullOrEmpty(param))
                throw new FormatException();
            // Empty pieces are dropped, so "1:a\r\n\r\n2:b" gives two commands.
            string[] commands = param.Split(new string[] { "\0", "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string command in commands)
            {
                int index = FindSeparator(command);
                if (index == -1)
                {
                    // Commands parsed so far are discarded too, so "1:a\nb" ends with an empty
                    // list and no exception.
                    Commands.Clear();
                    return;
                }
                ushort temp = ParseAddress(command.Substring(0, index));
                // Only the first colon splits, so "5:a:b" gives address 5 and text "a:b".
                _Commands.Add(new RegCommand(temp, command.Substring(index + 1)));
            }
        }

        private int FindSeparator(params string[] s)
        {
            foreach (var item in s)
            {
                int i = item.IndexOf(':');
                if (i >= 0)
                    return i;
            }
            return -1;
        }
        
        /// <summary>
        /// Text that is not a number from 0 to 65535, such as "-1" or "70000", is rejected with a
        /// FormatException.
        /// </summary>
        private ushort ParseAddress(string a)
        {
            ushort result;
            // TryParse uses NumberStyles.Integer, so surrounding whitespace and a leading plus
            // sign are accepted, and " +12" gives 12.
            if (ushort.TryParse(a, out result))
                return result;

            throw new FormatException();
        }
    }
}
