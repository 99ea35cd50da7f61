/*
 * Mediated subview that can be shown and hidden directly.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface IManagedSubview : Strange.Mediators.IMediatableView
	{
		void Show();

		void Hide();
	}
}
