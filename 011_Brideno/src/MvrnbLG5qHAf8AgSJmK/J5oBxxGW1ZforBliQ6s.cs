/*
 * Turns metadata tokens into runtime type and field handles for this assembly's module. The static
 * constructor looks up the assembly that declares this class, takes its first module and stores
 * that module's ModuleHandle in moduleHandle. GetTypeHandle and GetFieldHandle both read that
 * shared field, and the runtime runs the static constructor before either is first called. The
 * other small helpers wrap reflection calls and constant results behind methods marked NoInlining.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
namespace MvrnbLG5qHAf8AgSJmK
{
	internal partial class J5oBxxGW1ZforBliQ6s
	{
		/// <summary>
		/// Set once by the static constructor; every token lookup reads it.
		/// </summary>
		internal static ModuleHandle moduleHandle;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static RuntimeTypeHandle GetTypeHandle(int token)
		{
			return moduleHandle.GetRuntimeTypeHandleFromMetadataToken(token);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static RuntimeFieldHandle GetFieldHandle(int token)
		{
			return moduleHandle.GetRuntimeFieldHandleFromMetadataToken(token);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static J5oBxxGW1ZforBliQ6s()
        {
            // Takes element [0] of the module array, so every handle comes from the assembly's
            // first listed module.
            moduleHandle = GetModuleHandle(((object[])GetModules(GetTypeFromHandle(typeof(J5oBxxGW1ZforBliQ6s).TypeHandle).Assembly))[0]);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AlwaysTrue()
        {
            return true;
       }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AlwaysFalse()
        {
            return false;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Type GetTypeFromHandle(RuntimeTypeHandle a)
        {
            return Type.GetTypeFromHandle(a);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetModules(object a)
        {
            return ((Assembly)a).GetModules();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static ModuleHandle GetModuleHandle(object a)
        {
            return ((Module)a).ModuleHandle;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		public J5oBxxGW1ZforBliQ6s()
		{
			// Hands the new instance to g8Y7yK2xmPFBjM9LDuvk; the constructor does nothing else.
			g8Y7yK2xmPFBjM9LDuvk(this);
		}
	}
}
