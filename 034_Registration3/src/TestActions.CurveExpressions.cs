/*
 * Utility actions on the shared Registration.Planshet and on data files: merging serialized
 * registration records, renaming or prefixing curves and channels, defining line curves, and
 * dumping raw binary values to text. All the methods are static and independent of each other,
 * with no order between them. Two methods take user input through dialogs. The rest read file
 * paths and name pieces from Resources2.Strings. Those that change Planshet curves or channels
 * edit the live objects in place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using System.Text.Json;
namespace Registration3
{
    public abstract partial class TestActions
    {
        /// <summary>
        /// Merges records: those from the first chosen file that fall inside a fixed thirty-second
        /// window (both ends inclusive) go first, then every record of the second chosen file, all
        /// written to a new file named after the second file plus a suffix.
        /// </summary>
        private static void ReadRegistrationsFromDialog()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            List<RegData> selected = new List<RegData>();
            DateTime from = new DateTime(2019, 7, 9, 9, 29, 0);
            DateTime to = new DateTime(2019, 7, 9, 9, 29, 30);

            using (FileStream source = File.OpenRead(dialog.FileName))
            {
                // Records are read one after another until the stream position reaches its length,
                // so the file must hold only whole serialized RegData records.
                while (source.Position < source.Length)
                {
                    RegData data = (RegData)Serializer.Deserialize(source);
                    if (data.Time >= from && data.Time <= to)
                        selected.Add(data);
                }
            }

            // The same dialog is shown again to pick the second file; cancelling here discards the
            // selection and writes nothing.
            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            using (FileStream target = File.OpenRead(dialog.FileName))
            using (FileStream output = File.Create(dialog.FileName + Resources2.Strings.Get(49008)))
            {
                foreach (RegData data in selected)
                    Serializer.Serialize(data, output);

                while (target.Position < target.Length)
                    Serializer.Serialize(Serializer.Deserialize(target), output);
            }
        }

        /// <summary>
        /// Prefixes the name and mnemonic of every curve with the entered text and a separator;
        /// running it twice stacks the prefix twice.
        /// </summary>
        private static void ShowCurveExpressions()
        {
            GetStringDlg dialog = new GetStringDlg();
            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            string prefix = (string)GetSelectedString(dialog);
            foreach (Curve curve in Registration.Planshet.Curves)
            {
                curve.Name = prefix + Resources2.Strings.Get(17594) + curve.Name;
                curve.Mnemonic = prefix + Resources2.Strings.Get(49028) + curve.Mnemonic;
            }
        }

        /// <summary>
        /// Writes a text dump beside the numbered file, with the same path plus a suffix; a missing
        /// file produces no output.
        /// </summary>
        private static void ExportBinaryDataToText(int number)
        {
            StringBuilder builder = new StringBuilder();
            string path = string.Format(Resources2.Strings.Get(49034), number);
            if (!File.Exists(path))
                return;

            using (FileStream stream = File.OpenRead(path))
            {
                BinaryReader reader = new BinaryReader(stream);

                // Ten doubles of 8 bytes each occupy offsets 304 to 383, so the float block at 384
                // starts right after them.
                stream.Position = 304L;
                builder.AppendLine(Resources2.Strings.Get(44834) + stream.Position.ToString(Resources2.Strings.Get(49146)));

                double[] doubles = new double[10];
                for (int index = 0; index < doubles.Length; index++)
                {
                    doubles[index] = reader.ReadDouble();
                    builder.AppendLine(doubles[index].ToString());
                }
                builder.AppendLine(Resources2.Strings.Get(49156));

                stream.Position = 384L;
                // Twenty 4-byte floats cover offsets 384 to 463.
                float[] floats = new float[20];
                for (int index = 0; index < floats.Length; index++)
                {
                    floats[index] = reader.ReadSingle();
                    builder.AppendLine(floats[index].ToString());
                }
                builder.AppendLine();
            }

            File.WriteAllText(path + Resources2.Strings.Get(132), builder.ToString());
        }

        private static void ExtractEmbeddedFile()
        {
            string path = Resources2.Strings.Get(49172);
            using (FileStream stream = File.OpenRead(path))
            {
                // ReadBytes returns fewer bytes when the file is shorter, so the copy holds at
                // most that many bytes from the start of the file.
                byte[] bytes = new BinaryReader(stream).ReadBytes(4645888);
                File.WriteAllBytes(path + Resources2.Strings.Get(49272), bytes);
            }
        }

        /// <summary>
        /// For numbers 1 to 9, looks up two line curves by name plus number and gives each fixed
        /// expressions; a curve that is not found is skipped.
        /// </summary>
        private static void BuildLineCurves2()
        {
            Planshet planshet = Registration.Planshet;
            for (int number = 1; number <= 9; number++)
            {
                string firstName = Resources2.Strings.Get(49292) + number.ToString();
                string secondName = Resources2.Strings.Get(49314) + number.ToString();

                LineCurve first = planshet.LineCurves.FirstOrDefault(curve => curve.Name == firstName);
                LineCurve second = planshet.LineCurves.FirstOrDefault(curve => curve.Name == secondName);

                if (first != null)
                {
                    first.Expression = Resources2.Strings.Get(49326);
                    // The number is formatted into the additional expression, so each pair of
                    // curves refers to its own index.
                    first.AdditionalExpressions = new string[] { string.Format(Resources2.Strings.Get(49416), number) };
                }

                if (second != null)
                {
                    second.Expression = Resources2.Strings.Get(49462);
                    second.AdditionalExpressions = new string[] { string.Format(Resources2.Strings.Get(49554), number) };
                }
            }
            // Called once after all edits, not per curve.
            planshet.Update();
        }

        /// <summary>
        /// Renumbers channel sources: the text after the first two characters is parsed and
        /// replaced by a fixed prefix plus that number plus one, e.g. a parsed 4 becomes prefix
        /// plus 5.
        /// </summary>
        private static void ProcessChannelSources()
        {
            foreach (ChanelInfo channel in Registration.Planshet.Channels)
            {
                string source = channel.ChanelSource;
                if (source.EndsWith(Resources2.Strings.Get(49596)))
                    continue;

                // The start-of-string exclusions apply only when the source lacks the second
                // ending; with that ending, the source is renumbered regardless of its start.
                if (!source.EndsWith(Resources2.Strings.Get(49608)))
                {
                    if (source.StartsWith(Resources2.Strings.Get(49616)))
                        continue;
                    if (source.StartsWith(Resources2.Strings.Get(49624)))
                        continue;
                }

                string numberText = channel.ChanelSource.Substring(2);
                int number = 0;
                // Sources whose tail is not an integer are left unchanged.
                if (int.TryParse(numberText, out number))
                    channel.ChanelSource = Resources2.Strings.Get(3728) + (number + 1).ToString();
            }
        }

        /// <summary>
        /// Builds one line curve for each definition line of the form name.mnemonic, adding it to
        /// the Planshet curves.
        /// </summary>
        private static void ParseCurveDefinitions()
        {
            string[] lines = File.ReadAllLines(Resources2.Strings.Get(49636));
            int index = 0;
            List<string> names = new List<string>();

            for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
            {
                // Only lines that split on '.' into exactly two non-empty parts are used, e.g.
                // "Depth. DEPT" gives name "Depth" and mnemonic "DEPT".
                string[] parts = lines[lineIndex].Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 2)
                {
                    string name = parts[0].Trim();
                    // A repeated name gets a fixed prefix so the new curve is told apart from the
                    // earlier one.
                    if (names.Contains(name))
                        name = Resources2.Strings.Get(5502) + name;
                    names.Add(name);

                    string mnemonic = parts[1].Trim();
                    LineCurve curve = new LineCurve();
                    curve.Name = name;
                    curve.Expression = string.Format(Resources2.Strings.Get(49708), index);
                    curve.Mnemonic = mnemonic;
                    Registration.Planshet.Curves.Add(curve);
                }
                // Increments for every line, including skipped ones, so the index in the
                // expression equals the curve's line position in the file.
                index++;
            }
        }
    }
}
