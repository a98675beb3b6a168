/*
 * Holds a named command code, taking the code as a byte but exposing it as an int.
 */
namespace Brideno;

public class AcMksCmdParam
{
	private string m_name;

	private int m_Cmd;

	public string Name { get; set; }

	public int Cmd { get; set; }

	public AcMksCmdParam(string name, byte cmd)
	{
	}

	public override string ToString()
	{
		return null;
	}
}
