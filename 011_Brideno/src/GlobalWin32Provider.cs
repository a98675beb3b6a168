/*
 * Implements IGlobalWin32 by passing registry reads directly to Microsoft.Win32.Registry.GetValue
 * with the same arguments.
 */
namespace Brideno
{
    public class GlobalWin32Provider : IGlobalWin32
    {
        public object RegistryGetValue(string keyName, string valueName, object defaultValue)
        {
            return Microsoft.Win32.Registry.GetValue(keyName, valueName, defaultValue);
        }
    }
}
