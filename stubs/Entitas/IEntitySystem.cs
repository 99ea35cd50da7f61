// Stand-in for Entitas (ECS): a system that is run once per frame by its owner (the game's phases).
namespace Entitas
{
    public interface IEntitySystem
    {
        void Execute();
    }
}
