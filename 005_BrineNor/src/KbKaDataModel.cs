/*
 * Keeps one display item per 16-bit channel word in step with each incoming data array. Update
 * rebuilds the whole list only when forced or when the array length changes. On a rebuild each
 * item is named ChSource plus a one-based index, for example "kb3", followed by its configured
 * channel name. Otherwise Update only overwrites the values in place.
 */
using System;
using System.Collections.Generic;
using Brideno;

namespace BrineNor;

public class KbKaDataModel:  List<KbKaValueItem> 
{
    public PriborConfig PriborConfig { get; set; }
    public string ChSource { get; set; } = "kb";
    /// <summary>
    /// Lower-cases the config source but compares it against source as given, so "KB3" in the
    /// config matches "kb3". PriborConfig must be set before a rebuild, and no match yields "".
    /// </summary>
    public string GetChannelName(string source)
    {
        foreach (var ch in PriborConfig.Chanels)
        {
            if (ch.ChanelSource.ToLower() == source) 
                return $" ({ch.ChanelName})";
        }
        return "";
    }
    /// <param name="force">Перезагрузить весь массив. Иначе обновит только значения</param>
    public void Update(ushort[] data, bool force = false)
    {
        if (force || Count != data.Length)
        {
            Clear();
            for (var i = 0; i < data.Length; i++)
            {
                string source = ChSource + (i + 1).ToString();
                this.Add(new KbKaValueItem
                {
                    Value = data[i],
                    Source = source,
                    Name = source + GetChannelName(source),
                    Index = i
                });
            }
        }
        else
        {
            for (var i = 0; i < data.Length; i++)
                this[i].Value = data[i];
        }
    }
}
