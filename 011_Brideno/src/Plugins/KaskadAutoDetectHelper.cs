/*
 * Collects Kaskad parameter sets from planshet files and pulls a four-character mnemonic out of a
 * raw block of 16-bit words. GetParams loads each file matched under RegPaths.PlanshPath, keeps
 * those that carry a KaskadItemParam and names each after its planshet. GetIDs then narrows such a
 * list to one entry per command ID and ID word count. ReadMnem stands apart: it turns the words
 * back into bytes, takes four of them at byte offset 36 and returns them only if the static
 * pattern built in the static constructor matches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Windows;
using Brideno;
using Brideno.Registration;

namespace Brideno.Plugins
{
	public class KaskadAutoDetectHelper
	{
		private static Regex mnemonicPattern;

		internal static KaskadAutoDetectHelper instance;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static KaskadAutoDetectHelper()
		{
			InitializeRuntime();
			mnemonicPattern = new Regex((string)GetString(114480));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static List<KaskadAsmUniversalItemParam> GetParams(string folder)
		{
			List<KaskadAsmUniversalItemParam> list = new List<KaskadAsmUniversalItemParam>();
			// Path.Combine with a single element returns it unchanged, so the search directory is
			// the planshet path plus a suffix; Directory.GetFiles lists only that top directory,
			// filtered by the second argument, and throws if the directory is missing.
			string[] files = Directory.GetFiles(System.IO.Path.Combine(new string[1]
			{
				RegPaths.PlanshPath + nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(114418)
			}), nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(19412));
			foreach (string file in files)
			{
				Brideno.Registration.Planshet planshet = Brideno.Registration.Planshet.FromFile(file);
				KaskadAsmUniversalItemParam kaskadItemParam = planshet.KaskadItemParam;
				// Planshets without a Kaskad block are skipped, so the result can be shorter than
				// the file list, or empty.
				if (kaskadItemParam != null)
				{
					// The parameter object returned by the planshet is changed in place, so its
					// previous Name is lost.
					kaskadItemParam.Name = planshet.Name;
					list.Add(kaskadItemParam);
				}
			}
			return list;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static List<KaskadAsmUniversalItemParam> GetIDs(List<KaskadAsmUniversalItemParam> prms)
		{
			// The key joins command ID and ID size in words; the first item seen for a key is kept
			// and later ones are dropped, so input order decides which survives.
			Dictionary<string, KaskadAsmUniversalItemParam> dictionary = new Dictionary<string, KaskadAsmUniversalItemParam>();
			foreach (KaskadAsmUniversalItemParam item in prms)
			{
				int idCmd = item.IDCmd;
				// Integer division rounds down: IdSizeBytes 10 and 11 both give 5 words, so two
				// such items with the same IDCmd share one key.
				int idWords = item.IdSizeBytes / 2;
				string text = string.Format(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(114462), idCmd, idWords);
				// Items with IDCmd 0 or an ID block over 132 bytes (66 words) are never kept, even
				// if their key is new.
				if (!dictionary.ContainsKey(text) && idCmd != 0 && item.IdSizeBytes <= 132)
				{
					dictionary.Add(text, item);
				}
			}
			return dictionary.Values.ToList();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string ReadMnem(ushort[] data, int idSize)
		{
			// BinaryWriter writes each ushort little-endian, low byte first; idSize is in bytes,
			// so idSize / 2 words are copied and data must hold at least that many.
			MemoryStream memoryStream = new MemoryStream();
			BinaryReader binaryReader = new BinaryReader(memoryStream);
			BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
			for (int i = 0; i < idSize / 2; i++)
			{
				binaryWriter.Write(data[i]);
			}
			// Byte 36 starts word 18, so the four bytes are words 18 and 19; idSize 40 gives
			// exactly 40 bytes and passes, while idSize 38 gives 38 and returns null.
			int offset = 36;
			if (memoryStream.Length >= offset + 4)
			{
				memoryStream.Position = offset;
				// Encoding.ASCII turns any byte above 127 into '?', and the text is upper-cased
				// before the pattern test.
				string text = Encoding.ASCII.GetString(binaryReader.ReadBytes(4)).ToUpper();
				if (!mnemonicPattern.IsMatch(text))
				{
					return null;
				}
				return text;
			}
			// A too-short buffer returns null just like a failed match, so callers cannot tell the
			// two cases apart.
			return null;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public KaskadAutoDetectHelper()
		{
			InitializeRuntime();
		}

		/// <summary>
		/// Each of these wrappers casts its object arguments to the needed type and forwards a
		/// single call, so a wrong argument type throws InvalidCastException.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void WriteValue(object a, ushort b)
		{
			((BinaryWriter)a).Write(b);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static long GetStreamLength(object a)
		{
			return ((Stream)a).Length;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetStreamPosition(object a, long b)
		{
			((Stream)a).Position = b;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ReadBytes(object a, int b)
		{
			return ((BinaryReader)a).ReadBytes(b);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object DecodeString(object a, object b)
		{
			return ((Encoding)a).GetString((byte[])b);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ToUpperCase(object a)
		{
			return ((string)a).ToUpper();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool MatchesPattern(object a, object b)
		{
			return ((Regex)a).IsMatch((string)b);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool IsInstanceNull()
		{
			return instance == null;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static KaskadAutoDetectHelper GetInstance()
		{
			return instance;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void InitializeRuntime()
		{
			aoLmc511SDO4lMXOAr.bQfKrp7JRvu47Q9ygQ.WKZrMhRzZJudo();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetString(int a)
		{
			return nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(a);
		}
	}
}
