/*
 * Declares four plain data classes that hold only public get/set properties: three decimal
 * versions with an int and a string, three mail-style strings, a single-string wrapper that can be
 * built empty or with its value, and a user/password pair.
 */
namespace Brideno;

public class HorizUpdateVerInfo
{
    public decimal OldVer { get; set; }
    public decimal NewVer { get; set; }
    public decimal CurVer { get; set; }
    public int RegSn { get; set; }
    public string Cid { get; set; }
}


public class SendActivationMailInfo
{
    public string Adr { get; set; }
    public string Sub { get; set; }
    public string Msg { get; set; }
}

public class StringData
{
    public StringData()
    {
    }

    public StringData(string data)
    {
        Data = data;
    }

    public string Data { get; set; }
}

public class UserPassPair
{
    public string User { get; set; }
    public string Password { get; set; }
}
