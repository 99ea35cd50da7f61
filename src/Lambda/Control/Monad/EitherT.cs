using System;

namespace Alsanor.Lambda.Control.Monad
{
	/// <summary>
	/// Either a left or a right value, never both; read through Match or Either.From.
	/// </summary>
	public sealed class Either<TLeft, TRight>
	{
		private readonly TLeft _left;
		private readonly TRight _right;

		public bool IsLeft { get; private set; }

		internal Either(TLeft left, TRight right, bool isLeft)
		{
			_left = left;
			_right = right;
			IsLeft = isLeft;
		}

		public TResult Match<TResult>(Func<TLeft, TResult> onLeft, Func<TRight, TResult> onRight)
		{
			return IsLeft ? onLeft(_left) : onRight(_right);
		}

		public override string ToString()
		{
			return IsLeft ? "Left(" + _left + ")" : "Right(" + _right + ")";
		}
	}
}
