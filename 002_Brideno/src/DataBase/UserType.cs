namespace Brideno.DataBase
{
    /// <summary>
    /// Role of the user signed in to the application; the GKS plug-ins show their live window to
    /// administrators and operators.
    /// </summary>
    public enum UserType
    {
        Administrator,
        Operator
    }
}
