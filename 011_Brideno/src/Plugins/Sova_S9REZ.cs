/*
 * Describes one module kind for the SovaAsmProc base: a mnemonic, module code 13, a display name
 * and twelve channel labels under keys 0 to 11. Every text value is fetched by integer key from
 * the same string lookup, through GetString or called directly. The constructor runs the shared
 * runtime setup on each new instance.
 */
using System.Collections.Generic;
using System.Windows;
using Brideno;

namespace Brideno.Plugins
{
	public class Sova_S9REZ : SovaAsmProc
	{
		private static Sova_S9REZ instance;

		public override string Mnemonic
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return (string)GetString(127744);
			}
		}

		public override int ModuleCode
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				// Code 13 sits between the 12 and 14 of the sibling Sova plugins, keeping each
				// module's code distinct within this set.
				return 13;
			}
		}

		public override string ModuleName
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				// Calls the lookup directly instead of through GetString; the result is the same,
				// only without the object cast.
				return nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(127754);
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void FillChannels(Dictionary<int, string> ch)
		{
			// Dictionary.Add throws ArgumentException if ch already holds any key from 0 to 11,
			// and entries added before the throw stay, so ch should start without these keys.
			ch.Add(0, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(127780));
			ch.Add(1, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(127796));
			ch.Add(2, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(127812));
			ch.Add(3, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(127828));
			ch.Add(4, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(127844));
			ch.Add(5, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(127860));
			ch.Add(6, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(127876));
			ch.Add(7, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(127894));
			ch.Add(8, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(127914));
			ch.Add(9, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(127932));
			ch.Add(10, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(127950));
			ch.Add(11, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(127968));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Sova_S9REZ()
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
		internal static Sova_S9REZ GetInstance()
		{
			return instance;
		}
	}
}
