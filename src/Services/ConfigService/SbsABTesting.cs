using Alsanor.Services.ConfigService.ABTesting;

namespace Alsanor.Services.ConfigService
{
	/// <summary>
	/// The player's A/B test groups as the last config answer gave them; null while none came.
	/// </summary>
	public class SbsABTesting : ISbsABTesting
	{
		private readonly SbsConfigLoader _loader;

		public SbsABTesting(SbsConfigLoader loader)
		{
			_loader = loader;
		}

		public string trackingData
		{
			get { return _loader.abTestTrackingData; }
		}

		public string abTestGroups
		{
			get { return _loader.abTestGroups; }
		}
	}
}
