/*
 * Holds the settings for a statistics run: a public-only flag that starts true, report and current
 * paths, and read-only config and Planshet arrays.
 */
namespace Brideno
{
    public class PlanshStat
    {
        public bool OnlyPublic { get; set; } = true;
        private bool initcheck;

        public string ReportFile { get; set; }
        public PriborConfig[] AllCfg { get; }
        public Brideno.Registration.Planshet[] AllPlansh { get; }
        public string CurPath { get; set; }
    }
}
