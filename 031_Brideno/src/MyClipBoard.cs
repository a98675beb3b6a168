using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace Brideno
{
  /// <summary>
  /// Утилиты для работы с буфером обмена, дополняющие Windows Forms.Clipboard.
  /// Позволяет сохранять в буфер обмена не только текст, но и любой сериализуемый объект.
  /// </summary>
  public static class MyClipBoard
  {
    #region

    /// <summary>
    /// Событие, вызывается при добавлении/изменении содержимого буфера обмена.
    /// Argument - добавленные объекты.
    /// </summary>
    public static event EventHandler<EventArgs> Changed;

    #endregion

    #region " Properties "

    /// <summary>
    /// Возвращает true, если в буфере обмена есть хоть один объект поддерживаемого типа.
    /// </summary>
    public static bool CheckDataSupportedForList(IItemsCollection col)
    {  
      // The format check comes first, so nothing is deserialized when the clipboard holds no data
      // in this format.
      if (!ClipBoardsContainsData)
      {
        return false;
      }

      // GetObjects returns null on failure; both null and an empty array give false.
      object[] objs = GetObjects();
      if (objs != null)
      {
        foreach (object o in objs)
        {
          if (col.DataTypeSupported(o.GetType()))
          {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Содержит ли буфер обмена данные.
    /// </summary>
    public static bool ClipBoardsContainsData
    {
      get
      {
        // Only the custom "BinnaryXml" format counts. Text or images on the clipboard, or an empty
        // clipboard (no data object), give false.
        return Clipboard.GetDataObject()?.GetDataPresent(BinnaryXmlFormat.Name) == true;
      }
    }

    #endregion

    #region " Methods "

    /// <summary>
    /// Clears the whole system clipboard, not just this format. Changed is raised with a null
    /// sender.
    /// </summary>
    public static void Clear()
    {
      Clipboard.Clear();

      if (Changed != null)
      {
        Changed(null, EventArgs.Empty);
      }
    }

    /// <summary>
    /// If serialization fails, nothing is placed on the clipboard, but Changed is still raised with
    /// the objects as sender.
    /// </summary>
    public static void SetObjects(params object[] objects)
    {
      DataObject dat = MakeDataObject(objects);
      if (dat != null)
      {
        Clipboard.SetDataObject(dat);
      }

      if (Changed != null)
      {
        Changed(objects, EventArgs.Empty);
      }
    }

    public static void AddObjects(params object[] objects)
    {
      // An empty call changes nothing and raises no event.
      if (objects.Length == 0) 
        return;

      List<object> all = new List<object>(objects);
      object[] curobjs = GetObjects();

      // !! добавляем объекты к уже имеющимся только в том случае, 
      // если они имеют одинаковый тип (чтобы можно было группировать
      // объекты в транзакции перемещения)
      if (curobjs != null && curobjs.Length > 0 &&
        curobjs[0].GetType().FullName == objects[0].GetType().FullName)
      {
        // Existing objects go first, so the order is old objects, then new ones. Only the first
        // element of each array is type-checked.
        all.InsertRange(0, curobjs);
      }

      SetObjects(all.ToArray());
    }

    /// <summary>
    /// Returns null when the format is absent or reading fails. Returns an empty array when the
    /// format is present but no entry can be read. Unreadable entries are dropped silently.
    /// </summary>
    public static object[] GetObjects()
    {
      try
      {

        List<object> objs = new List<object>();
        IDataObject dat = Clipboard.GetDataObject();
        if (dat.GetDataPresent(BinnaryXmlFormat.Name))
        {
          List<byte[]> bufs = dat.GetData(BinnaryXmlFormat.Name) as List<byte[]>;
          if (bufs != null)
          {
            foreach (byte[] buf in bufs)
            {
              object obj = GetClipBoardObject(buf);
              if (obj != null)
              {
                objs.Add(obj);
              }
            }
          }
          return objs.ToArray();
        }
      }
      catch
      { }
      return null;
    }

    /// <summary>
    /// Each buffer holds the type full name, the assembly full name, then the XML body. If any
    /// object fails, the whole batch returns null.
    /// </summary>
    private static DataObject MakeDataObject(object[] objects)
    {
      try
      {
        List<byte[]> bufs = new List<byte[]>();
        foreach (object o in objects)
        {
          MemoryStream ms = new MemoryStream();
          BinaryWriter wr = new BinaryWriter(ms);
          Type tp = o.GetType();
          wr.Write(tp.FullName);
          wr.Write(tp.Assembly.FullName);
          XmlSerializer ser = new XmlSerializer(o.GetType());
          ser.Serialize(ms, o);
          bufs.Add(ms.ToArray());
        }
        return new DataObject(BinnaryXmlFormat.Name, bufs);
      }
      catch 
      { }
      return null;
    }

    private static object GetClipBoardObject(byte[] buf)
    {
      try
      {
        MemoryStream ms = new MemoryStream(buf);
        BinaryReader rd = new BinaryReader(ms);
        string tpname = rd.ReadString();
        string asmname = rd.ReadString();
        // Only the assemblies of the program's list items (Brideno, Brideno.Plugins) already loaded
        // in this domain are searched, matched by full name ignoring case. A type of any other
        // assembly, or an unknown type, yields null and the entry is skipped.
        Type tp = Type.GetType(tpname + ", " + asmname, FindLoadedAssembly, null, false);
        if (tp == null)
        {
          return null;
        }
        XmlSerializer ser = new XmlSerializer(tp);
        // Reads the XML from the current position, right after the two header strings.
        return ser.Deserialize(ms);
      }
      catch 
      { }
      return null;
    }

    private static Assembly FindLoadedAssembly(AssemblyName name)
    {
      foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
      {
        if (string.Equals(asm.FullName, name.FullName, StringComparison.OrdinalIgnoreCase)
          && (asm == typeof(MyClipBoard).Assembly || asm.GetName().Name == "Brideno.Plugins"))
        {
          return asm;
        }
      }
      return null;
    }

    #endregion

    #region " Private "

    private const string FormatName = "BinnaryXml";

    private static DataFormats.Format BinnaryXmlFormat = DataFormats.GetFormat("BinnaryXml");

    #endregion
  }
}
