/*
 * Component pairing a buff integer with a skill flag, both zeroed in the constructor.
 */
namespace Alsanor.Hex4
{
	public class BuffArg : Hex4Component
	{
		public int buff;
		public bool isSkill;

		public BuffArg()
		{
			this.buff = 0;
			this.isSkill = false;
		}
	}
}
