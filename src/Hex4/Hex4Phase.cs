/*
 * Phase whose Finish dispatches the onFinish signal only when one is set.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Hex4
{
	public class Hex4Phase : Phase
	{

		public Signal onFinish  { get; set; }

		public override void Finish()
		{
			if(onFinish != null) onFinish.Dispatch();
		}
	}

}
