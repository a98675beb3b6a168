/*
 * Pairs a display name with a command code; list controls show the name.
 */
namespace Brideno
{
    /// <summary>
    /// Имя команды и её код.
    /// </summary>
    public class AcMksCmdParam
    {
        public AcMksCmdParam(string name, byte cmd)
        {
            Name = name;
            Cmd = cmd;   	
        }
        
        public string Name { get; set; }

        /// <summary>
        /// Stored as int, though the constructor only accepts byte values 0–255.
        /// </summary>
        public int Cmd { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
