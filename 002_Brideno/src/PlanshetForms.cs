using System.IO;
using Brideno.Registration;

namespace Brideno
{
    /// <summary>
    /// The saved views ("forms") of a planshet live in a file beside the planshet file.
    /// </summary>
    public partial class PlanshetForms
    {
        public static string GetFileName(Planshet plt) => Path.ChangeExtension(plt.FileName, ".forms");
    }
}
