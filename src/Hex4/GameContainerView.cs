/*
 * Empty mediatable view that marks the game container for its mediator.
 */
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public class GameContainerView : MediatableView, IGameContainerView
	{
	}
}
