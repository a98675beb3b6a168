/*
 * Holds a reference-list entry (description, unit, variable name, save section and a list of
 * allowed variant values) stored as XML through the base class. A static cache maps each directory
 * to the entries read from its files, keyed by lowercased name. GetEntries fills that cache
 * lazily, and Save clears all of it, so the next lookup rereads the files. AddValue finds an entry
 * in the reference directory by name, appends a new variant and saves. GetVariantText and
 * SetVariantText convert the variant list to and from newline-separated text for editing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
namespace Brideno.Registration;

public class ReferEntry : XmlSerrializedObject
{
    [System.Xml.Serialization.XmlIgnore]
    private static Dictionary<string, Dictionary<string, ReferEntry>> _entriesCache;
    private string _description;
    private string _unit;
    private string _varibleName;
    private LasParamSection _lasSaveSection;
    private List<string> _variants;
    private bool _editable;

    protected override bool ChangeName
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return false;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override bool Save()
    {
        // The index advances only when an entry is kept, so runs of blanks are all removed: ["a","
        // ",""] keeps "a", then removes " " and "" in turn at index 1.
        int i = 0;
        while (i < Variants.Count)
        {
            if (Variants[i].Trim().Length == 0)
            {
                Variants.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }

        // Clearing the cache before the base save makes the next GetEntries call for any directory
        // rebuild from the files instead of returning stale instances.
        UpdateEntries();

        return base.Save();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override string ToString()
    {
        var result = Name;
        // The variable name is appended between two fixed strings only when it is not blank;
        // otherwise the result is just Name.
        if (VaribleName.Trim().Length > 0)
        {
            result = result + uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(1250) + VaribleName + uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(1258);
        }

        return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static ReferEntry GetEntry(string path, string name)
    {
        // This compares trimmed, lowercased names rather than using the dictionary key, because
        // keys are lowercased but not trimmed. It returns the first match, or null when none
        // matches or the directory holds no entries.
        foreach (var refer in GetEntries(path).Values)
        {
            if (refer.Name.Trim().ToLower() == name.Trim().ToLower())
            {
                return refer;
            }
        }
        return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void AddValue(string name, string value)
    {
        var referEntry = GetEntry(RegPaths.ReferPath, name);

        // A blank value or an unknown name is a no-op. Contains is case-sensitive and untrimmed,
        // so "Abc" and "abc" are both added.
        if (value.Trim().Length <= 0)
        {
            return;
        }

        if (referEntry == null)
        {
            return;
        }

        if (!referEntry.Variants.Contains(value))
        {
            referEntry.Variants.Add(value);
            // Saving happens only when a variant was actually added. Through Save it also strips
            // blank variants and clears the whole cache.
            referEntry.Save();
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void UpdateEntries()
    {
        _entriesCache.Clear();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static Dictionary<string, ReferEntry> GetEntries(string path)
    {
        // Later calls for the same path return the same dictionary instance until UpdateEntries
        // runs. A missing directory is cached as an empty dictionary.
        if (_entriesCache.ContainsKey(path))
        {
            return _entriesCache[path];
        }
        var result = new Dictionary<string, ReferEntry>();
        if (Directory.Exists(path))
        {
            foreach (var f in Directory.GetFiles(path, uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(28404)))
            {
                try
                {
                    // A file that fails to load is skipped silently. So is a second file whose
                    // lowercased name duplicates an earlier one, because Add throws and the catch
                    // swallows it.
                    var refer = FromFile<ReferEntry>(f);
                    result.Add(refer.Name.ToLower(), refer);
                }
                catch
                {
                }
            }
        }
        _entriesCache.Add(path, result);
        return result;
    }


    public string Description
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return _description;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            _description = value;
        }
    }

    public string Unit
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return _unit;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            _unit = value;
        }
    }

    public string VaribleName
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return _varibleName;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            _varibleName = value;
        }
    }

    public LasParamSection LasSaveSection
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return _lasSaveSection;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            _lasSaveSection = value;
        }
    }

    public List<string> Variants
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return _variants;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            _variants = value;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetVariantText()
    {
        // AppendLine puts a line break after every variant, so non-empty output ends with a
        // newline.
        var input = new StringBuilder();

        foreach (var text in Variants)
        {
            input.AppendLine(text);
        }

        return input.ToString();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetVariantText(string txt)
    {
        // Trimming '\r' and spaces after splitting on '\n' lets CRLF text from GetVariantText
        // round-trip. The trailing newline yields a final empty variant that Save later removes:
        // "a\r\nb\r\n" becomes ["a","b",""].
        var array = txt.Split('\n');
        Variants.Clear();

        for (int i = 0; i < array.Length; i++)
        {
            var text = array[i];
            Variants.Add(text.Trim(' ', '\r'));
        }
    }

    public bool Editable
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return _editable;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            _editable = value;
        }
    }

    public override string FileFilter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return RegFilters.Refer;
        }
    }

    public override string DefaultDir
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return RegPaths.ReferPath;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override XmlSerrializedObject CreateNew()
    {
        return new ReferEntry();
    }

    public override string EditorCaption
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return "";
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ReferEntry()
    {
        yeeWL1ai0lkWlejATIF.XIkAP2aEXk4GGvG8vYU.du5aM9gOibyOa();
        // Fields start non-null so Trim in ToString and Save and list operations on Variants work
        // on a fresh instance. New entries are editable by default.
        _description = "";
        _unit = "";
        _varibleName = "";
        _variants = new List<string>();
        _editable = true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    static ReferEntry()
    {
        yeeWL1ai0lkWlejATIF.XIkAP2aEXk4GGvG8vYU.du5aM9gOibyOa();
        // The cache must exist before any static member runs, because GetEntries and UpdateEntries
        // use it without a null check.
        _entriesCache = new Dictionary<string, Dictionary<string, ReferEntry>>();
    }
}
