/*
 * Holds energy state: a read-only maxEnergy and the settable current EnergyPackage.
 */
namespace Alsanor.Hex4
{
	public interface IEnergy
	{
		int maxEnergy { get; }
		EnergyPackage currentPackage { get; set; }
	}
}
