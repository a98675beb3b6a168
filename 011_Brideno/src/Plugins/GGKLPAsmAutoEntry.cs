/*
 * Filters the particles taken from a planshet and then processes each incoming spectrum, with Name
 * deciding which path runs. PrepareAsmPlt rebuilds the inherited particles list, sizes ta_spec
 * from the count and fills it. ProcessData walks raw.spectrs and, when Name is "KLP", checks every
 * kept particle in turn. For each one it classifies four regions with reg_max, picks a coefficient
 * array, and scales a copy of it through a log-interpolated table before handing each of the
 * particle's spectra to Analysis.SetSpectr. For any other Name it only multiplies the line data by
 * its coefficients. ProcessData reads the list PrepareAsmPlt builds, so PrepareAsmPlt must run
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brideno.Registration;
using Brideno.Data;
using Brideno;
using Brideno.Helpers;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class GGKLPAsmAutoEntry : AsmAutoDetectEntry
    {

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void PrepareAsmPlt( Planshet asmPlt )
        {
            // With feed null nothing is filtered, and particles keeps whatever it already held.
            if( feed != null )
            {

                // Keeps only particles that have at least one non-null spectrum with more than 100
                // LineData values; the result replaces the shared particles list.
                particles = asmPlt.Particles.Where( x => x.Spectr != null && x.Spectr.Where( y => y != null && y.LineData != null && y.LineData.Length > 100 ).Any() ).ToList();
                if( particles.Any() )
                {
                    // Name selects the acoustic a particle must carry: one whose A equals 2 with
                    // non-empty Data for "KLP", and A equal to 1 for every other name.
                    if( Name == "KLP" )
                    {
                        particles.RemoveAll( x => x.Acoustics == null || !x.Acoustics.Exists(a => a.A == 2 && a.Data != null && a.Data.Length > 0));
                        if(particles.Count > 0)
                        {
                            // Also drops particles that have more than one non-null spectrum but
                            // fewer than two of them long; a particle with a single non-null
                            // spectrum stays, because the first filter already found that one
                            // long.
                            particles.RemoveAll( x => x.Spectr.Count(a => a != null) > 1 && x.Spectr.Where( y => y != null && y.LineData != null && y.LineData.Length > 100 ).Count() < 2 );
                        }
                    }
                    else
                        particles.RemoveAll( x => x.Acoustics == null || !x.Acoustics.Exists( a => a.A == 1 && a.Data != null && a.Data.Length > 0 ) );
                    int n = particles.Count;
                    // SpecCount is set from the filtered count before Fill, so the table is sized
                    // for the particles that remain.
                    ta_spec.SpecCount = n;
                    ta_spec.Fill();

                }

            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void ProcessData(RegData raw)
        {
            // Every spectrum ends with raw.MakeBins, including when the particle loop below stops
            // early on an error.
            foreach(Spectr spec in raw.spectrs)
            {
                // m, iocn and iocs are passed by ref to each reg_max call, and each classification
                // reads them as they stand right after the preceding call.
                int m = 0;
                int iocn = 0;
                int iocs = 0;
                if(Name == "KLP")
                {
                    foreach (var particle in particles)
                    {
                        // E_ind is the last index of the first spectrum's Coefficient array, or -1
                        // when that spectrum or its array is null; only its sign is tested.
                        int E_ind = particle.Spectr[0] != null
                            && particle.Spectr[0].Coefficient != null
                            ? particle.Spectr[0].Coefficient.Length - 1 : -1;
                        if (E_ind < 0)
                        {
                            string msg = "Error: не определён опорный спектр\n";
                            SetCmdString( msg );
                            ta_spec_row spec_row = ta_spec.NewRow();
                            spec_row.acoustic = "";
                            spec_row.elements = msg;
                            ta_spec.Add( spec_row );
                            // After the error row is added, break leaves the particle loop for
                            // this spectrum, so later particles are not processed against it.
                            break;
                        }
                        // определение ismax региона В1
                        spec.sets[0].reg_max(4, 46, ref m, ref iocn, ref iocs);

                        // With f_s_name set to "В", the first branch decides: for example, iocn 3
                        // with m 20 gives f_s_fl 2, while iocn 3 with m 21 gives 0.
                        string f_s_name = "В";
                        int f_s_fl = -1;
                        if(f_s_name == "В")
                        {
                            if (iocn == 1 && (m == 30 ))
                                f_s_fl = 1;
                            else if (iocn == 3 && (m == 17 || m == 20 || m == 23))
                                f_s_fl = 2;
                            else if (iocn == 5 && (m == 12 || m == 15 || m == 18))
                                f_s_fl = 3;
                            else if (iocn == 7 && (m == 9))
                                f_s_fl = 4;
                            else f_s_fl = 0;
                        } else
                        {
                            if (iocn == 1 && (m == 11))
                                f_s_fl = 1;
                            else if (iocn == 1 && (m == 27))
                                f_s_fl = 1;
                            else if (iocn == 3 && (m == 25))
                                f_s_fl = 2;
                            else if (iocn == 5 && (m == 17))
                                f_s_fl = 3;
                            else if (iocn == 7 && (m == 13))
                                f_s_fl = 4;
                            else f_s_fl = 0;
                        }

                        // Second region, from 66 to 86; f_s_fl keeps its value because m and iocn
                        // are now overwritten.
                        spec.sets[0].reg_max(66, 86, ref m, ref iocn, ref iocs);
                        string fe_name = "В&Щ";
                        int fe_fl = -1;
                        if (fe_name == "В&Щ")
                        {
                            // Each accepted iocn value has its own set of m values; any other pair
                            // leaves fe_fl at 0.
                            if (iocn == 11 && (m == 66 || m == 69))
                                fe_fl = 1;
                            else if (iocn == 13 && (m == 72 || m == 75 || m == 78))
                                fe_fl = 2;
                            else if (iocn == 15 && (m == 68 || m == 71 || m == 74))
                                fe_fl = 3;
                            else if (iocn == 17 && (m == 64 || m == 67))
                                fe_fl = 4;
                            else fe_fl = 0;
                        } else
                        {
                            if (iocn == 11 && (m == 68 || m == 70 || m == 75))
                                fe_fl = 1;
                            else if (iocn == 13 && (m == 65))
                                fe_fl = 2;
                            else if (iocn == 15 && (m == 68 || m == 74))
                                fe_fl = 3;
                            else if (iocn == 17 && (m == 67 || m == 73))
                                fe_fl = 4;
                        }

                        // The three lists are shared by the two checks below, and the Vl and n2
                        // tests also accept m + 1, so m 16 matches Mn_vL through its 17.
                        spec.sets[0].reg_max(90, 127, ref m, ref iocn, ref iocs);
                        var Mn_vL = new List<int>() {17, 20, 23 };
                        var Mn_n1 = new List<int>() { 16, 19, 22 };
                        var Mn_n2 = new List<int>() { 42, 43 };
                        string mn1_name = "Vl";
                        int mn1_fl = -1;
                        if (mn1_name == "Vl")
                        {
                            // Mn_n1 is only ever tested against m itself, without the m + 1
                            // tolerance.
                            if (iocn == 21  && (Mn_vL.Contains(m) || Mn_vL.Contains(m + 1)))
                                mn1_fl = 1;
                            else if (iocn == 23 && (Mn_n2.Contains(m) || Mn_n2.Contains(m + 1)))
                                mn1_fl = 1;
                            else mn1_fl = 0;
                        }
                        else {
                            if (iocn == 21 && (Mn_n1.Contains(m)))
                                mn1_fl = 3;
                            else if (iocn == 23 && (Mn_vL.Contains(m) || Mn_vL.Contains(m + 1)))
                                mn1_fl = 1;
                            else mn1_fl = 0;
                        }

                        // Fourth region, from 134 to 151; with mn2_name set to "n1", the middle
                        // branch decides, for example iocn 69 with m 22 gives 1 because 23 is in
                        // Mn_vL.
                        spec.sets[0].reg_max(134, 151, ref m, ref iocn, ref iocs);
                        string mn2_name = "n1";
                        int mn2_fl = -1;
                        if (mn2_name == "Vl")
                        {
                            if (iocn == 69 && (Mn_n2.Contains(m) || Mn_n2.Contains(m + 1)))
                                mn2_fl = 0;
                            else if (iocn == 71 && (Mn_vL.Contains(m) || Mn_vL.Contains(m + 1)))
                                mn2_fl = 1;
                            else mn2_fl = 0;
                        } else if (mn2_name == "n1")
                        {
                            if (iocn == 69 && (Mn_vL.Contains(m) || Mn_vL.Contains(m + 1)))
                                mn2_fl = 1;
                            else if (iocn == 71 && (Mn_n1.Contains(m)))
                                mn2_fl = 3;
                            else mn2_fl = 0;
                        } else
                        {
                            if (iocn == 69 )
                                mn2_fl = 3;
                            else if (iocn == 71 && (Mn_n2.Contains(m) || Mn_n2.Contains(m + 1)))
                                mn2_fl = 3;
                            else mn2_fl = 0;
                        }


                        int fn_kol = 0;
                        // fn_el is what remains of Gorenje after the Elektr part is taken off.
                        double fe_part = spec.Elektr();
                        double fn_el = spec.Gorenje() - fe_part;
                        spec.DOLF(particle);
                        // ec_count is read only after spec.DOLF(particle) has run for this
                        // particle.
                        fn_kol = spec.ngr1.ec_count;

                        double[] c;
                        string acoustic;
                        // An A of 2 takes priority: its Data becomes c, and the first spectrum's
                        // Coefficient is used only when the particle has an A of 1 instead; a
                        // particle with neither is skipped by continue.
                        if (particle.Acoustics != null && particle.Acoustics.Exists(a => a.A == 2 && a.Data != null && a.Data.Length > 0))
                        {
                            c = particle.Acoustics.First(a => a.A == 2).Data;
                            acoustic = "Im";
                        }
                        else if (particle.Acoustics != null && particle.Acoustics.Exists(a => a.A == 1 && a.Data != null && a.Data.Length > 0))
                        {
                            c = particle.Spectr[0] != null ? particle.Spectr[0].Coefficient : null;
                            acoustic = "D";
                        }
                        else
                            continue;



                        double[] c_tmp;
                        // Each row is a threshold (falling from 100 to 0.01) followed by four
                        // percentage factors; column j + 1 belongs to coefficient j, so at most
                        // four coefficients are scaled and any further ones are used as they are.
                        var troit_tab = new double [,] {
                            { 100, 71, 77, 74, 51 },
                            { 10, 77, 74, 80, 51 },
                            { 1, 86, 80, 89, 61 },
                            { 0.1, 95, 89, 95, 72 },
                            { 0.01, 104, 98, 98, 72 } };
                        // A missing array is reported the same way as a missing reference spectrum
                        // and also stops the particle loop.
                        if (c == null)
                        {
                            string msg = "Error: не определён коэфф.чувствительности\n";
                            SetCmdString(msg);
                            ta_spec_row spec_row = ta_spec.NewRow();
                            spec_row.acoustic = "";
                            spec_row.elements = msg;
                            ta_spec.Add(spec_row);
                            break;
                        }
                        // The scaling works on a clone, so the array held by the acoustic or
                        // spectrum keeps its unscaled values.
                        c_tmp = (double[])c.Clone();
                        if (c != null)
                        {
                            // учёт троит - модифицированный массив кожффициентов чувствительностей
                            for (int j = 0; j < c_tmp.Length && j < troit_tab.GetLength(1) - 1; ++j)
                            {
                                // For coefficient j, Omax[j] picks the factor from column j + 1 of
                                // the table.
                                int nt = troit_tab.GetLength(0);
                                double tt1, tt2, yy1, yy2, dt, tt, dk, yy;
                                int jrr = 0;
                                for (int jr = 0; jr < nt; ++jr)
                                {
                                    // Thresholds fall row by row, so jrr ends on the last row
                                    // whose threshold is still at or above Omax[j]; for example,
                                    // Omax 5 gives jrr 1, the row for 10.
                                    if (spec.Omax[j] <= troit_tab[jr, 0])
                                    {
                                        jrr = jr;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                // Values at or above 100 clamp to the first row and values at or
                                // below 0.01 clamp to the last, which keeps jrr + 1 in range and
                                // the logarithm positive in the interpolation.
                                if (spec.Omax[j] >= troit_tab[0, 0])
                                {
                                    yy = troit_tab[0, j + 1];
                                }
                                else if (spec.Omax[j] <= troit_tab[nt - 1, 0])
                                {
                                    yy = troit_tab[nt - 1, j + 1];
                                }
                                else
                                {
                                    // Linear in log10 of the threshold: for j 0 and Omax 5, tt1 is
                                    // 1 and tt2 is 0, dk is 0.301, and yy is 0.301 * 86 + 0.699 *
                                    // 77 = 79.71.
                                    tt1 = System.Math.Log(troit_tab[jrr, 0], 10);
                                    tt2 = System.Math.Log(troit_tab[jrr + 1, 0], 10);
                                    yy1 = troit_tab[jrr, j + 1];
                                    yy2 = troit_tab[jrr + 1, j + 1];
                                    dt = tt2 - tt1;
                                    tt = System.Math.Log(spec.Omax[j], 10);
                                    dk = (tt - tt1) / dt;
                                    yy = dk * yy2 + (1 - dk) * yy1;
                                }
                                // The factor is a percentage, so 79.71 multiplies the coefficient
                                // by 0.7971.
                                c_tmp[j] *= yy / 100.0;
                            }
                        }
                        foreach (Brideno.Registration.Spectr spc in particle.Spectr)
                        {
                            string el1;

                            // Null spectra give an empty el1 and are not passed to SetSpectr.
                            el1 = spc == null || spc.Elements == null ? "" : spc.Elements;
                            if (spc != null) Analysis.SetSpectr(particle, spc);
                            Brideno.Registration.Spectr mySpc = particle.Spectr.FirstOrDefault();

                            // The test reads the particle's first spectrum, not spc, so when that
                            // one is null or has fewer than 100 values the loop stops after one
                            // pass; otherwise every spectrum is visited.
                            if (mySpc == null || mySpc.LineData == null || mySpc.LineData.Length < 100) break;
                        }
                    }
                } else
                {
                    for (int i = 0; i < spec.LineData.Length; ++i)
                    {
                        if (spec.Coefficient != null)
                        {
                            // With Coefficient null the data stays unchanged; otherwise the array
                            // must have at least as many entries as LineData.
                            spec.LineData[i] = spec.LineData[i] * (float)spec.Coefficient[i];
                        }
                    }
                }
                raw.MakeBins();
            }
        }
    }
}
