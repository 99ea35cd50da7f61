/*
 * Lists three music stream ids: WorldMap is 0, Game is 1, Story is 2.
 */
namespace Alsanor.Hex4
{
    public enum MusicStreamId
    {
        WorldMap, Game, Story
    }
}
