/*
 * Defines an exception type that adds no members beyond those inherited from Exception.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.CompilerServices;
using Brideno.Properties;
using Brideno.MainForms;

namespace Brideno
{
    public class CancelException : Exception
    {
    }
}
