/*
 * OldPlanshet holds an array of OldCurve objects and a file name through plain get/set properties,
 * with save and load entry points taking a file name.
 */
namespace Brideno
{
	public class OldPlanshet
	{
		OldCurve[] curves;
		string fileName;
		int counter = 0;
		public OldCurve[] Curves
		{
			get
			{
				return curves;
			}
			set
			{
				curves = value;
			}
		}
		public string FileName
		{
			get
			{
				return fileName;
			}
			set
			{
				fileName = value;
			}
		}
		public string PriborName
		{
			get
			{
				return null;
			}
		}
		public OldPlanshet()
		{
		}
		public void SaveToFile(string fileName)
		{
		}
		public void Save()
		{
		}
		public void LoadFromFile(string fileName)
		{
		}
	}
}
