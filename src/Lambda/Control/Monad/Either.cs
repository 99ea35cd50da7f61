using System;

namespace Alsanor.Lambda.Control.Monad
{
	/// <summary>
	/// Makes and reads Either&lt;TLeft, TRight&gt;.
	/// </summary>
	public static class Either
	{
		public static Either<TLeft, TRight> Left<TLeft, TRight>(TLeft value)
		{
			return new Either<TLeft, TRight>(value, default(TRight), true);
		}

		public static Either<TLeft, TRight> Right<TLeft, TRight>(TRight value)
		{
			return new Either<TLeft, TRight>(default(TLeft), value, false);
		}

		/// <summary>
		/// Runs onLeft or onRight, whichever side the value holds, and returns its result.
		/// </summary>
		public static TResult From<TLeft, TRight, TResult>(Either<TLeft, TRight> either, Func<TLeft, TResult> onLeft, Func<TRight, TResult> onRight)
		{
			return either.Match(onLeft, onRight);
		}
	}
}
