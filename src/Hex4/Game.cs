/*
 * Carries one settable loaded flag for the game.
 */
namespace Alsanor.Hex4
{
	public class Game : IGame
	{
		public Game (){}
		
		public bool loaded { get; set; }
    }
}
