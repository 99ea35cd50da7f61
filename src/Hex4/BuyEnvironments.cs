/*
 * Declares five purchase environments, and each exposes a settable completion callback. Only the
 * currency one passes a bool to its handler; the other four take no arguments.
 */
using System;

namespace Alsanor.Hex4
{
	public interface IBuyBoostsEnvironment
	{
		Action completeHandler { get; set; }
	}

	public interface IBuyCoinEnvironment
	{
		Action completeHandler { get; set; }
	}

	public interface IBuyCurrencyEnvironment
	{
		Action<bool> completeHandler { get; set; }
	}

	public interface IBuyEnergyEnvironment
	{
		Action completeHandler { get; set; }
	}

	public interface IBuyLivesEnvironment
	{
		Action completeHandler { get; set; }
	}
}
