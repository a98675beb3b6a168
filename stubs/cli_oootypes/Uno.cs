// Stand-in for the LibreOffice/OpenOffice UNO CLI assemblies (cli_basetypes, cli_uretypes, cli_oootypes,
// cli_cppuhelper: uno.Any, uno.util.Bootstrap and the unoidl.com.sun.star.* interfaces the Calc providers use).
// No office suite can be driven here: Bootstrap.bootstrap reports that none is installed.
using System;

namespace uno
{
    /// <summary>A UNO value: its type and the value itself.</summary>
    public struct Any
    {
        public Any(object value) : this(value?.GetType(), value) { }
        public Any(bool value) : this(typeof(bool), value) { }
        public Any(string value) : this(typeof(string), value) { }
        public Any(Type type, object value)
        {
            Type = type;
            Value = value;
        }

        public Type Type { get; private set; }
        public object Value { get; private set; }
        public bool hasValue() => Value != null;

        public void setValue(Type type, object value)
        {
            Type = type;
            Value = value;
        }

        public override string ToString() => Value?.ToString() ?? "";
    }
}

namespace uno.util
{
    public static class Bootstrap
    {
        /// <summary>Starts the office and connects to it: there is no office suite on this machine.</summary>
        public static unoidl.com.sun.star.uno.XComponentContext bootstrap()
        {
            throw new System.Exception("LibreOffice/OpenOffice is not installed on this machine.");
        }
    }
}

namespace unoidl.com.sun.star.uno
{
    public interface XInterface { }

    public interface XComponentContext : XInterface
    {
        lang.XMultiComponentFactory getServiceManager();
    }
}

namespace unoidl.com.sun.star.lang
{
    using unoidl.com.sun.star.uno;

    public interface XMultiComponentFactory : XInterface { }

    public interface XMultiServiceFactory : XInterface
    {
        XInterface createInstance(string serviceName);
    }

    public interface XComponent : XInterface
    {
        void dispose();
    }
}

namespace unoidl.com.sun.star.beans
{
    public enum PropertyState
    {
        DIRECT_VALUE,
        DEFAULT_VALUE,
        AMBIGUOUS_VALUE
    }

    public class PropertyValue
    {
        public PropertyValue() { }
        public PropertyValue(string name, int handle, global::uno.Any value, PropertyState state)
        {
            Name = name;
            Handle = handle;
            Value = value;
            State = state;
        }

        public string Name;
        public int Handle;
        public global::uno.Any Value;
        public PropertyState State;
    }

    public interface XPropertySet : uno.XInterface
    {
        global::uno.Any getPropertyValue(string propertyName);
    }
}

namespace unoidl.com.sun.star.container
{
    public interface XIndexAccess : uno.XInterface
    {
        int getCount();
        global::uno.Any getByIndex(int index);
    }
}

namespace unoidl.com.sun.star.frame
{
    using unoidl.com.sun.star.beans;
    using unoidl.com.sun.star.lang;

    public interface XComponentLoader : uno.XInterface
    {
        XComponent loadComponentFromURL(string url, string targetFrameName, int searchFlags, PropertyValue[] arguments);
    }

    public interface XStorable : uno.XInterface
    {
        void storeAsURL(string url, PropertyValue[] arguments);
    }
}

namespace unoidl.com.sun.star.util
{
    public interface XCloseable : uno.XInterface
    {
        void close(bool deliverOwnership);
    }
}

namespace unoidl.com.sun.star.text
{
    public interface XText : uno.XInterface
    {
        string getString();
        void setString(string text);
    }
}

namespace unoidl.com.sun.star.table
{
    public enum CellContentType
    {
        EMPTY,
        VALUE,
        TEXT,
        FORMULA
    }

    public interface XCell : uno.XInterface
    {
        CellContentType getType();
        string getFormula();
        void setFormula(string formula);
        double getValue();
        void setValue(double value);
    }

    public interface XCellRange : uno.XInterface
    {
        XCell getCellByPosition(int column, int row);
        XCellRange getCellRangeByPosition(int left, int top, int right, int bottom);
        XCellRange getCellRangeByName(string range);
    }
}

namespace unoidl.com.sun.star.sheet
{
    using unoidl.com.sun.star.table;

    public interface XSpreadsheet : XCellRange { }

    public interface XSpreadsheets : container.XIndexAccess { }

    public interface XSpreadsheetDocument : uno.XInterface
    {
        XSpreadsheets getSheets();
    }

    public interface XCellRangeData : uno.XInterface
    {
        global::uno.Any[][] getDataArray();
        void setDataArray(global::uno.Any[][] array);
    }
}
