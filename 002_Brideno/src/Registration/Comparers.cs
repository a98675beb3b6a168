namespace Brideno.Registration
{
}
