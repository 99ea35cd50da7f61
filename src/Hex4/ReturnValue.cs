namespace Alsanor.Hex4
{
	/// <summary>
	/// A box that a signal or command fills, so that the sender can read the result after the
	/// dispatch: new ReturnValue&lt;bool&gt;() goes out with value false, a listener sets value.
	/// </summary>
	public class ReturnValue<T>
	{
		public T value;

		public ReturnValue()
		{
		}

		public ReturnValue(T value)
		{
			this.value = value;
		}

		public override string ToString()
		{
			return value == null ? "null" : value.ToString();
		}
	}
}
