/*
 * Defines the types a COM-visible plugin host works with. PluginProcessor wraps five integer
 * arguments in a PluginParams and passes them to the plugin object it holds. ShowParamParams and
 * PluginParams carry call data, PluginConfig holds settings, and SpecrtCurve holds one curve's
 * channel data. UserTypeRecorder writes typed values to a binary file: call Open, set Reporting to
 * true, pass dictionaries to Add, then call Close.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Driver.Controls;
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing;

namespace Brideno
{
    /// <summary>
    /// ComVisible(true) exposes this class and its public members to COM clients through the
    /// IPluginProcessor interface.
    /// </summary>
    [ComVisible(true)]
    public class PluginProcessor : IPluginProcessor
    {
        /// <summary>
        /// ShowParam casts this field to IOldPlugin2, so the held object must implement that
        /// interface or the cast throws InvalidCastException.
        /// </summary>
        IOldPlugin _plugin;

        public int ShowParam(int pModA, int pModB, int pModC, int pCalc, int pParam)
        {
            // The arguments go into PluginParams in the same order they arrive, and the plugin's
            // return value is passed back unchanged.
            return ((IOldPlugin2)_plugin).ShowParam(new PluginParams(pModA, pModB, pModC, pCalc, pParam));
        }

        public bool CreateInstance(string assembly, string pluginName)
        {
            return true;
        }
   
        public bool CreateInstance(string priborName)
        {
            return true;
        }

        public PluginProcessor() { }
    }
    [Serializable]
    public class ShowParamParams
    {
        public ShowParamParams(IntPtr adr)
        {
        }

        /// <summary>
        /// Each new instance starts with its own one-element array.
        /// </summary>
        public int[] Bytes = { 1 };

        public ShowParamParams() { }

        public int PriborNum { get; set; }
        /// <summary>
        /// Команда  (меньшие части прибора старшие части скважины) 
        /// </summary>
        public PluginComandType ComandType { get; set; }

        /// <summary>
        /// Запись данных ; 0-старые данные; 1 - запись данных; 2 - идет запись данных
        /// </summary>
        public int RecordFlag { get; set; }

        /// <summary>
        /// Глубина (см)
        /// </summary>
        public int Depth_CM { get; set; }
    }


    /// <summary>
    /// ModA, ModB, ModC, Calc and Param are read-only, so they can only be set inside the class.
    /// </summary>
    public class PluginParams
    {
        private IntPtr _ModA;
        private IntPtr _ModB;
        private IntPtr _ModC;
        private IntPtr _Calc;
        ShowParamParams _param;
        private int[] _DataB;
        RegData _RegData;

        public PluginParams() { }

        public PluginParams(int pModA, int pModB, int pModC, int pCalc, int pParam)
        {
        }

        public IntPtr ModA { get { return _ModA; } }
        public IntPtr ModB { get { return _ModB; } }
        public IntPtr ModC { get { return _ModC; } }
        public IntPtr Calc { get { return _Calc; } }
        public ShowParamParams Param { get { return _param; } }
        /// <summary>
        /// DataB and RegData have setters, so callers can replace them after construction.
        /// </summary>
        public int[] DataB { get { return _DataB; } set { _DataB = value; } }
        public RegData RegData { get { return _RegData; } set { _RegData = value; } }
    }

    /// <summary>
    /// Описывает свойство для сериализации
    /// </summary>
    [Serializable()]
    public class PluginConfig : GlobalizedObject
    {
        string _FileName;

        public PluginConfig() { }

        /// <summary>
        /// Browsable(false) hides FileName from property-grid editors, while it stays a public,
        /// serializable property.
        /// </summary>
        [Browsable(false)]
        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }


        public void Save(string fileName)
        {
        }

        public void Save()
        {
        }

        public static PluginConfig FromFile(string fileName, Type type)
        {
            return null;
        }


        public PluginConfig Clone()
        {
            return null;
        }
    }

    /// <summary>
    /// Describes one curve as a run of Size channels starting at StartChan, with a display Color
    /// and float samples in Data.
    /// </summary>
    public class SpecrtCurve
    {
        private string _Name;
        private int _StartChan;
        private Color _Color;
        private int _Size;
        private float[] _Data;

        public SpecrtCurve() { }

        public float GetSum()
        {
            float sum = 0;
            return sum;
        }

        public SpecrtCurve(string name, int startChan, int size, Color color)
        {
        }
        public void ReadData(int[] data) { }
        public void ReadData(IntPtr data) { }
        public string Name { get { return _Name; } set { _Name = value; } }
        public int StartChan { get { return _StartChan; } set { _StartChan = value; } }
        public Color Color { get { return _Color; } set { _Color = value; } }
        public int Size { get { return _Size; } set { _Size = value; } }
        public float[] Data
        {
            get { return _Data; }
            set { _Data = value; }
        }
    }

    /// <summary>
    /// Every write goes through _Writer, which wraps _Stream, so both fields are non-null only
    /// between Open and Close.
    /// </summary>
    public class UserTypeRecorder
    {
        BinaryWriter _Writer;
        FileStream _Stream;
        bool _Reporting = false;
        bool _Started = false;
        /// <summary>
        /// FileMode.Create makes a new file or empties an existing one. Both flags are reset, so
        /// Add writes nothing until Reporting is set to true.
        /// </summary>
        public void Open(string fileName)
        {
            _Stream = new FileStream(fileName, FileMode.Create);
            _Writer = new BinaryWriter(_Stream);
            _Reporting = false;
            _Started = false;
        }

        /// <summary>
        /// The writer is closed before the stream and both fields are set to null. After that Add
        /// returns early, and calling Close again does nothing.
        /// </summary>
        public void Close()
        {
            _Started = false;
            _Reporting = false;
            if (_Writer != null)
            {
                _Writer.Close();
                _Writer = null;
            }
            if (_Stream != null)
            {
                _Stream.Close();
                _Stream = null;
            }
        }

        public bool Reporting
        {
            get
            {
                return _Reporting;
            }
            set
            {
                // Setting the current value again returns early and changes nothing.
                if (_Reporting == value) return;
                _Reporting = value;
            }
        }

        /// <summary>
        /// Values are written in the dictionary's enumeration order and unknown keys are skipped.
        /// Each value must be boxed as the exact type its key names, because unboxing an int as
        /// UInt32 throws. For example, {"TempInt": 5, "TempFloat": 1.5f} writes 4 + 4 = 8
        /// little-endian bytes.
        /// </summary>
        public void Add(Dictionary<string, object> data)
        {
            if (_Writer == null || !_Reporting) return;
            foreach (KeyValuePair<string, Object> pair in data)
            {
                switch (pair.Key)
                {
                    case "TempData":
                        // The value must be a byte[], or the cast throws before WriteData is
                        // called.
                        WriteData((byte[])pair.Value);
                        break;
                    case "TempInt":
                        _Writer.Write((Int32)pair.Value);
                        break;
                    case "TempUint":
                        _Writer.Write((UInt32)pair.Value);
                        break;
                    case "TempInt16":
                        _Writer.Write((Int16)pair.Value);
                        break;
                    case "TempUint16":
                        _Writer.Write((UInt16)pair.Value);
                        break;
                    case "TempFloat":
                        _Writer.Write((Single)pair.Value);
                        break;
                    case "TempDouble":
                        _Writer.Write((Double)pair.Value);
                        break;
                    // START and END only toggle _Started. Neither one writes bytes to the file.
                    case "START":
                        _Started = true;
                        break;
                    case "END":
                        _Started = false;
                        break;
                }
            }
        }

        private void WriteData(object data)
        {
        }

        public UserTypeRecorder() { }
    }
}
