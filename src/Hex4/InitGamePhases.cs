using System.Collections.Generic;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Gives every PhaseType its phase: the systems it runs each frame and the signal it sends
	/// when they have all run out of work (Phase.Run; a phase without systems never finishes by
	/// itself). The move runs through the phases like this:
	/// ReceivingInput (the player's input; no finish signal)
	/// -> RenderSnappingIn (the swap) -> CheckSwappingSignal -> RenderSnappingBack -> EnterReceivingInputSignal
	///    or HandleItems -> EnterScoringSignal -> Scoring -> EnterRenderDissolvingSignal
	/// -> RenderDissolving -> EnterCleanUpSignal -> CleaningUp -> HandleRefillingSignal
	/// -> (AdjustRefilledColors -> EnterRenderRefillingSignal) -> RenderRefilling -> FindAndDissolveCombosSignal(false)
	/// -> ... HandleEndOfMove -> PrepareNextMove -> TurnEndActions -> EnterReceivingInputSignal.
	/// The Enter* commands enter their phase. The views' systems (add views, positions, layers,
	/// item events, moves, sounds) run in every phase that runs systems; a headless game has no
	/// views, so it leaves out RenderItemEventsSystem, whose events wait for a view.
	/// </summary>
	public class InitGamePhases : Command
	{
		[Inject]
		public IGamePhases phases { get; set; }

		[Inject]
		public IContextView contextView { get; set; }

		private List<IHex4System> _render;
		private List<IHex4System> _handleItems;
		private List<IHex4System> _resolveDamage;

		public override void Execute()
		{
			CreateSystems();

			Add(PhaseType.None, null);
			Add(PhaseType.Ready, null);
			Add(PhaseType.Pausing, null);
			Add(PhaseType.Quitting, null);

			Add(PhaseType.RenderInitialBoard, null, _render);
			Add(PhaseType.ReceivingInput, null, _render);
			Add(PhaseType.ActivatingCompanion, null, _render);
			Add(PhaseType.ActivatingBoost, null, _render);

			Add(PhaseType.RenderSnappingIn, Get<CheckSwappingSignal>(), _render);
			Add(PhaseType.RenderSnappingBack, Get<EnterReceivingInputSignal>(), _render);

			Add(PhaseType.HandleItems, Get<EnterScoringSignal>(), _handleItems, _resolveDamage, _render);
			Add(PhaseType.ResolvingDamage, Get<EnterScoringSignal>(), _resolveDamage, _render);
			Add(PhaseType.Scoring, Get<EnterRenderDissolvingSignal>(), Systems(
				Make<ScoreItemSystem>(),
				Make<RegisterObjectivesSystem>(),
				Make<ChargingCompanionSystem>()), _render);
			Add(PhaseType.RenderDissolving, Get<EnterCleanUpSignal>(), _render);
			Add(PhaseType.CleaningUp, Get<HandleRefillingSignal>(), CleanUpSystems(), Systems(
				Make<CreateSuperGemsSystem>(),
				Make<RemoveDeadBossSystem>()), _render);
			Add(PhaseType.AdjustRefilledColors, Get<EnterRenderRefillingSignal>(), Systems(
				Make<AdjustRefilledColorsSystem>()), _render);
			// The refilled board may hold new combos (cascades); false: no player action led here.
			FindAndDissolveCombosSignal findAndDissolveCombos = injectionBinder.GetInstance<FindAndDissolveCombosSignal>();
			Add(PhaseType.RenderRefilling, Then(() => findAndDissolveCombos.Dispatch(false)), _render);
			Add(PhaseType.Merging, Get<EnterHandleItemsSignal>(), Systems(
				Make<DelayedMergingSystem>(),
				Make<CreateSuperGemsSystem>()), _render);

			Add(PhaseType.RenderResultingBoard, Get<PrepareNextMoveSignal>(), _render);
			Add(PhaseType.TurnEndActions, Get<EnterReceivingInputSignal>(), Systems(
				Make<RotateSystem>()), _render);

			Add(PhaseType.RenderBoostAnimation, Get<EnterHandleItemsSignal>(), _render);
			Add(PhaseType.BossAction, Get<PrepareNextMoveSignal>(), _render);
			Add(PhaseType.RenderMagneto, Get<HandleMagnetoAnimationDoneSignal>(), _render);

			Add(PhaseType.Winning, null, _render);
			Add(PhaseType.Losing, null, _render);

			// The last hurrah: HandleLastHurrahPhase picks the next of these phases each time one
			// of them has finished.
			Signal lastHurrahNext = Get<HandleLastHurrahPhaseSignal>();
			Add(PhaseType.LastHurrahRenderItemPlacing, lastHurrahNext, _render);
			Add(PhaseType.LastHurrahHandleItems, lastHurrahNext, _handleItems, _resolveDamage, _render);
			Add(PhaseType.LastHurrahRenderFireworks, lastHurrahNext, _render);
			Add(PhaseType.LastHurrahScoring, lastHurrahNext, Systems(
				Make<ScoreItemSystem>(),
				Make<RegisterObjectivesSystem>()), _render);
			Add(PhaseType.LastHurrahCleanUp, lastHurrahNext, CleanUpSystems(), _render);
		}

		private void CreateSystems()
		{
			bool headless = contextView is IHeadlessContextView;

			_render = Systems(
				Make<AddItemViewSystem>(),
				Make<DelayedAddItemViewSystem>(),
				Make<MoveSystem>(),
				Make<RenderPositionSystem>(),
				Inject(new RenderLayersSystem
				{
					cid = CId.BoardItemLayer,
					typeIds = new[] { CId.ViewComponent, CId.BoardItemLayer, CId.UpdateLayer }
				}),
				Make<RenderOpacitySystem>());
			if (!headless)
			{
				_render.Add(Make<RenderItemEventsSystem>());
			}
			_render.Add(Make<PlaySoundSystem>());
			_render.Add(Make<DelayingFinishingPhaseSystem>());
			// Last, once every other system of the frame has read the base delays.
			_render.Add(Make<RemoveItemEventsBaseDelaySystem>());

			_handleItems = Systems(
				Make<ActivateTriggeredSystem>(),
				Make<BulletShootingSystem>(),
				Make<BombShootingSystem>(),
				Make<CrossShootingSystem>(),
				Make<StarShootingSystem>(),
				Make<CannonShootingSystem>(),
				Make<ColorShootingSystem>(),
				Make<ColorExplodingSystem>(),
				Make<ColorSolvingSystem>(),
				Make<ColorSweepingSystem>(),
				Make<ExplodingSystem>());

			// The viral and magnet systems read Damage before ResolveDamageSystem clears it.
			_resolveDamage = Systems(
				Make<StopViralSpreadingSystem>(),
				Make<DeactivateMagnetSystem>(),
				Make<ResolveDamageSystem>(),
				Make<ResolveBossDamageSystem>(),
				Make<RemoveDeadBossSystem>());
		}

		/// <summary>RecycleSystem is the context's one instance (BindGameModels).</summary>
		private List<IHex4System> CleanUpSystems()
		{
			return Systems(
				Make<RemoveItemSystem>(),
				injectionBinder.GetInstance<RecycleSystem>());
		}

		private void Add(PhaseType type, Signal onFinish, params List<IHex4System>[] systemLists)
		{
			Hex4Phase phase = new Hex4Phase { onFinish = onFinish };
			foreach (List<IHex4System> systems in systemLists)
			{
				foreach (IHex4System system in systems)
				{
					phase.Add(system);
				}
			}
			phases.Add(type, phase);
		}

		private T Make<T>() where T : IHex4System, new()
		{
			return Inject(new T());
		}

		/// <summary>Systems are made here, not by the binder: injected, then their [PostConstruct] picks their entities.</summary>
		private T Inject<T>(T system) where T : IHex4System
		{
			injectionBinder.injector.Inject(system);
			return system;
		}

		private static List<IHex4System> Systems(params IHex4System[] systems)
		{
			return new List<IHex4System>(systems);
		}

		private T Get<T>() where T : Signal
		{
			return injectionBinder.GetInstance<T>();
		}

		/// <summary>A finish signal that runs the action (for a next step whose signal carries a value).</summary>
		private static Signal Then(System.Action action)
		{
			Signal signal = new Signal();
			signal.AddListener(action);
			return signal;
		}
	}
}
