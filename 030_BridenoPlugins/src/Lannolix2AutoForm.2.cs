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
      // The assembly file is resolved next to the current board description's file. If it does not
      // exist, the method returns before any detection, display or saving takes place.
      string asmFile = string.Concat(Path.GetDirectoryName(((XmlSerrializedObject) this.Lannolix2AutoStatus.Planshet).FileName), (string) kttZgOW7YOVfmMAQyRHD(6144), this.Lannolix2AutoStatus.Planshet.AssemblyFile, (string) kttZgOW7YOVfmMAQyRHD(20722));
      if (!File.Exists(asmFile))
        return;
      Asm asm = XmlSerrializedObject.FromFile<Asm>(asmFile);
      int timeout = 600;
      Lannolix2AutoTablesData entries = null;
      if (this.UghOOBMY1YB.HasValue)
      {
        // An explicit timeout setting is used one less than its value, and detection runs only
        // once.
        timeout = this.UghOOBMY1YB.Value - 1;
        entries = AsmExtentions.GetAsmAutoDetectEntries((ushort[]) FrfKiIWmWZg76HMBlp04(this.ynJOOD6VGUZ), asm, this.MTVersion, timeout);
      }
      else
      {
        // Without an explicit setting the timeout is 600, raised to 2000 only when MOEOOX3osIH is
        // set and MTVersion is at least 20.
        if (this.MOEOOX3osIH != null && this.MTVersion >= 20)
          timeout = 2000;
        entries = AsmExtentions.GetAsmAutoDetectEntries((ushort[]) FrfKiIWmWZg76HMBlp04(this.ynJOOD6VGUZ), asm, this.MTVersion, timeout);
        if (this.MTVersion >= 25 && entries.Count > 0 && entries.Where(e => e.PltEntry != null).Count() > 0)
        {
          // Half of the total detected word count plus 64. For example, 200 words gives (200 + 64)
          // / 2 = 132.
          int estimated = (entries.Where(e => e.PltEntry != null).Sum(e => e.WordCount) + 64) / 2;
          // The timeout is reset to 600 only when it leaves a margin of at least 100 over the
          // estimate. In the example above, 600 - 132 = 468, so detection is repeated with 600.
          // Otherwise the earlier timeout is kept for the repeat.
          if (600 - estimated >= 100)
            timeout = 600;
          entries = AsmExtentions.GetAsmAutoDetectEntries((ushort[]) FrfKiIWmWZg76HMBlp04(this.ynJOOD6VGUZ), asm, this.MTVersion, timeout);
        }
      }

      StringBuilder text = new StringBuilder((string) kttZgOW7YOVfmMAQyRHD(106628));
      foreach (AsmAutoDetectEntry entry in entries)
        text.AppendFormat((string) kttZgOW7YOVfmMAQyRHD(106670), entry.PltEntry == null ? (object) kttZgOW7YOVfmMAQyRHD(106750) : (object) c9pNfPWmiBrq70MXofdN(entry.PltEntry.Planshet), (object) ewVC7jWmIgJkM22fZrpy(entry), (object) irc3ScWmO6mmKl7QWAQT(entry));
      this.xknOOUAe7h5.Text = text.ToString();
      this.wK2OJ0qDNmv(text.ToString());

      // Each entry's channel numbers are shifted by the word counts of all entries before it.
      // Entries without a board entry still advance the offset. For example, "AI5" after entries
      // totalling 8 words becomes "AI13".
      int offset = 0;
      foreach (AsmAutoDetectEntry entry in entries)
      {
        if (entry.PltEntry != null)
        {
          // The channels are edited on a clone, so the source board description's channels stay
          // unchanged.
          ChanelInfoCollection channels = ObjectExtensions.CloneXml((object) entry.PltEntry.Planshet.Channels) as ChanelInfoCollection;
          foreach (ChanelInfo channel in channels)
          {
            // Sources of two characters or fewer, or with a non-numeric tail, keep their original
            // value.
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
        ChanelInfo[] channels = entry.PltEntry.Channels.Where(c => !c.IsEmpty).ToArray();
        string[] pribors = entry.PltEntry.Planshet.GetVariblePribors();
        if (pribors.Length == 0)
          pribors = new string[1] { (string) c9pNfPWmiBrq70MXofdN(entry.PltEntry.Planshet) };
        for (int index = 0; index < channels.Length; ++index)
        {
          // A decoder is created only for channels that have a matching device name. With no
          // variable devices, only the first channel is decoded.
          if (index < pribors.Length)
          {
            DeviceNumberDecoder decoder = new DeviceNumberDecoder();
            BUlg2nWm7rUP0EaeHYJX(decoder, pribors[index]);
            yenNgnWmmfam0ShZfhjw(decoder, default (NumberDecodeType));
            qFXBbKWmn4ZIL7HSys17(decoder, ((string) mENuJGWmtVjkf9vnrXw4(channels[index])).ToLower());
            decoders.Add(decoder);
          }
        }
      }

      PltAsmEntry[] detected = entries.Where(e => e.PltEntry != null).Select(e => e.PltEntry).ToArray();
      List<AsmEntry> asmEntries = (List<AsmEntry>) IgxomKWmV3lrxVOgoZOG(asm);
      // Board entries that were not detected are dropped, matched by name. Other entry kinds are
      // kept.
      asmEntries.RemoveAll(e => e is PltAsmEntry && !detected.Any(p => p.Name == e.Name));
      for (int index = 0; index < asmEntries.Count; ++index)
      {
        PltAsmEntry asmEntry = asmEntries[index] as PltAsmEntry;
        if (asmEntry != null)
        {
          PltAsmEntry found = detected.FirstOrDefault(p => p.Name == asmEntry.Name);
          if (found != null)
            asmEntry.Channels = found.Channels;
        }
      }
      // Detected entries whose names are not already in the assembly are appended.
      asmEntries.AddRange(detected.Where(p => !asmEntries.OfType<PltAsmEntry>().Any(e => e.Name == p.Name)).ToArray());

      string configPath = (string) sq6LaRWmFUVEX3hgLL7s(nViuScWmPkhGJ2TBxTQu(), oTX171WmsdsUMVu4kYdx(asm), kttZgOW7YOVfmMAQyRHD(20796));
      PriborConfig config = (PriborConfig) mCEpiyWmqPs3twj1U321(configPath);
      // The configuration is saved with no channels before the dialog, so it stays cleared even if
      // the selection is cancelled.
      config.Chanels.Clear();
      qXaHbsWmwxRVp5vsWbw6(config);
      AssemblySelectorForm selectorForm = new AssemblySelectorForm(asm);
      if (selectorForm.ShowDialog() == DialogResult.OK)
      {
        Planshet currentPlanshet = this.Lannolix2AutoStatus.Planshet;
        qXaHbsWmwxRVp5vsWbw6(currentPlanshet);
        Planshet planshet = (Planshet) T1bDAdWtBIrOo2YrMipq(QCWKOcWtFZoZOkmf51Vd(selectorForm), currentPlanshet);
        List<string> libStrings = new List<string>();
        libStrings.Add(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(106778));
        foreach (AsmAutoDetectEntry entry in entries)
        {
          if (((string) yOqpIrWtWipWqGGHPMqh(entry)).Length > 0)
            libStrings.Add(entry.GetLibString());
        }
        // The configuration is reloaded so that detected channels are added only if they are not
        // already present.
        config = (PriborConfig) mCEpiyWmqPs3twj1U321(configPath);
        ChanelInfo[] newChannels = detected.SelectMany(p => (IEnumerable<ChanelInfo>) p.Channels).Where(c => !config.Chanels.Contains(c)).ToArray();
        config.Chanels.AddRange(newChannels);
        lYly3bWtdex3y0BaOQb3(config, libStrings.ToArray());
        MC7nVKWthQpywTK2vlpI(config, decoders);
        qXaHbsWmwxRVp5vsWbw6(config);
        planshet.Channels = ObjectExtensions.CloneXml<ChanelInfoCollection>((object) config.Chanels);
        foreach (AsmAutoDetectEntry entry in entries)
          sY2CycWtERPEoYQagQJG(entry, planshet);
        if (planshet != null)
        {
          planshet.FileName = ((XmlSerrializedObject) this.Lannolix2AutoStatus.Planshet).FileName;
          planshet.Save();
          this.Lannolix2AutoStatus.Planshet = planshet;
        }
      }
      // The status and settings are updated whether or not an assembly was chosen.
      P6jVimWtQd67kIs7OPj3(this.Lannolix2AutoStatus, entries);
      CsCHS6WtuJBJ22RccIE8(this.URXOOj9RWC4, entries);
      e5Ho7fW7fGteu0xqGI7p(this.URXOOj9RWC4, Lannolix2AutoForm.ConfigFile);
    }
  }
}
