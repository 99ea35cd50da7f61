/*
 * Two projectile kinds: Hand at 0, the default, and Rocket at 1.
 */
namespace Alsanor.Hex4
{
	public enum ProjectileType
	{
		Hand,
		Rocket	
	}
}
