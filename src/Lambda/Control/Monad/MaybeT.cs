namespace Alsanor.Lambda.Control.Monad
{
	/// <summary>
	/// A value or nothing, without using null for nothing. Made through Maybe.Return and
	/// Maybe.Nothing; read through Maybe.ValueOr.
	/// </summary>
	public sealed class Maybe<T>
	{
		private readonly T _value;

		public bool HasValue { get; private set; }

		internal Maybe(T value, bool hasValue)
		{
			_value = value;
			HasValue = hasValue;
		}

		public T ValueOr(T defaultValue)
		{
			return HasValue ? _value : defaultValue;
		}

		public override string ToString()
		{
			return HasValue ? "Just(" + _value + ")" : "Nothing";
		}
	}
}
