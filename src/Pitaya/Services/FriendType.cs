namespace Pitaya.Services
{
	/// <summary>
	/// Which friend list getFriendList asks for: every friend, or those the player invited.
	/// </summary>
	public enum FriendType
	{
		AllFriend,
		InvitedFriend
	}
}
