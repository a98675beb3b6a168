/*
 * Turns a client's entry details (a test-connection flag, a watcher flag and a name) into a fixed
 * 34-byte record on a stream, and reads that record back. Write and Read must agree on the layout,
 * so a change to one needs the same change in the other.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Brideno
{
    public class ClientEnterInfo
    {
        private string _name;
        private bool _watcher;
        private bool _testConnection;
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
        public bool Watcher
        {
            get
            {
                return _watcher;
            }

            set
            {
                _watcher = value;
            }
        }
        public bool TestConnection
        {
            get
            {
                return _testConnection;
            }

            set
            {
                _testConnection = value;
            }
        }

        public void Write(Stream s)
        {
            // BitConverter gives one byte per bool, so the two flags take bytes 0 and 1.
            s.Write((BitConverter.GetBytes(_testConnection)), 0, 1);
            s.Write((BitConverter.GetBytes(_watcher)), 0, 1);
            // The name is cut or zero-padded to exactly 32 bytes: a 40-byte name keeps its first
            // 32, and a 5-byte name gets 27 zeros.
            byte[] name = new byte[32];
            byte[] nameBytes = Encoding.Default.GetBytes(_name ?? string.Empty);
            Array.Copy(nameBytes, name, Math.Min(nameBytes.Length, name.Length));
            s.Write(name, 0, 32);
        }

        public static ClientEnterInfo Read(Stream s)
        {
            ClientEnterInfo res = new ClientEnterInfo();
            byte[] b = new byte[34];
            // Reads until all 34 bytes arrive; if the stream ends early the remaining bytes stay zero.
            int read = 0;
            while (read < 34)
            {
                int n = s.Read(b, read, 34 - read);
                if (n <= 0)
                    break;
                read += n;
            }
            res._testConnection = BitConverter.ToBoolean(b, 0);
            res._watcher = BitConverter.ToBoolean(b, 1);
            // All 32 name bytes are decoded, so the zero padding stays in the string as NUL
            // characters.
            res._name = Encoding.Default.GetString(b, 2, 32);
        return res;
        }
    }
}
