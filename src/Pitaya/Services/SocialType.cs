namespace Pitaya.Services
{
	/// <summary>
	/// Where a share or an invite goes. None (0) is no network chosen.
	/// </summary>
	public enum SocialType
	{
		None,
		Facebook,
		Twitter,
		Line
	}
}
