/*
 * Base status decoder; its GetStatus returns an empty string for any frame.
 */
namespace Brideno
{
	public class PrifilemerStatus
	{
		 public virtual  string GetStatus (ushort[] data)
		 {	
			return "";
		}

	}
}
