namespace Alsanor.Services.SBS.Networking
{
	/// <summary>
	/// What the backend clients remember of earlier answers: the version tags (etags) that
	/// SbsClient sends so the backend can answer "not modified". Clear forgets them, so the next
	/// requests get full answers (SbsCoreService clears it in safe mode and on Reset).
	/// </summary>
	public static class RequestCache
	{
		public static void Clear()
		{
			SbsClient.ClearRequestCache();
		}
	}
}
