/*
 * Kinds of last player action, numbered explicitly from 0 to 3.
 */
namespace Alsanor.Hex4
{
	public enum LastActionType
	{
		Swap = 0,
		UseCompanion = 1,
		UseBoost = 2,
		ActivateItem = 3
	}
}
