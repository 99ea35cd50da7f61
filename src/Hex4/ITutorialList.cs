/*
 * Looks up a tutorial by level name; entries are refreshed from JSON.
 */
namespace Alsanor.Hex4
{
	public interface ITutorialList : IUpdateable
	{
		ITutorial GetTutorial(string levelName);
	}
}
