/*
 * Keeps one process-wide record of a tool run in static fields: started and stopped flags, start
 * and last depth, a string-to-string tool map, a start time and a save interval. Start, Move, Stop
 * and DepthChanged are static, so every caller shares this single state. As shown, the Started and
 * SaveToolRuningToKip getters return true and their setters discard the value, while StatFileName
 * and GetMonthKey return null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace Brideno
{ 
	public static class ToolRuningHours
	{
		private static bool started;
		private static decimal startDepth;
		private static decimal lastDepth;
		private static Dictionary<string, string> tools;
		private static DateTime startTime;
		private static int saveInterval;
		private static bool stopped;

		[MethodImpl(MethodImplOptions.NoInlining)]
		static ToolRuningHours()
		{
			startDepth = 0m;
			lastDepth = 0m;
			tools = new Dictionary<string, string>();
			saveInterval = 3;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void DepthChanged()
		{
		}

		public static bool SaveToolRuningToKip
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return true;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		private static bool Started
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return true;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Start(Registration.Planshet plt)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Move(decimal depthM)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Stop()
		{
		}

		private static string StatFileName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return null;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void AddStat(object tool, object num, double hours, decimal dist)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string GetMonthKey(DateTime date)
		{
			return null;
		}

		/// <summary>
		/// The tools parameter hides the static tools field inside this method.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void MakeExcelReport(string fileName, DateTime fromDate, DateTime toDate, List<string> tools)
		{
		}
	}
}
