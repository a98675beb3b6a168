/*
 * Models one self-test for a Horiz registrator. Private fields hold a command number, description,
 * node, texts for success and failure, and a delay, along with two boolean flags that start false.
 * RunTest takes the registrator and a SelfTextItemControl and returns a string, and subclasses
 * override it.
 */
using System.Windows.Forms;

namespace Brideno.Registrators.Horiz
{
	public class HorizSelfTestEntry
	{
		protected string LastAns;
		private bool StandarttestOk = false;
		private bool StandarttestBeenCancel_b = false;
		private string desc;
		private int cmd;
		private string node;
		private string okText;
		private string errText;
		private int delay;

		public HorizSelfTestEntry()
		{
		}

		public override string ToString()
		{
			return null;
		}

		public static HorizSelfTestEntry[] GetTests()
		{			
		return null;
		}

		/// <summary>
		/// Virtual so that each subclass supplies its own test through the same call.
		/// </summary>
		public virtual string RunTest(HorizRegistrator horiz, SelfTextItemControl c)
		{
			return null;
		}

		public HorizSelfTestEntry(int cmd, string desc, string node, string ok, string err)
		{
		}

		public void Cancel()
		{
		}
		/// <summary>
		/// Adds a delay argument to the five-argument form; HorizSelfTestEntryCardCheck chains to
		/// this constructor.
		/// </summary>
		public HorizSelfTestEntry(int cmd, string desc, string node, string ok, string err, int delay)
		{
		}

		public bool CancelingSupported
		{
			get
			{			
			// Reports StandarttestBeenCancel_b, which is initialised to false.
			return StandarttestBeenCancel_b;
			}
			set
			{
			}
		}

		public string Desc
		{
			get
			{
			return null;
			}
			set
			{
			}
		}

		public int Cmd
		{
			get
			{
			return 0;
			}
			set
			{
			}
		}

		public string Node
		{
			get
			{
			return null;
			}
			set
			{
			}
		}

		public string OK_Text
		{
			get
			{
			return null;
			}
			set
			{
			}
		}

		public string ERR_Text
		{
			get
			{
			return null;
			}
			set
			{
			}
		}

		public int Delay
		{
			get
			{
			return 0;
			}
			set
			{
			}
		}

	}
}
