/*
 * Turns a file-name mask into a concrete name by replacing brace-delimited tokens with values from
 * an IntervalInfo, and can also render the same mask with readable descriptions. GetName refills a
 * shared token table from the info, substitutes every token, then normalizes the result. A small
 * event-args type carrying one step record is also defined here.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Brideno.Registration;

namespace Brideno
{
  public abstract class FileNameFormatter
  {
    /// <summary>
    /// Static and shared, so it only ever holds the values of the most recent GetName call.
    /// </summary>
    private static Dictionary<string, string> FileNameReplacers = new Dictionary<string, string>();
    private static Dictionary<string, string> TestDescriptions = new Dictionary<string, string>()
    {
      {"{VID}", "Test type"},
      {"{TEST}", "Test name"},
      {"{SKVN}", "Well name"},
      {"{MEST}", "Oil pad or field area"},
      {"{KUST}", "Oil pad name"},
      {"{NEFT}", "Geologic trap or field"},
      {"{DIAPASON}", "Measuring diapason (between, km)"},
      {"{STEP}", "Step number"},
      {"{AVGSPEED}", "Average speed, m/h"},
      {"{DIRECTION}", "Test direction"},
      {"{STARTDATETIME}", "Date and time of test start"},
      {"{SKVDESCR}", "Additional information about well or oil pad"},
      {"{PRIBORVN}", "Device inventory number"},
    };

    private static void FillReplacers(IntervalInfo info)
    {
      // Clearing first is required because Add throws on a key that is already present, so a
      // second call would fail without it.
      FileNameReplacers.Clear();
      var testName = info.Planshet.PriborName;
      // The test name falls back to the device name unless assembly item names are non-empty.
      if (info.AsmItemsNames.Length > 0)
        testName = info.AsmItemsNames;
      FileNameReplacers.Add("{VID}", info.Planshet.PriborName);
      FileNameReplacers.Add("{TEST}", testName);
      FileNameReplacers.Add("{SKVN}", info.Well.Well);
      FileNameReplacers.Add("{MEST}", info.Well.Mest);
      FileNameReplacers.Add("{KUST}", info.Well.Kust);
      FileNameReplacers.Add("{NEFT}", info.Well.Fld);
      // Time-based registration reports the true diapason instead of the nominal one.
      FileNameReplacers.Add("{DIAPASON}", info.RegistredByTime ? info.TrueDiapason.ToStringM(): info.Diapason.ToStringM());
      FileNameReplacers.Add("{STEP}", info.Step.ToString());
      FileNameReplacers.Add("{AVGSPEED}", info.AvgSpeed.ToString("F1"));
      FileNameReplacers.Add("{DIRECTION}", EnumTypeConverter.GetEnumName(info.Direction));
      FileNameReplacers.Add("{STARTDATETIME}", info.StartDateTime.GetDateString(true));
      FileNameReplacers.Add("{SKVDESCR}", info.Well.Description);
      FileNameReplacers.Add("{PRIBORVN}", info.Planshet.PriborNumber.ToNumsString());
    }

    public static string GetDescriptions()
    {
      var sb = new StringBuilder();
      foreach (var k in TestDescriptions.Keys)
      {
        sb.Append(k + " - " + TestDescriptions[k] + "\r\n");
      }
      return sb.ToString();
    }

    public static string GetName(IntervalInfo info, string mask)
    {
      FillReplacers(info);
      var sb = new StringBuilder(mask);
      // Text outside the known tokens, including unknown braces, passes through unchanged.
      foreach (var k in FileNameReplacers.Keys)
      {
        sb.Replace(k, FileNameReplacers[k]);
      }
      return sb.ToString().NormalizeFileName();
    }

    /// <summary>
    /// Maps tokens to their descriptions for display, e.g. "{SKVN}_{STEP}" becomes "Well name_Step
    /// number".
    /// </summary>
    public static string GetTestName(string mask)
    {
      foreach (var k in TestDescriptions.Keys)
      {
        mask = mask.Replace(k, TestDescriptions[k]);
      }
      return mask;
    }
  }

  /// <summary>
  /// Immutable carrier for one OneStepRecord, set only through the constructor.
  /// </summary>
  public class NewDataAtDepthEventArgs : EventArgs
  {
    private OneStepRecord _record;

    public NewDataAtDepthEventArgs(OneStepRecord record)
    {
      _record = record;
    }

    public OneStepRecord Record { get => _record; }
  }
}
