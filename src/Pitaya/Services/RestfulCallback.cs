namespace Pitaya.Services
{
	/// <summary>
	/// Gets the game server's answer to one request as JSON text.
	/// </summary>
	public delegate void RestfulCallback(string json);
}
