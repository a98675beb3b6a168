/*
 * A GF40 decoder variant that sets StatusChannel to 18, which disables the 2017 check.
 */
namespace Brideno
{
	public class GFK73Status:GF40Status
	{
		public GFK73Status() 
		
		{
			
			StatusChannel=18;
			}
		
		protected override bool DoCheck 
		{
			get { return true; }
		}
		
	}
}
