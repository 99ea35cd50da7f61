namespace Pitaya
{
	/// <summary>
	/// State shared by the game-server code. DataError is set when the saved user data failed to
	/// load (AppCommands), so that nothing overwrites the server copy; IntroMediator reads it.
	/// </summary>
	public static class PitayaUtils
	{
		public static bool DataError { get; set; }
	}
}
