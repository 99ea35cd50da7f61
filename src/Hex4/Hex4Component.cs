/*
 * Empty IComponent base that the game's components derive from.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class Hex4Component : IComponent
	{
		public Hex4Component() : base() {}
	}
}
