// Stand-in for StrangeIoC (global [Inject] and [PostConstruct] attributes): the game marks injected properties and after-injection methods with these.
using System;

/// <summary>
/// Marks a property (or field) that the injector fills when the binder makes or injects the object.
/// The value is looked up by the member's declared type.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
public class InjectAttribute : Attribute
{
}

/// <summary>
/// Marks a method the injector calls once all [Inject] members of the object are filled.
/// </summary>
[AttributeUsage(AttributeTargets.Method, Inherited = true)]
public class PostConstructAttribute : Attribute
{
}
