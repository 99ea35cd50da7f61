// Stand-in for Entitas (ECS): the marker interface that every component class implements.
namespace Entitas
{
    public interface IComponent
    {
    }
}
