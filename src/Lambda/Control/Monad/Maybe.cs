namespace Alsanor.Lambda.Control.Monad
{
	/// <summary>
	/// Makes and reads Maybe&lt;T&gt;. A null maybe reads as nothing.
	/// </summary>
	public static class Maybe
	{
		public static Maybe<T> Return<T>(T value)
		{
			return new Maybe<T>(value, true);
		}

		public static Maybe<T> Nothing<T>()
		{
			return new Maybe<T>(default(T), false);
		}

		public static T ValueOr<T>(Maybe<T> maybe, T defaultValue)
		{
			return maybe == null ? defaultValue : maybe.ValueOr(defaultValue);
		}
	}
}
