using System;

namespace Registration3
{
    /// <summary>
    /// A script step failed and the whole script is to end (see Main_Form.ExecuteScriptCommand).
    /// </summary>
    public class ScriptCloseException : Exception
    {
        public ScriptCloseException(string message) : base(message) { }
    }

    /// <summary>
    /// A script command came without the parameters it needs.
    /// </summary>
    public class NotEnoughParamsException : Exception
    {
        public NotEnoughParamsException() : base("Недостаточно параметров команды") { }
    }
}
