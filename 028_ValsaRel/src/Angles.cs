/*
 * Groups three float angles, Azimuth, Zenith and Vizir, in one value.
 */
namespace ValsaRel
{
	public struct Angles
	{
		public float Azimuth;
		public float Zenith;
		public float Vizir;
	}
}
