/*
 * Reports the build environment, read once from a BuildEnvironmentConfig resource, and adds it as
 * a numeric "env" tracking parameter.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{
	public static class BuildEnvironmentService
	{
		public class TrackingParameterProvider : Alsanor.Tracking.Parameters.IParameterProvider
		{
            public void AddParametersTo(System.Collections.Generic.Dictionary<string, object> data)
            {
				// Production maps to 0, CI to 1 and Staging to 2; Unknown and any other value keep
				// 4.
				var i = 4;
				switch (BuildEnvironmentService.type) {
				case BuildEnvironmentTypeId.Unknown:
					break;
				case BuildEnvironmentTypeId.CI:
					i = 1;
					break;
				case BuildEnvironmentTypeId.Staging:
					i = 2;
					break;
				case BuildEnvironmentTypeId.Production:
					i = 0;
					break;
				}
				data["env"] = i;
            }
		}

		static BuildEnvironmentTypeId _type;
		static bool _checkedRessources = false;

		public static BuildEnvironmentTypeId type
		{
			get
			{
				if (!_checkedRessources)
				{
					// Set before loading, so a failed load is not retried and _type keeps its
					// default. A missing resource makes config null; the member access then
					// throws, and the exception is caught and logged.
					_checkedRessources = true;
					try
					{
						var config = Resources.Load<BuildEnvironmentConfig>("BuildEnvironmentConfig");
						BuildEnvironmentService._type = config.buildEnvironment;
						Log.Info("BUILD ENVIRONMENT : " + _type);
					}
					catch (Exception exp)
					{
						Log.Error("BUILD ENVIRONMENT : COULD NOT READ FROM RESOURCES " + exp, String.Empty);
                    }
				}

				return _type;
			}
		}
	}
}
