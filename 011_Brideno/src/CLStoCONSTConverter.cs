/*
 * Converts CLS data frames into stored curve constants, driven by mapping profiles. Profiles come
 * from .clsmap files in a folder under the constants path. Each profile names a CLS .constant file
 * to read and a module constants file to update. For each dated serial number in the CLS file,
 * every profile item either copies one scalar value into a named constant or builds a calibration
 * table from paired raw and physical values. The constants collection is loaded or created once
 * per CLS file and saved once after all serials and items are applied.
 */
using Brideno;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.IO;
namespace Brideno;
public class CLStoCONSTConverter
{
    public static string ProfilesPath
    {
        get
        {
            return Path.Combine(RegPaths.ConstPath, "17_ConverterProfiles");
        }
    }

    /// <summary>
    /// Returns an empty array when the folder is missing. Each profile's CLSName is the file name
    /// without extension, trimmed, so "ABC .clsmap" gives "ABC".
    /// </summary>
    private static CLStoCONSTConverterProfile[]? LoadProfiles()
    {
        List<CLStoCONSTConverterProfile> profiles = new List<CLStoCONSTConverterProfile>();
        if (!Directory.Exists(ProfilesPath))
        {
            return profiles.ToArray();
        }
        var files = Directory.GetFiles(ProfilesPath, "*.clsmap");
        for (int i = 0; i < files.Length; i++)
        {
            var file = files[i];
            var name = Path.GetFileNameWithoutExtension(file).Trim();
            CLStoCONSTConverterProfile profile = new CLStoCONSTConverterProfile();
            profile.CLSName = name;
            profile.Load(file);
            profiles.Add(profile);
        }
        return profiles.ToArray();
    }

    public static void Convert()
    {
        var profiles = LoadProfiles();
        for (int i = 0; i < profiles.Length; i++)
        {
            CLStoCONSTConverterProfile? profile = profiles[i];
            // Profiles whose CLS file does not exist are skipped without any output.
            string file = Path.Combine(RegPaths.ConstPath, profile.CLSName + ".constant");
            if (File.Exists(file))
            {
                CLSFileConverter(new CLS(file), profile);
            }
        }
    }

    private static void CLSFileConverter(object cls, object profile)
    {
        // Загружаем константы (или создаём новые)
        ConstantsCollection constants;
        string file = RegPaths.ConstPath + ((CLStoCONSTConverterProfile)profile).Reg3ModuleName + ".constants";
        if (File.Exists(file))
        {
            constants = ConstantsCollection.FromFile(file);
        }
        else
        {
            // FileName is set so that Save at the end writes to the same path that was checked.
            constants = new ConstantsCollection
            {
                FileName = file
            };
        }
        // Данные из кадра
        List<int> createdCurves = new List<int>();
        foreach (CLSDataFrame frame in ((CLS)cls).DataFrames)
        {
            // Frames without a date are ignored, and each serial number is kept once, in
            // first-seen order.
            if (frame.GetDate() != null)
            {
                int sn = frame.GetSN();
                if (createdCurves.Contains(sn))
                {
                    continue;
                }
                createdCurves.Add(sn);
            }
        }
        foreach (int sn in createdCurves)
        {
            // Values are read from whatever frame GetFrameByNum returns for the serial's text, not
            // from the frame that was enumerated.
            CLSDataFrame frame = ((CLS)cls).GetFrameByNum(sn.ToString());
            // A profile without items applies nothing, but the collection is still saved below.
            CLStoCONSTConverterConstItem[] items = ((CLStoCONSTConverterProfile)profile).Items ?? Array.Empty<CLStoCONSTConverterConstItem>();
            for (int i = 0; i < items.Length; i++)
            {
                CLStoCONSTConverterConstItem? item = items[i];
                SetValue(sn.ToString(), frame, constants, item);
            }
        }
        constants.Save();
    }

    private static void SetValue(object curve, object frame, object constants, object item)
    {
        // Existing constants for this serial and curve name are updated in place; otherwise a new
        // named set is created.
        CurveConstants? values = ((ConstantsCollection)constants).GetCurveConstants((string)curve, (string)((CLStoCONSTConverterConstItem)item).Reg3CurveName);
        // Создаём КНДС
        if (values is null)
        {
            values = new CurveConstants()
            {
                Name = ((CLStoCONSTConverterConstItem)item).Reg3CurveName
            };
        }
        // Дата обновдения
        DateTime? date = ((CLSDataFrame)frame).GetDate();
        // Таблица
        if (((CLStoCONSTConverterConstItem)item).TableMode)
        {
            // In table mode the constants are stored even when FillTable left them unchanged.
            FillTable(frame, item, values);
            ((ConstantsCollection)constants).SetCurveConstants((string)curve, values, null, date);
            return;
        }
        // Заполняем значения
        if (((CLSDataFrame)frame).TryGetValue((string)((CLStoCONSTConverterConstItem)item).CLSConstName, out double value))
        {
            values.SetConstant((string)((CLStoCONSTConverterConstItem)item).Reg3ConstName, value);
            ((ConstantsCollection)constants).SetCurveConstants((string)curve, values, null, date);
        }
    }

    private static void FillTable(object frame, object item, object values)
    {
        double[] table = ((CLSDataFrame)frame).GetAllValues((string)((CLStoCONSTConverterConstItem)item).CLSConstName);

        // Too few raw values leave the previous calibration untouched; values beyond TableSize are
        // ignored.
        if (table.Length < ((CLStoCONSTConverterConstItem)item).TableSize)
        {
            return;
        }
        var clb = new CurveClb()
        {
            Enabled = true
        };
        List<ClbEntry> clbList = new List<ClbEntry>();
        // Physical values are looked up by prefix plus a 1-based index. With prefix "P" and
        // TableSize 3, P1, P2 and P3 pair with table[0], table[1] and table[2].
        for (int i = 0; i < ((CLStoCONSTConverterConstItem)item).TableSize; i++)
        {
            if (((CLSDataFrame)frame).TryGetValue(((CLStoCONSTConverterConstItem)item).CLSPhisValName + (i + 1).ToString(), out double pvalue))
            {
                ClbEntry entry = new ClbEntry();
                entry.PhisValue = pvalue;
                entry.SourseValue = table[i];
                clbList.Add(entry);
            }
        }

        // A single missing physical value aborts, so a partial table never replaces the
        // calibration.
        if (clbList.Count != ((CLStoCONSTConverterConstItem)item).TableSize)
        {
            return;
        }
        clb.CalibrationInfo = clbList.ToArray();
        ((CurveConstants)values).Calibration = clb;
    }
}
