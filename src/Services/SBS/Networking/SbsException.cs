using System;

namespace Alsanor.Services.SBS.Networking
{
	/// <summary>
	/// A backend request that did not get an answer: no server connected, or the server's error.
	/// </summary>
	public class SbsException : Exception
	{
		public SbsException(string message) : base(message)
		{
		}

		public SbsException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
