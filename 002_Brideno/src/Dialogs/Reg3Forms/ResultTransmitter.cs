using System.IO;
using System.Text;

namespace Brideno
{
    /// <summary>
    /// Hands on the text result of a test action: it is written to "name.txt" in the TestResults
    /// folder beside the program (overwriting an earlier result of the same name).
    /// </summary>
    public static class ResultTransmitter
    {
        public static string ResultsPath => Path.Combine(RegPaths.App, "TestResults");

        public static void SendResult(string name, string text)
        {
            Directory.CreateDirectory(ResultsPath);
            File.WriteAllText(Path.Combine(ResultsPath, name + ".txt"), text ?? "", Encoding.UTF8);
        }
    }
}
