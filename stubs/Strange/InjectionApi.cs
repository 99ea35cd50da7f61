// Stand-in for StrangeIoC (strange.extensions.injector.api): the binding and injection interfaces the game's commands and models call.
using System;

namespace strange.extensions.injector.api
{
	/// <summary>
	/// One context's type-to-object map. A lookup that this binder cannot answer goes on to the
	/// bindings that any context published with CrossContext().
	/// </summary>
	public interface IInjectionBinder
	{
		IInjector injector { get; }

		/// <summary>
		/// Returns this binder's binding for T, creating it when there is none, so that a second
		/// Bind of the same type changes the first binding rather than adding another.
		/// </summary>
		IInjectionBinding Bind<T>();
		IInjectionBinding Bind(Type key);

		/// <summary>The binding that GetInstance would use (this context first, then cross-context), or null.</summary>
		IInjectionBinding GetBinding<T>();
		IInjectionBinding GetBinding(Type key);

		/// <summary>Throws InjectionException naming the type when nothing is bound to it.</summary>
		T GetInstance<T>();
		object GetInstance(Type key);

		void Unbind<T>();
		void Unbind(Type key);
	}

	public interface IInjectionBinding
	{
		Type key { get; }
		bool isSingleton { get; }
		bool isCrossContext { get; }

		/// <summary>Creates (and injects) a T, or one shared T after ToSingleton().</summary>
		IInjectionBinding To<T>();
		IInjectionBinding To(Type type);

		/// <summary>Always answers this very object; it is not injected.</summary>
		IInjectionBinding To(object value);
		IInjectionBinding ToValue(object value);

		/// <summary>One instance for everyone who asks; with no To, the key type itself is made.</summary>
		IInjectionBinding ToSingleton();

		/// <summary>Publishes the binding to every context: the same singleton or value everywhere.</summary>
		IInjectionBinding CrossContext();
	}

	public interface IInjector
	{
		/// <summary>
		/// Fills the object's [Inject] properties and fields by their declared types, then runs its
		/// [PostConstruct] methods. Returns the object.
		/// </summary>
		object Inject(object target);
	}

	public class InjectionException : Exception
	{
		public InjectionException(string message) : base(message) { }
		public InjectionException(string message, Exception inner) : base(message, inner) { }
	}
}
