using System.Collections.Generic;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Values one mediator leaves for another, e.g. "AllAwardType" or "LastDiceItem".
	/// </summary>
	public class CommonArgs : ICommonArgs
	{
		public CommonArgs()
		{
			args = new Dictionary<string, object>();
		}

		public Dictionary<string, object> args { get; set; }

		/// <summary>
		/// A second value under the same key replaces the first.
		/// </summary>
		public void AddArg(string key, object value)
		{
			args[key] = value;
		}

		/// <summary>
		/// Gives null for a key that was never added (or was already popped).
		/// </summary>
		public object PopArg(string key)
		{
			object value;
			if (!args.TryGetValue(key, out value))
			{
				return null;
			}
			args.Remove(key);
			return value;
		}

		public void Reset()
		{
			args.Clear();
		}
	}
}
