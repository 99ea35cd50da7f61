/*
 * Declares a mediator that adds one parameterless call to refresh its view.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IOrientatedMediator : IMediator
	{
		void RefreshView();
	}
}
