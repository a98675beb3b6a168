/*
 * Declares an empty public class with no fields, methods or behaviour.
 */
using System.Management;

namespace Brideno
{
    public class PropertyGridAccessClient
    {
    }
}
