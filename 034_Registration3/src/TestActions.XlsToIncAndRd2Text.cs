/*
 * Test helpers that open files chosen in dialogs and convert or scan registration data. XlsToInc
 * reads serial, pressure and temperature columns from a spreadsheet into a DataProcessor session
 * and saves the two curves. Rd2Text walks a binary record file with ReadRegRecord and writes a hex
 * table and a time and depth listing beside it. The other readers step through record or device
 * files field by field, and SaveHeaderFile serializes an HrzHeader built from one file into
 * another. Each method keeps its state in locals.
 */
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using Brideno;
using Brideno.Office;
using Brideno.Registration;
using Brideno.Registrators;

namespace Registration3;

public abstract partial class TestActions
{
    /// <summary>
    /// Reads records through ReadRegRecord until the stream position reaches its length. For each
    /// record it picks 785 when the low byte of the first word is even and 1280 when it is odd,
    /// then reads the fourth word, and keeps neither past the iteration. Example: DataB[0] = 0x0203
    /// has low byte 3, which is odd, so 1280.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void ReadRegData()
    {
        OpenFileDialog dialog = new OpenFileDialog();
        if (dialog.ShowDialog() != DialogResult.OK)
        {
            return;
        }
        using FileStream fileStream = new FileStream(dialog.FileName, FileMode.Open);
        while (fileStream.Position < fileStream.Length)
        {
            RegData regData = (RegData)ReadRegRecord(fileStream);
            ushort[] dataB = regData.DataB;
            ushort lowByte = (ushort)(dataB[0] & 0xFF);
            ushort num2 = 0;
            num2 = ((lowByte % 2 == 0) ? ((ushort)785) : ((ushort)1280));
            ushort value = dataB[3];
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void ReadDeviceData()
    {
        OpenFileDialog openFileDialog = new OpenFileDialog();
        if (openFileDialog.ShowDialog() != DialogResult.OK)
        {
            return;
        }
        using FileStream fileStream = new FileStream(openFileDialog.FileName, FileMode.Open);
        BinaryReader binaryReader = new BinaryReader(fileStream);
        // The 512 bytes at offset 512 form a header block, copied into memory so it can be read by
        // its own offsets; after this read the file reader sits at 1024, where records begin.
        fileStream.Seek(512L, SeekOrigin.Begin);
        byte[] bytes = binaryReader.ReadBytes(512);
        BinaryReader headerReader = new BinaryReader(new MemoryStream(bytes));
        // At header offset 165, three words and two floats are skipped, five floats fill slots 0
        // to 4, one word is skipped and five more fill slots 5 to 9, so slots 10 to 14 stay zero.
        headerReader.BaseStream.Seek(165L, SeekOrigin.Begin);
        headerReader.ReadUInt16();
        headerReader.ReadUInt16();
        headerReader.ReadUInt16();
        headerReader.ReadSingle();
        headerReader.ReadSingle();
        float[] array = new float[15];
        for (int i = 0; i < 5; i++)
        {
            array[i] = headerReader.ReadSingle();
        }
        headerReader.ReadUInt16();
        for (int i = 0; i < 5; i++)
        {
            array[i + 5] = headerReader.ReadSingle();
        }
        // Each record is three floats and a word (14 bytes), then 16 words and 129 words, 304
        // bytes in all; a trailing fragment shorter than that makes BinaryReader throw
        // EndOfStreamException.
        while (fileStream.Position < fileStream.Length)
        {
            binaryReader.ReadSingle();
            binaryReader.ReadSingle();
            binaryReader.ReadSingle();
            binaryReader.ReadUInt16();
            ushort[] array2 = new ushort[16];
            for (int i = 0; i < 16; i++)
            {
                array2[i] = binaryReader.ReadUInt16();
            }
            ushort[] array3 = new ushort[129];
            for (int i = 0; i < 129; i++)
            {
                array3[i] = binaryReader.ReadUInt16();
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void SaveHeaderFile()
    {
        // The first dialog picks the destination and the second the source; cancelling either
        // returns before any file is written.
        OpenFileDialog outputDialog = new OpenFileDialog();
        OpenFileDialog sourceDialog = new OpenFileDialog();
        if (outputDialog.ShowDialog() != DialogResult.OK)
        {
            return;
        }
        if (sourceDialog.ShowDialog() != DialogResult.OK)
        {
            return;
        }
        HrzHeader hrzHeader = new HrzHeader(sourceDialog.FileName);
        // FileMode.Create truncates an existing destination, so the serialized header becomes the
        // whole content.
        FileStream fileStream = new FileStream(outputDialog.FileName, FileMode.Create);
        byte[] array = (byte[])ToByteArray(hrzHeader);
        fileStream.Seek(0L, SeekOrigin.Begin);
        fileStream.Write(array, 0, array.Length);
        fileStream.Close();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void XlsToInc()
    {
        Planshet planshet = new Planshet();
        // Each curve's Expression matches a channel name set per row below, which ties each parsed
        // value to its curve.
        planshet.Curves.Add(new LineCurve
        {
            Name = "Давление",
            Expression = "Pressure"
        });
        planshet.Curves.Add(new LineCurve
        {
            Name = "Температура",
            Expression = "Temperature"
        });
        PriborConfig config = new PriborConfig
        {
            Chanels = new ChanelInfoCollection()
        };
        DataProcessor dataProcessor = new DataProcessor();
        dataProcessor.AddPribor(planshet, config);
        
        // Path.GetTempFileName creates an empty temporary file whose path backs the session,
        // created here before any spreadsheet is chosen.
        dataProcessor.Create(1000, Path.GetTempFileName());
        OpenFileDialog openFileDialog = new OpenFileDialog();
        
        if (openFileDialog.ShowDialog() != DialogResult.OK)
        {
            return;
        }   
        MSExcel mSExcel = new MSExcel();
        mSExcel.Open(openFileDialog.FileName);
        try
        {
            mSExcel.SelectSheet(1);
            // Rows are read from index 34 with no upper bound; the loop ends at the first row
            // where any of the three cells is null or fails to parse, so one blank or non-numeric
            // cell drops every row after it.
            for (int row = 34; ; row++)
            {
                string serialText = (string)mSExcel[0, row];
                if (serialText == null)
                {
                    break;
                }
                string pressureText = (string)mSExcel[1, row];
                if (pressureText == null)
                {
                    break;
                }
                string temperatureText = (string)mSExcel[2, row];
                if (temperatureText == null)
                {
                    break;
                }
                // Each cell passes through NormalizeDecimal before parsing with the current
                // culture; the serial is kept as decimal, the readings as double.
                if (!decimal.TryParse((string)NormalizeDecimal(serialText), out var serialNumber))
                {
                    break;
                }
                
                if (!double.TryParse((string)NormalizeDecimal(pressureText), out var psi))
                {
                    break;
                }

                if (!double.TryParse((string)NormalizeDecimal(temperatureText), out var celsio))
                {
                    break;
                }

                // Each row becomes one RegistredData with a new MMark, paired with a fresh
                // RegData.
                RegistredData mesData = new RegistredData
                {
                    SN = serialNumber,
                    Mark = new MMark()
                };
                Utils.Set(mesData.Chanels, "Pressure", psi);
                Utils.Set(mesData.Chanels, "Temperature", celsio);
                dataProcessor.AddData(new RegData(), mesData);
            }
            RecSession session = dataProcessor.Session;
            // The saved range runs from the session's smallest to its largest index, covering
            // every added row.
            SaveCurvesToGdt2(session, new DepthDiapason(GetMinIndex(session), GetMaxIndex(session)), planshet.Curves.ToArray());
        }
        finally
        {
            // The workbook is closed and the session destroyed even when parsing or saving throws.
            mSExcel.CloseDoc();
            dataProcessor.DestroySession();
        }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Rd2Text()
    {
        // The hex table goes to the input name plus ".txt", and the time and depth listing to the
        // input name plus a suffix taken from Resources2.
        OpenFileDialog openFileDialog = new OpenFileDialog();
        if (openFileDialog.ShowDialog() != DialogResult.OK)
        {
            return;
        }
        using (FileStream fileStream = File.OpenRead(openFileDialog.FileName))
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("HEX");
            // The header row holds the label HEX and sixteen numbered columns, 1 through 16, one
            // for each word of DataB.
            for (int j = 0; j < 16; j++)
            {
                stringBuilder.AppendFormat(Resources2.Strings.FqYXV7RdmY(47688), Resources2.Strings.FqYXV7RdmY(3728) + (j + 1).ToString());
            }
            stringBuilder.AppendLine();
            stringBuilder.AppendLine();
            StringBuilder timeDepthBuilder = new StringBuilder();
            RegData regData;
            while (fileStream.Position < fileStream.Length)
            {
                regData = (RegData)ReadRegRecord(fileStream);
                // The comma in the depth text is replaced by a point so the listing reads the same
                // under cultures that use a decimal comma.
                timeDepthBuilder.AppendFormat(Resources2.Strings.FqYXV7RdmY(47702), regData.Time.ToLongTimeString(), GetRegDataTime(regData).ToShortDateString(), regData.Depth_M.ToString().Replace(',', '.'));
                stringBuilder.AppendFormat(Resources2.Strings.FqYXV7RdmY(47738), ReadRegDepth(regData).ToString());
                for (int k = 0; k < 16; k++)
                {
                    string text = System.Convert.ToString(regData.DataB[k], 16).ToUpper();
                    // Words are padded to four hex digits: 0x1A becomes "1A" and then "001A",
                    // which keeps the columns aligned.
                    while (text.Length < 4)
                    {
                        text = "0" + text;
                    }
                    stringBuilder.AppendFormat(Resources2.Strings.FqYXV7RdmY(47688), text);
                }
                stringBuilder.AppendLine();
            }
            File.WriteAllText(openFileDialog.FileName + Resources2.Strings.FqYXV7RdmY(47752), timeDepthBuilder.ToString());
            File.WriteAllText(openFileDialog.FileName + ".txt", stringBuilder.ToString());
        }
    }

    /// <summary>
    /// Truncates a toward zero and returns the complement of its low four bits, a value from 0 to
    /// 15; higher bits are ignored. Example: 5.7 gives 5 = 0101, so the result is 1010 = 10; -3 has
    /// low bits 1101, so the result is 0010 = 2.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static double ExtractLowBits(double a)
    {
        int inverted = 0;
        int intPart = (int)a;
        for (int i = 0; i < 4; i++)
        {
            if (((intPart >> i) & 1) == 0)
            {
                inverted |= 1 << i;
            }
        }
        return inverted;
    }
}
