namespace Brideno.Plugins
{
}
