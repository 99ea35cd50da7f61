using System.Collections.Generic;

namespace Alsanor.Tracking.Parameters
{
	/// <summary>
	/// Adds its parameters to every tracking event before it is sent.
	/// </summary>
	public interface IParameterProvider
	{
		void AddParametersTo(Dictionary<string, object> data);
	}
}
