/*
 * Detects which modules an assembly holds from the current table frame, then turns the results
 * into shifted channel sources, number decoders and an updated assembly selection. The assembly
 * file path is built from the planshet file's folder and name. Detection feeds a log, a
 * channel-offset pass, decoder creation and a selector dialog. On OK the device configuration and
 * a new planshet are saved and the planshet becomes current; on cancel the configuration's earlier
 * channels are put back. The status table, form config and plugin config are then updated in both
 * cases.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using Brideno.Dialogs.Registration;
using Brideno.Registration;

namespace Brideno.Plugins
{
  public partial class Lannolix2AutoForm : Form
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ApplyAutoDetection(RegData regData)
    {
      string asmFile = string.Concat(Path.GetDirectoryName(((XmlSerrializedObject) this.Lannolix2AutoStatus.Planshet).FileName), (string) GetResourceString(6144), this.Lannolix2AutoStatus.Planshet.AssemblyFile, (string) GetResourceString(20722));
      // When the assembly file is missing, the method returns before any log, configuration or
      // table changes.
      if (!File.Exists(asmFile))
        return;
      Asm asm = XmlSerrializedObject.FromFile<Asm>(asmFile);
      int timeout = 600;
      Lannolix2AutoTablesData entries = null;
      if (this.telemetryZoneSize.HasValue)
      {
        // With a telemetry zone size, the timeout is one less than that size and detection runs
        // once; for example, a size of 601 gives 600.
        timeout = this.telemetryZoneSize.Value - 1;
        entries = Lannolix2AutoFormModel.GetAsmAutoDetectEntries((ushort[]) GetDataB(this.tableFrame), asm, this.MTVersion, timeout).Result;
      }
      else
      {
        // Without an explicit setting the timeout is 600, raised to 2000 only when lastFrame is
        // set and MTVersion is at least 20.
        if (this.lastFrame != null && this.MTVersion >= 20)
          timeout = 2000;
        entries = Lannolix2AutoFormModel.GetAsmAutoDetectEntries((ushort[]) GetDataB(this.tableFrame), asm, this.MTVersion, timeout).Result;
        // From MTVersion 25, if any entry matched a planshet, detection runs a second time. The
        // estimate is half of the matched word count plus 64; for example, 200 words gives 132,
        // and 600 minus 132 is at least 100, so the timeout becomes 600.
        if (this.MTVersion >= 25 && entries.Count > 0 && entries.Where(e => e.PltEntry != null).Count() > 0)
        {
          int estimated = (entries.Where(e => e.PltEntry != null).Sum(e => e.WordCount) + 64) / 2;
          if (600 - estimated >= 100)
            timeout = 600;
          entries = Lannolix2AutoFormModel.GetAsmAutoDetectEntries((ushort[]) GetDataB(this.tableFrame), asm, this.MTVersion, timeout).Result;
        }
      }

      // The log starts with a header and adds one line per entry: the planshet name or a
      // placeholder, the address and the data length.
      StringBuilder text = new StringBuilder((string) GetResourceString(106628));
      foreach (AsmAutoDetectEntry entry in entries)
        text.AppendFormat((string) GetResourceString(106670), entry.PltEntry == null ? (object) GetResourceString(106750) : (object) GetSerializedName(entry.PltEntry.Planshet), (object) GetEntryAdress(entry), (object) GetEntryDataLength(entry));
      this.logTextBox.Text = text.ToString();
      this.AppendLog(text.ToString());

      // Each channel source is a two-character prefix and a number, and the number is shifted by
      // the word count of every earlier entry, matched or not. For example, with entries of 10 and
      // 6 words, "AB3" in the second entry becomes "AB13".
      int offset = 0;
      foreach (AsmAutoDetectEntry entry in entries)
      {
        if (entry.PltEntry != null)
        {
          // Editing an XML clone keeps the planshet's own channels unchanged; the shifted copies
          // then replace the entry's channel list.
          ChanelInfoCollection channels = ObjectExtensions.CloneXml((object) entry.PltEntry.Planshet.Channels) as ChanelInfoCollection;
          foreach (ChanelInfo channel in channels)
          {
            // Sources of two characters or fewer, or with a non-numeric tail, keep their value.
            if (channel.ChanelSource.Length <= 2)
              continue;
            string source = channel.ChanelSource;
            string prefix = source.Substring(0, 2);
            int number = 0;
            if (!int.TryParse(source.Substring(2, source.Length - 2), out number))
              continue;
            channel.ChanelSource = prefix + (number + offset).ToString();
          }
          entry.PltEntry.Channels.Clear();
          entry.PltEntry.Channels.AddRange(channels);
        }
        offset += entry.WordCount;
      }

      NumberDecoderCollection decoders = new NumberDecoderCollection();
      foreach (AsmAutoDetectEntry entry in entries)
      {
        if (entry.PltEntry == null)
          continue;
        // Non-empty channels are paired with variable device names by position, and channels past
        // the end of the name list get no decoder. With no variable names, only the first channel
        // gets a decoder, named after the planshet.
        ChanelInfo[] channels = entry.PltEntry.Channels.Where(c => !c.IsEmpty).ToArray();
        string[] pribors = entry.PltEntry.Planshet.GetVariblePribors();
        if (pribors.Length == 0)
          pribors = new string[1] { (string) GetSerializedName(entry.PltEntry.Planshet) };
        for (int index = 0; index < channels.Length; ++index)
        {
          if (index < pribors.Length)
          {
            DeviceNumberDecoder decoder = new DeviceNumberDecoder();
            SetDecoderModuleName(decoder, pribors[index]);
            SetDecoderDecodeType(decoder, default (NumberDecodeType));
            SetDecoderChannelNumber(decoder, ((string) GetChanelName(channels[index])).ToLower());
            decoders.Add(decoder);
          }
        }
      }

      PltAsmEntry[] detected = entries.Where(e => e.PltEntry != null).Select(e => e.PltEntry).ToArray();
      // Planshet entries that were not detected are removed, and kept ones take the detected
      // channels. Detected entries that are still missing are then appended. Matching is by
      // GetName, and entries that are not planshet entries stay as they are.
      List<AsmEntry> asmEntries = (List<AsmEntry>) GetAsmSelected(asm);
      asmEntries.RemoveAll(e => e is PltAsmEntry && !detected.Any(p => p.GetName() == e.GetName()));
      for (int index = 0; index < asmEntries.Count; ++index)
      {
        PltAsmEntry asmEntry = asmEntries[index] as PltAsmEntry;
        if (asmEntry != null)
        {
          PltAsmEntry found = detected.FirstOrDefault(p => p.GetName() == asmEntry.GetName());
          if (found != null)
            asmEntry.Channels = found.Channels;
        }
      }
      asmEntries.AddRange(detected.Where(p => !asmEntries.OfType<PltAsmEntry>().Any(e => e.GetName() == p.GetName())).ToArray());

      string configPath = (string) ConcatThree(GetCfgPath(), GetAsmPriborName(asm), GetResourceString(20796));
      PriborConfig config = (PriborConfig) LoadPriborConfig(configPath);
      // The configuration is saved with no channels before the dialog; if the selection is
      // cancelled, the previous channels are put back.
      ChanelInfoCollection savedChannels = ObjectExtensions.CloneXml<ChanelInfoCollection>((object) config.Chanels);
      config.Chanels.Clear();
      SaveSerializedObject(config);
      AssemblySelectorForm selectorForm = new AssemblySelectorForm(asm);
      if (selectorForm.ShowDialog() == DialogResult.OK)
      {
        Planshet currentPlanshet = this.Lannolix2AutoStatus.Planshet;
        SaveSerializedObject(currentPlanshet);
        Planshet planshet = (Planshet) CreateAsmPlanshet(GetSelectedAsm(selectorForm), currentPlanshet);
        List<string> libStrings = new List<string>();
        // The lib list starts with one fixed string, followed by each entry's non-empty lib
        // string.
        libStrings.Add(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(106778));
        foreach (AsmAutoDetectEntry entry in entries)
        {
          if (((string) GetEntryLibString(entry)).Length > 0)
            libStrings.Add(entry.GetLibString());
        }
        // The configuration is reloaded from disk after the dialog, and only detected channels it
        // does not already contain are added.
        config = (PriborConfig) LoadPriborConfig(configPath);
        ChanelInfo[] newChannels = detected.SelectMany(p => (IEnumerable<ChanelInfo>) p.Channels).Where(c => !config.Chanels.Contains(c)).ToArray();
        config.Chanels.AddRange(newChannels);
        SetPriborLibs(config, libStrings.ToArray());
        SetPriborNumberDecoders(config, decoders);
        SaveSerializedObject(config);
        planshet.Channels = ObjectExtensions.CloneXml<ChanelInfoCollection>((object) config.Chanels);
        foreach (AsmAutoDetectEntry entry in entries)
          PrepareEntryPlanshet(entry, planshet);
        if (planshet != null)
        {
          // The new planshet takes the current planshet's file name, so saving it overwrites that
          // file before it becomes the status planshet.
          planshet.FileName = ((XmlSerrializedObject) this.Lannolix2AutoStatus.Planshet).FileName;
          planshet.Save();
          this.Lannolix2AutoStatus.Planshet = planshet;
        }
      }
      else
      {
        config.Chanels.AddRange(savedChannels);
        SaveSerializedObject(config);
      }
      SetStatusTable(this.Lannolix2AutoStatus, entries);
      SetConfigTable(this.formConfig, entries);
      SavePluginConfig(this.formConfig, Lannolix2AutoForm.ConfigFile);
    }
  }
}
