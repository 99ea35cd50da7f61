// Stand-in for StrangeIoC (strange.extensions.injector.impl): a small working injection binder and injector, written from the game's calls.
using System;
using System.Collections.Generic;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
	/// <summary>
	/// One context's bindings. Lookups go to this binder first, then to the cross-context binder
	/// that all contexts of one root share (bindings published with CrossContext()).
	/// </summary>
	public class InjectionBinder : IInjectionBinder
	{
		private readonly Dictionary<Type, InjectionBinding> _bindings = new Dictionary<Type, InjectionBinding>();
		private readonly Injector _injector;

		/// <summary>Used in error messages, e.g. the context's class name.</summary>
		public string name { get; private set; }

		/// <summary>The shared binder holding every CrossContext binding; null for that binder itself.</summary>
		public InjectionBinder crossContextBinder { get; private set; }

		public InjectionBinder(string name, InjectionBinder crossContextBinder)
		{
			this.name = name;
			this.crossContextBinder = crossContextBinder;
			_injector = new Injector(this);
		}

		/// <summary>The injector, with the extra calls the command binder uses.</summary>
		public Injector injector { get { return _injector; } }

		IInjector IInjectionBinder.injector { get { return _injector; } }

		public IInjectionBinding Bind<T>()
		{
			return Bind(typeof(T));
		}

		public IInjectionBinding Bind(Type key)
		{
			if (key == null) throw new ArgumentNullException("key");
			lock (_bindings)
			{
				InjectionBinding binding;
				if (!_bindings.TryGetValue(key, out binding))
				{
					binding = new InjectionBinding(key, this);
					_bindings[key] = binding;
				}
				return binding;
			}
		}

		public IInjectionBinding GetBinding<T>()
		{
			return GetBinding(typeof(T));
		}

		public IInjectionBinding GetBinding(Type key)
		{
			return Find(key);
		}

		public T GetInstance<T>()
		{
			return (T)GetInstance(typeof(T));
		}

		public object GetInstance(Type key)
		{
			InjectionBinding binding = Find(key);
			if (binding == null)
			{
				throw new InjectionException("Nothing is bound to " + Describe(key) + " in " + name
					+ " (neither in this context nor CrossContext).");
			}
			return binding.Resolve();
		}

		public void Unbind<T>()
		{
			Unbind(typeof(T));
		}

		public void Unbind(Type key)
		{
			InjectionBinding binding;
			lock (_bindings)
			{
				if (!_bindings.TryGetValue(key, out binding)) return;
				_bindings.Remove(key);
			}
			if (binding.isCrossContext && crossContextBinder != null)
			{
				crossContextBinder.RemoveIfSame(binding);
			}
		}

		/// <summary>Drops every binding this binder published to the cross-context binder.</summary>
		public void UnpublishAll()
		{
			if (crossContextBinder == null) return;
			List<InjectionBinding> mine;
			lock (_bindings)
			{
				mine = new List<InjectionBinding>(_bindings.Values);
			}
			foreach (InjectionBinding binding in mine)
			{
				if (binding.isCrossContext) crossContextBinder.RemoveIfSame(binding);
			}
		}

		internal void Publish(InjectionBinding binding)
		{
			if (crossContextBinder == null)
			{
				throw new InjectionException("CrossContext() on " + Describe(binding.key) + " in " + name
					+ ": this binder has no cross-context binder.");
			}
			lock (crossContextBinder._bindings)
			{
				crossContextBinder._bindings[binding.key] = binding;
			}
		}

		private void RemoveIfSame(InjectionBinding binding)
		{
			lock (_bindings)
			{
				InjectionBinding current;
				if (_bindings.TryGetValue(binding.key, out current) && current == binding)
				{
					_bindings.Remove(binding.key);
				}
			}
		}

		/// <summary>A type's name as C# writes it, e.g. System.Collections.Generic.List&lt;Int32&gt;.</summary>
		public static string Describe(Type type)
		{
			if (!type.IsGenericType) return type.FullName ?? type.Name;
			string name = type.GetGenericTypeDefinition().FullName ?? type.Name;
			name = name.Substring(0, name.IndexOf('`'));
			var args = new List<string>();
			foreach (Type arg in type.GetGenericArguments()) args.Add(arg.Name);
			return name + "<" + string.Join(", ", args) + ">";
		}

		private InjectionBinding FindLocal(Type key)
		{
			lock (_bindings)
			{
				InjectionBinding binding;
				return _bindings.TryGetValue(key, out binding) ? binding : null;
			}
		}

		private InjectionBinding Find(Type key)
		{
			InjectionBinding binding = FindLocal(key);
			if (binding == null && crossContextBinder != null)
			{
				binding = crossContextBinder.FindLocal(key);
			}
			return binding;
		}
	}

	/// <summary>
	/// What one type resolves to: a fixed value, a new object each time, or one shared object.
	/// Objects it makes are injected through the binder that made the binding, so a cross-context
	/// singleton is built from its owner context's bindings whichever context asks first.
	/// </summary>
	public class InjectionBinding : IInjectionBinding
	{
		private readonly InjectionBinder _owner;
		private Type _type;
		private bool _hasValue;
		private object _value;
		private object _instance;

		public InjectionBinding(Type key, InjectionBinder owner)
		{
			this.key = key;
			_owner = owner;
		}

		public Type key { get; private set; }
		public bool isSingleton { get; private set; }
		public bool isCrossContext { get; private set; }

		public IInjectionBinding To<T>()
		{
			return To(typeof(T));
		}

		public IInjectionBinding To(Type type)
		{
			if (type == null) throw new ArgumentNullException("type");
			if (!key.IsAssignableFrom(type))
			{
				throw new InjectionException("Cannot bind " + InjectionBinder.Describe(key) + " to " + InjectionBinder.Describe(type)
					+ ": it is not a " + key.Name + ".");
			}
			lock (this)
			{
				if (_type != type || _hasValue)
				{
					_type = type;
					_hasValue = false;
					_value = null;
					_instance = null;
				}
			}
			return this;
		}

		public IInjectionBinding To(object value)
		{
			return ToValue(value);
		}

		public IInjectionBinding ToValue(object value)
		{
			if (value != null && !key.IsInstanceOfType(value))
			{
				throw new InjectionException("Cannot bind " + InjectionBinder.Describe(key) + " to a value of type "
					+ value.GetType().FullName + ".");
			}
			lock (this)
			{
				_type = null;
				_hasValue = true;
				_value = value;
				_instance = null;
			}
			return this;
		}

		public IInjectionBinding ToSingleton()
		{
			isSingleton = true;
			return this;
		}

		public IInjectionBinding CrossContext()
		{
			isCrossContext = true;
			_owner.Publish(this);
			return this;
		}

		public object Resolve()
		{
			if (_hasValue) return _value;

			Type type = _type;
			if (type == null && isSingleton) type = key;
			if (type == null)
			{
				throw new InjectionException(InjectionBinder.Describe(key) + " is bound in " + _owner.name
					+ " but to nothing: call To<>(), To(value) or ToSingleton() on its binding.");
			}

			if (!isSingleton)
			{
				return _owner.injector.Create(type);
			}

			lock (this)
			{
				if (_instance == null)
				{
					// Stored before it is injected, so that two singletons that inject each other
					// both resolve.
					_instance = _owner.injector.Construct(type);
					try
					{
						_owner.injector.Inject(_instance);
					}
					catch
					{
						_instance = null;
						throw;
					}
				}
				return _instance;
			}
		}
	}
}
