/*
 * Holds the callbacks for session start and end, along with the providers that supply tracking
 * parameters.
 */
using System;
using System.Collections.Generic;

using Alsanor.Tracking.Parameters;

namespace Alsanor.Tracking
{
    public class TrackingConfiguration
    {
        public SessionTracker.SessionStartCallback onSessionStart;
        public Action<Dictionary<string, object>> onSessionEnd;
        /// <summary>
        /// Starts as an empty list, so it is not null after construction. Subclasses and code in
        /// the same assembly can reach it.
        /// </summary>
        protected internal List<IParameterProvider> parameterProviders = new List<IParameterProvider>();
    }
}
