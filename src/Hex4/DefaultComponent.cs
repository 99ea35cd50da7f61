/*
 * Shared component: instance always returns the one DefaultComponent created by the static
 * initializer.
 */
using Entitas;

namespace Alsanor.Hex4
{
    public class DefaultComponent : IComponent
    {
		public DefaultComponent() : base() {}

		private static readonly IComponent _instance = new DefaultComponent();
		public static IComponent instance
		{
			get {
				return _instance;
			}
		}
    }
}
