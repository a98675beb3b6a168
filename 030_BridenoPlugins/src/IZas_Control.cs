namespace Brideno.Plugins
{
    public interface IZas_Control
    {
    }
}
