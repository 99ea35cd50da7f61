/*
 * Declares one read-write bool, showPlayWithFriends.
 */
namespace Alsanor.Hex4
{
	public interface ISocial 
	{
		bool showPlayWithFriends { get; set; }

	}


}
