/*
 * Describes one module kind for the SovaAsmProc base: a mnemonic, module code 14, a display name
 * and twelve channel labels under keys 0 to 11. Every text value is fetched by integer key from
 * the same string lookup, through GetString or called directly. The constructor runs the shared
 * runtime setup on each new instance.
 */
using System.Collections.Generic;
using System.Windows;
using Brideno;

namespace Brideno.Plugins
{
	public class Sova_S9RZ6 : SovaAsmProc
	{
		internal static Sova_S9RZ6 instance;

		public override string Mnemonic
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return (string)GetString(127986);
			}
		}

		public override int ModuleCode
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				// Code 14 differs from the 12, 13 and 15 returned by the sibling Sova plugins, so
				// each module keeps its own code.
				return 14;
			}
		}

		public override string ModuleName
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return (string)GetString(127994);
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void FillChannels(Dictionary<int, string> ch)
		{
			// Dictionary.Add throws ArgumentException if ch already holds any key from 0 to 11,
			// and earlier additions are not rolled back, so ch should start without these keys.
			ch.Add(0, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(128018));
			ch.Add(1, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(128036));
			ch.Add(2, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(128054));
			ch.Add(3, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(128072));
			ch.Add(4, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(128090));
			ch.Add(5, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(128108));
			ch.Add(6, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(128126));
			ch.Add(7, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(128142));
			ch.Add(8, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(128160));
			ch.Add(9, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(128176));
			ch.Add(10, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(128192));
			ch.Add(11, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(128208));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Sova_S9RZ6()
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
		internal static Sova_S9RZ6 GetInstance()
		{
			return instance;
		}
	}
}
