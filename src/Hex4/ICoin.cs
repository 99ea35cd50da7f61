/*
 * Holds coin state: a read-only maxCoin and the settable current CoinPackage.
 */
namespace Alsanor.Hex4
{
	public interface ICoin
	{
		int maxCoin { get; }
		CoinPackage currentPackage { get; set; }
	}
}
