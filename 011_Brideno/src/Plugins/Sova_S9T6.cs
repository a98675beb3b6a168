/*
 * Describes one module kind for the SovaAsmProc base: a mnemonic, module code 12, a display name
 * and twelve channel labels under keys 0 to 11. Every text value is fetched by integer key from
 * the same string lookup, through GetString or called directly. The constructor runs the shared
 * runtime setup on each new instance.
 */
using System.Collections.Generic;
using System.Windows;
using Brideno;

namespace Brideno.Plugins
{
	public class Sova_S9T6 : SovaAsmProc
	{
		internal static Sova_S9T6 instance;

		public override string Mnemonic
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return (string)GetString(127534);
			}
		}

		public override int ModuleCode
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				// Code 12 is the lowest of the four Sova plugins here, which use 12 to 15, one
				// code each.
				return 12;
			}
		}

		public override string ModuleName
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return (string)GetString(127540);
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void FillChannels(Dictionary<int, string> ch)
		{
			// Dictionary.Add throws ArgumentException if ch already holds any key from 0 to 11,
			// and entries added before the throw remain, so ch should start without these keys.
			ch.Add(0, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(127562));
			ch.Add(1, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(127578));
			ch.Add(2, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(127594));
			ch.Add(3, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(127610));
			ch.Add(4, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(127626));
			ch.Add(5, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(127642));
			ch.Add(6, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(127658));
			ch.Add(7, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(127672));
			ch.Add(8, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(127688));
			ch.Add(9, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(127702));
			ch.Add(10, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(127716));
			ch.Add(11, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(127730));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Sova_S9T6()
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
		internal static Sova_S9T6 GetInstance()
		{
			return instance;
		}
	}
}
