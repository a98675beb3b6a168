/*
 * Compares recorded intervals with curves loaded from named files. Compare sorts both sets by
 * start time, gives each loaded curve the sensor profile from the earliest recorded interval, and
 * collects qualifying curve names. CompareCurrentRecord gathers the panel's curve names and passes
 * them to the curve editor's comparison.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Brideno.Registration
{
    public class CurvesCompare
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FillCompare(MainGraphicsControl mg)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Compare(List<RecordInterval> inters, List<string> curves, bool withRepeat)
        {
            // Sorting makes is1[0] the earliest interval, whose curve types supply the profiles;
            // an empty inters list makes that index throw.
            var is1 = inters
                .OrderBy(i => i.Start.Time.Ticks)
                .ToList();
            var is2 = curves
                .Select(f => new RecordInterval(f, f))
                .OrderBy(i => i.Start.Time.Ticks)
                .ToList();
            foreach (var i in is2)
                foreach (var c in i.Curves)
                    c.Profile = is1[0].GetCurveType(c.CurveName).SerializedSensor.Profile;
            List<string> lcn = GetComparedCurveNames(inters);
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CompareCurrentRecord(Planshet p, RecSession session)
        {
            var s = new RecordInterval(session.GetFileNames(), session.GetFileNames());
            var s1 = new[] {
                    p.StrakhLines.SerializedSensor.CurveName,
                    p.RadiusLines.SerializedSensor.CurveName,
                    p.PrjLines.SerializedSensor.CurveName,
                    p.KrLines.SerializedSensor.CurveName,
                    p.VzdLines.SerializedSensor.CurveName,
                    p.LimitLines.SerializedSensor.CurveName,
                    p.InclOza.CurveName,
            };
            // Each name is sent plain and with a "_copy" suffix, so seven names become fourteen;
            // repeat handling comes from preferences and no filter is passed.
            return CurveEditorControl.Compare(session.Intervals, s1.Concat(s1.Select(x => x + "_copy")).ToList(), BridenoApp.Preferences.WithRepeat, (FilterRecordInterval)null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<string> GetComparedCurveNames(List<RecordInterval> a)
        {
            return a
                .Select(x => x.Curves
                    .Where(lc => lc.Coordinates.Length > 150 && (lc.CurveName.Contains("Värde_Rth") || lc.CurveName.Contains("Орто_ба")))
                    .Select(lc => lc.CurveName)
                    .Distinct()
                    .ToList())
                .SelectMany(l => l)
                .Distinct()
                .ToList();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Compare()
        {
        }
    }
}
