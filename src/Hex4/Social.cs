namespace Alsanor.Hex4
{
	/// <summary>
	/// Holds whether the play-with-friends offer is shown; the intro, story and world map read and
	/// set it.
	/// </summary>
	public class Social : ISocial
	{
		public bool showPlayWithFriends { get; set; }
	}
}
