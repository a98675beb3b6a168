/*
 * PlanshetForm holds a named display preset for a Planshet: one settings entry per curve and one
 * width-and-visibility entry per road. SavePltState copies the planshet's current curve and road
 * settings into the Methods and Tracks lists. Apply writes them back, reorders the roads and
 * records this form's name as the planshet's current form. Both methods match curves to entries by
 * name without regard to case.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using Brideno.Registration;

namespace Brideno
{
public class PlanshetForm
{
    private string name;
    private List<PlanshetFormMethodInfo> methods;
    private List<PlanshetFormTrackInfo> tracks;

    public string Name
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return this.name; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        set { this.name = value; }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Apply(Planshet plt)
    {
        foreach (var curve in plt.Curves)
        {
            var method = this.FindMethod(curve.Name);
            if (method != null)
            {
                // ZeroTrack sets Road to 0 before TrackNum is checked, so a stored TrackNum still
                // wins: ZeroTrack true with TrackNum 3 leaves Road at 3.
                if (method.ZeroTrack)
                    curve.Road = 0;

                curve.CountStart = method.CountStart;
                curve.ValueCost = method.ValueCost;

                if (method.TrackNum.HasValue)
                    curve.Road = method.TrackNum.Value;
                if (method.LineColor.HasValue)
                    curve.LineColor = method.LineColor.Value;

                // Only a LineCurve receives width and scale, and only an Acoustic receives the
                // view range; other curve types get just the common settings above.
                var lineCurve = curve as LineCurve;
                if (lineCurve != null)
                {
                    lineCurve.LineWidth = method.LineWidth;
                    lineCurve.CurveScale = method.CurveScale;
                }
                else
                {
                    var acoustic = curve as Acoustic;
                    if (acoustic != null)
                    {
                        acoustic.StartViewMks = method.StartViewMks;
                        acoustic.EndViewMks = method.EndViewMks;
                    }
                }
            }
        }

        // Tracks are matched to roads by position, so with 5 roads and 3 tracks, roads 3 and 4
        // keep their current width and visibility.
        for (int i = 0; i < plt.Roads.Count; i++)
        {
            if (i < this.Tracks.Count)
            {
                plt.Roads[i].Visible = this.Tracks[i].Visible;
                plt.Roads[i].RoadWidth = this.Tracks[i].Width;
            }
        }

        plt.Roads.OrderRoads();

        plt.CurrentForm = Name;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SavePltState(Planshet plt)
    {
        foreach (var curve in plt.Curves)
        {
            var method = FindMethod(curve.Name);
            // A curve without an entry gets a new one appended; entries for curves no longer on
            // the planshet stay in the list.
            if (method == null)
                this.Methods.Add(method = new PlanshetFormMethodInfo());
            method.Name = curve.Name;
            // ZeroTrack is true for any road number of zero or below, while TrackNum keeps the
            // exact number, so Apply restores the same road.
            method.ZeroTrack = curve.Road <= 0;
            method.CountStart = curve.CountStart;
            method.ValueCost = curve.ValueCost;
            method.TrackNum = curve.Road;
            method.LineColor = curve.LineColor;
            var lineCurve = curve as LineCurve;
            if (lineCurve != null)
            {
                method.LineWidth = lineCurve.LineWidth;
                method.CurveScale = lineCurve.CurveScale;
            }
            else
            {
                var acoustic = curve as Acoustic;
                if (acoustic != null)
                {
                    method.StartViewMks = acoustic.StartViewMks;
                    method.EndViewMks = acoustic.EndViewMks;
                }
            }
        }

        // Tracks are rebuilt from scratch so that their indices line up with plt.Roads for the
        // next Apply.
        this.Tracks.Clear();
        for (int i = 0; i < plt.Roads.Count; i++)
        {
            Road road = plt.Roads[i];
            this.Tracks.Add(new PlanshetFormTrackInfo
            {
                Width = road.RoadWidth,
                Visible = road.Visible
            });
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private PlanshetFormMethodInfo FindMethod(string curveName)
    {
        // Both names are lowercased, so "GR" matches "gr"; if several entries match, the first one
        // in the list is used.
        return this.Methods.FirstOrDefault(_ => curveName.ToLower() == _.Name.ToLower());
    }

    public List<PlanshetFormMethodInfo> Methods
    {
         [MethodImpl(MethodImplOptions.NoInlining)]
         get { return this.methods; }

         [MethodImpl(MethodImplOptions.NoInlining)]
         set { this.methods = value; }
    }

    public List<PlanshetFormTrackInfo> Tracks
    {
         [MethodImpl(MethodImplOptions.NoInlining)]
         get { return this.tracks; }

         [MethodImpl(MethodImplOptions.NoInlining)]
         set { tracks = value; }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public PlanshetForm()
    {
        // Starting with an empty name and empty lists lets Apply and SavePltState run on a new
        // form without null checks.
        this.name = "";
        this.methods = new List<PlanshetFormMethodInfo>();
        this.tracks = new List<PlanshetFormTrackInfo>();
    }
}
}
