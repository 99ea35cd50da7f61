// Stand-in for StrangeIoC (strange.extensions.injector.impl): fills [Inject] members and runs [PostConstruct] methods.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
	public class Injector : IInjector
	{
		private const int MaxDepth = 64;

		[ThreadStatic]
		private static List<Type> _making;

		private static readonly Dictionary<Type, Plan> _plans = new Dictionary<Type, Plan>();

		/// <summary>
		/// Stands for a type that a signal carries more than once: a command that injects that type
		/// cannot be told which value it gets, and injecting it throws.
		/// </summary>
		internal static readonly object Ambiguous = new object();

		private readonly InjectionBinder _binder;

		public Injector(InjectionBinder binder)
		{
			_binder = binder;
		}

		public object Inject(object target)
		{
			return Inject(target, null);
		}

		/// <summary>
		/// Like Inject, but a member whose declared type is a key of <paramref name="values"/> gets
		/// that value instead of asking the binder (a signal's values for its commands).
		/// </summary>
		public object Inject(object target, IDictionary<Type, object> values)
		{
			if (target == null) throw new ArgumentNullException("target");
			Plan plan = GetPlan(target.GetType());

			foreach (MemberInfo member in plan.members)
			{
				Type type = MemberType(member);
				object value;
				if (values == null || !values.TryGetValue(type, out value))
				{
					try
					{
						value = Resolve(type);
					}
					catch (InjectionException e)
					{
						throw new InjectionException("Injecting " + InjectionBinder.Describe(target.GetType()) + "." + member.Name
							+ " (" + type.Name + ") in " + _binder.name + ": " + e.Message, e);
					}
				}
				if (value == Ambiguous)
				{
					throw new InjectionException("Injecting " + InjectionBinder.Describe(target.GetType()) + "." + member.Name
						+ ": the signal carries more than one " + type.Name + ", so it cannot be injected by type.");
				}
				SetMember(target, member, value);
			}

			foreach (MethodInfo method in plan.postConstructs)
			{
				try
				{
					method.Invoke(target, null);
				}
				catch (TargetInvocationException e)
				{
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
			return target;
		}

		/// <summary>Makes a new object of the type and injects it.</summary>
		public object Create(Type type)
		{
			return Inject(Construct(type), null);
		}

		/// <summary>Makes a new object of the type through its parameterless constructor, not injected.</summary>
		public object Construct(Type type)
		{
			if (type.IsInterface || type.IsAbstract)
			{
				throw new InjectionException("Cannot create " + InjectionBinder.Describe(type) + ": it is an interface or abstract class. "
					+ "Bind it To<SomeClass>() or To(value).");
			}
			if (!type.IsValueType && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
				null, Type.EmptyTypes, null) == null)
			{
				throw new InjectionException("Cannot create " + InjectionBinder.Describe(type) + ": it has no parameterless constructor. "
					+ "Bind it To(value) instead.");
			}
			try
			{
				return Activator.CreateInstance(type, true);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				return null;
			}
		}

		private object Resolve(Type type)
		{
			if (_making == null) _making = new List<Type>();
			if (_making.Count >= MaxDepth)
			{
				List<string> names = _making.ConvertAll(t => t.Name);
				throw new InjectionException("Injection nested too deep, probably a cycle of non-singletons: "
					+ string.Join(" -> ", names));
			}
			_making.Add(type);
			try
			{
				return _binder.GetInstance(type);
			}
			finally
			{
				_making.RemoveAt(_making.Count - 1);
			}
		}

		private static Type MemberType(MemberInfo member)
		{
			PropertyInfo property = member as PropertyInfo;
			return property != null ? property.PropertyType : ((FieldInfo)member).FieldType;
		}

		private static void SetMember(object target, MemberInfo member, object value)
		{
			try
			{
				PropertyInfo property = member as PropertyInfo;
				if (property != null) property.SetValue(target, value);
				else ((FieldInfo)member).SetValue(target, value);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		private static Plan GetPlan(Type type)
		{
			lock (_plans)
			{
				Plan plan;
				if (!_plans.TryGetValue(type, out plan))
				{
					plan = new Plan(type);
					_plans[type] = plan;
				}
				return plan;
			}
		}

		/// <summary>The [Inject] members and [PostConstruct] methods of one class, base classes first.</summary>
		private class Plan
		{
			public readonly List<MemberInfo> members = new List<MemberInfo>();
			public readonly List<MethodInfo> postConstructs = new List<MethodInfo>();

			public Plan(Type type)
			{
				var chain = new List<Type>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);

				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				var seenMethods = new HashSet<MethodInfo>();
				foreach (Type t in chain)
				{
					foreach (PropertyInfo property in t.GetProperties(flags))
					{
						if (!property.IsDefined(typeof(InjectAttribute), true)) continue;
						if (property.SetMethod == null)
						{
							throw new InjectionException(t.FullName + "." + property.Name + " has [Inject] but no setter.");
						}
						members.Add(property);
					}
					foreach (FieldInfo field in t.GetFields(flags))
					{
						if (field.IsDefined(typeof(InjectAttribute), true)) members.Add(field);
					}
					foreach (MethodInfo method in t.GetMethods(flags))
					{
						if (!method.IsDefined(typeof(PostConstructAttribute), true)) continue;
						if (method.GetParameters().Length != 0)
						{
							throw new InjectionException(t.FullName + "." + method.Name + " has [PostConstruct] but takes parameters.");
						}
						// An override and the method it overrides run once.
						if (seenMethods.Add(method.GetBaseDefinition())) postConstructs.Add(method);
					}
				}
			}
		}
	}
}
