namespace Brideno
{
}
