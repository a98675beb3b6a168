/*
 * Describes one module kind for the SovaAsmProc base: a mnemonic, module code 15, a display name
 * and twelve channel labels under keys 0 to 11. Every text value is fetched by integer key from
 * the same string lookup, either through GetString or called directly. The constructor runs the
 * shared runtime setup on each new instance.
 */
using System.Collections.Generic;
using System.Windows;
using Brideno;

namespace Brideno.Plugins
{
	public class Sova_S9O6 : SovaAsmProc
	{
		internal static Sova_S9O6 instance;

		public override string Mnemonic
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return (string)GetString(128224);
			}
		}

		public override int ModuleCode
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				// Code 15 differs from the 12, 13 and 14 returned by the sibling Sova plugins, so
				// each of these four modules has its own code.
				return 15;
			}
		}

		public override string ModuleName
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return (string)GetString(128230);
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void FillChannels(Dictionary<int, string> ch)
		{
			// Dictionary.Add throws ArgumentException if ch already holds any key from 0 to 11,
			// and keys added before the throw remain, so the caller should pass a dictionary
			// without these keys.
			ch.Add(0, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(128252));
			ch.Add(1, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(128268));
			ch.Add(2, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(128284));
			ch.Add(3, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(128300));
			ch.Add(4, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(128316));
			ch.Add(5, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(128332));
			ch.Add(6, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(128348));
			ch.Add(7, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(128362));
			ch.Add(8, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(128378));
			ch.Add(9, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(128392));
			ch.Add(10, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(128406));
			ch.Add(11, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(128420));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Sova_S9O6()
		{
			InitializeRuntime();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetString(int a)
		{
			return nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(a);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void InitializeRuntime()
		{
			aoLmc511SDO4lMXOAr.bQfKrp7JRvu47Q9ygQ.WKZrMhRzZJudo();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool IsInstanceNull()
		{
			return instance == null;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static Sova_S9O6 GetInstance()
		{
			return instance;
		}
	}
}
