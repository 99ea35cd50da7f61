namespace Alsanor.Hex4
{
}
