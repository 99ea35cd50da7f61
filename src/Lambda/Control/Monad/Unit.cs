namespace Alsanor.Lambda.Control.Monad
{
	/// <summary>
	/// The one value of a function that returns nothing, so that it can be a Func's result.
	/// </summary>
	public sealed class Unit
	{
		public static readonly Unit Default = new Unit();

		private Unit()
		{
		}

		public override string ToString()
		{
			return "()";
		}
	}
}
