/// <summary>
/// Static constructor calls tgCQjFlxtPM once, before the class is first used.
/// </summary>
internal class ModuleStartup
{
	static ModuleStartup()
	{
		Pwy58nG89u40fANRQ9f.KFgLHuGA8FgNkAUX4i2.tgCQjFlxtPM();
	}
}
