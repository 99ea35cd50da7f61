/*
 * Runs its systems in insertion order on each Update while running. When a run leaves every
 * system's collection empty, it sets a flag; the next Update then calls Finish instead of
 * executing, so finishing comes one frame after going idle. Enter stores the type in a static
 * field shared by all phases and then starts the phase.
 */
using System.Collections.Generic;
using Entitas;

namespace Alsanor.Hex4
{
	public class Phase : IPhase
	{

		protected bool _shouldFinish;

		protected LinkedList<IHex4System> _systems = new LinkedList<IHex4System>();
        private static PhaseType typeName;
		public bool isRunning { get; private set; }

		public IPhase Add(IHex4System system)
		{
			_systems.AddLast(system);
			return this;
		}
		
		public IPhase Remove(IHex4System system)
		{
			_systems.Remove(system);
			return this;
		}

		public virtual void Enter(PhaseType type)
		{
            typeName = type;
			Start();
		}

		public virtual void Start()
		{
			isRunning = true;
		}

		public virtual void Update()
		{
			if (this.isRunning)
			{
				this.Run();
			}
		}

		protected virtual void Run()
		{
			if (_shouldFinish)
			{
				// The flag is cleared and isRunning stays true, so later Updates execute the
				// systems again unless Stop is called.
				_shouldFinish = false;
				this.Finish();
			}
			else
			{
				foreach (IHex4System system in _systems)
				{
					system.Execute();
				}

				// skip the first frame of processing and check next frame
				if (_systems.Count > 0 && this.IsEmpty())
				{
					this._shouldFinish = true;
				}
			}
		}

		public virtual void Stop()
		{
			isRunning = false;
		}

		public virtual void Finish()
		{}

		protected bool IsEmpty()
		{
			bool isEmpty = true;

			foreach(IHex4System system in _systems)
			{
				if (!system.isEmpty)
				{
					isEmpty = false;
					break;
				}
			}

			return isEmpty;
		}
	}
}
