/*
 * An Entitas entity system that also reports whether it is empty.
 */
namespace Alsanor.Hex4
{
	public interface IHex4System : Entitas.IEntitySystem
	{
		bool isEmpty { get; }
	}
}
