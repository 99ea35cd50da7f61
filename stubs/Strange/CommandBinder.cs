// Stand-in for StrangeIoC (strange.extensions.command.impl): a small working signal-to-command binder, written from the game's calls.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.injector.impl;
using strange.extensions.signal.impl;

namespace strange.extensions.command.impl
{
	public class CommandBinder : ICommandBinder
	{
		private readonly Dictionary<Type, CommandBinding> _bindings = new Dictionary<Type, CommandBinding>();

		public CommandBinder(InjectionBinder injectionBinder)
		{
			this.injectionBinder = injectionBinder;
		}

		public InjectionBinder injectionBinder { get; private set; }

		public ICommandBinding Bind<TSignal>()
		{
			return Bind(typeof(TSignal));
		}

		public ICommandBinding Bind(Type signalType)
		{
			if (!typeof(BaseSignal).IsAssignableFrom(signalType))
			{
				throw new ArgumentException("commandBinder.Bind: " + signalType.FullName + " is not a signal.");
			}
			lock (_bindings)
			{
				CommandBinding binding;
				if (_bindings.TryGetValue(signalType, out binding)) return binding;

				// The signal instance is whatever this context injects for the type: a CrossContext
				// singleton from another context, one bound here, or one bound here now.
				if (injectionBinder.GetBinding(signalType) == null)
				{
					injectionBinder.Bind(signalType).ToSingleton();
				}
				var signal = (BaseSignal)injectionBinder.GetInstance(signalType);
				signal.AddListener(ReactTo);

				binding = new CommandBinding(signalType);
				_bindings[signalType] = binding;
				return binding;
			}
		}

		public void ReactTo(BaseSignal signal, object[] values)
		{
			CommandBinding binding;
			lock (_bindings)
			{
				if (!_bindings.TryGetValue(signal.GetType(), out binding)) return;
			}
			Type[] commands = binding.Commands();
			if (commands.Length == 0) return;

			// The signal's values go to the commands' [Inject] members of the same declared type.
			var byType = new Dictionary<Type, object>();
			Type[] types = signal.GetTypes();
			for (int i = 0; i < types.Length; i++)
			{
				byType[types[i]] = byType.ContainsKey(types[i]) ? Injector.Ambiguous : values[i];
			}
			new CommandSequence(this, binding, commands, byType).Next();
		}

		internal Command Take(CommandBinding binding, Type type)
		{
			Command command = binding.TakePooled(type) ?? (Command)injectionBinder.injector.Construct(type);
			command.injectionBinder = injectionBinder;
			command.commandBinder = this;
			return command;
		}
	}

	public class CommandBinding : ICommandBinding
	{
		private readonly List<Type> _commands = new List<Type>();
		private readonly Dictionary<Type, Stack<Command>> _pool = new Dictionary<Type, Stack<Command>>();

		public CommandBinding(Type key)
		{
			this.key = key;
		}

		public Type key { get; private set; }

		/// <summary>True after Pooled(): every command of this chain is reused once it has finished.</summary>
		public bool isPooled { get; private set; }

		public ICommandBinding To<TCommand>()
		{
			return To(typeof(TCommand));
		}

		public ICommandBinding To(Type commandType)
		{
			if (!typeof(Command).IsAssignableFrom(commandType) || commandType.IsAbstract)
			{
				throw new ArgumentException("Cannot bind " + key.Name + " to " + commandType.FullName + ": not a concrete Command.");
			}
			lock (_commands) _commands.Add(commandType);
			return this;
		}

		public ICommandBinding Pooled()
		{
			isPooled = true;
			return this;
		}

		internal Type[] Commands()
		{
			lock (_commands) return _commands.ToArray();
		}

		internal Command TakePooled(Type type)
		{
			lock (_pool)
			{
				Stack<Command> free;
				return _pool.TryGetValue(type, out free) && free.Count > 0 ? free.Pop() : null;
			}
		}

		internal void Finished(Command command)
		{
			command.sequence = null;
			if (!isPooled) return;
			lock (_pool)
			{
				Stack<Command> free;
				if (!_pool.TryGetValue(command.GetType(), out free))
				{
					free = new Stack<Command>();
					_pool[command.GetType()] = free;
				}
				free.Push(command);
			}
		}
	}

	/// <summary>One run of a chain for one dispatch: the commands in order, waiting at each Retain.</summary>
	internal class CommandSequence
	{
		private readonly CommandBinder _binder;
		private readonly CommandBinding _binding;
		private readonly Type[] _commands;
		private readonly Dictionary<Type, object> _values;
		private int _next;

		public CommandSequence(CommandBinder binder, CommandBinding binding, Type[] commands, Dictionary<Type, object> values)
		{
			_binder = binder;
			_binding = binding;
			_commands = commands;
			_values = values;
		}

		public void Next()
		{
			while (_next < _commands.Length)
			{
				Command command = _binder.Take(_binding, _commands[_next++]);
				command.sequence = this;
				_binder.injectionBinder.injector.Inject(command, _values);

				command.executing = true;
				try
				{
					command.Execute();
				}
				catch
				{
					command.sequence = null;
					throw;
				}
				finally
				{
					command.executing = false;
				}
				// A retained command always holds back the rest of the chain here, until its
				// Release(). In StrangeIoC that happens only for bindings marked InSequence();
				// otherwise the later commands run at once, and Retain() only keeps the retained
				// command alive.
				if (command.retain) return;
				_binding.Finished(command);
			}
		}

		public void Released(Command command)
		{
			_binding.Finished(command);
			Next();
		}
	}
}
