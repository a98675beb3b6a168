/*
 * Describes one job on a tech card: its name, the TechCardTool it uses, a ZamerType, a recording
 * direction and depth range, a maximum speed and a completion flag, plus an InfoString summary.
 * SetDepth takes a TechCardTemplate, which links a job to the template that lists it in Jobs. The
 * ZamerType enum, defined beside the class, gives each measurement kind a display label through a
 * Description attribute.
 */
using System.ComponentModel;
namespace Brideno
{
    public class TechCardJob
    {
        private string name;
        private TechCardTool tool;
        private ZamerType zamer;
        /// <summary>
        /// RecDirection and DepthDiapason are types nested in Registration.
        /// </summary>
        private Registration.RecDirection direction;
        private Registration.DepthDiapason diapason;
        private decimal maxSpeed;
        private bool complited;

        public TechCardJob()
        {
        }

        public void SetDepth(TechCardTemplate t)
        {
        }

        public string Name { get { return null; } set { } }
        public TechCardTool Tool { get { return null; } set { } }
        public ZamerType Zamer { get { return new ZamerType(); } set { } }
        public Registration.RecDirection Direction { get { return new Registration.RecDirection(); } set { } }
        public Registration.DepthDiapason Diapason { get { return null; } set { } }

        public decimal MaxSpeed
        {
            get { return new decimal(); } set { }
        }

        public bool Complited
        {
            get { return true; } set { }
        }

        public string InfoString
        {
            get { return null; }
        }
    }

	/// <summary>
	/// Тип замера
	/// </summary>
	public enum ZamerType
    {
		/// <summary>
		/// Members have no explicit values, so Common through Detalization take 0 to 4 in
		/// declaration order; reordering or inserting members changes any stored numeric values.
		/// </summary>
		[Description("Общий")]
		Common,
		[Description("Детальный")]
		Detail,
		[Description("На точке")]
		Point,
		[Description("Отбивка уровня и ВНР")]
		Level,
		[Description("Детализация")]
		Detalization
    }
}
