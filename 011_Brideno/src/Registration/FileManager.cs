using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace Brideno.Registration
{
}
