/*
 * Registers each view interface with the mediator class to pair with it, covering the game
 * context, board, companion, boosts, tutorial, character and arrow views.
 */
using UnityEngine;
using strange.extensions.command.impl;
using Alsanor.Strange.Mediators;
using Alsanor.Hex4;

namespace Alsanor.Hex4 {
	/// <summary>
	/// Binds IView-implementing view classes to IMediator-implementing mediator classes.
	/// </summary>
public class BindGameMediators : Command {

	/// <summary>
	/// IMediatorMapping is bound as a singleton in BindGameModels, so these registrations go into
	/// one shared mapping.
	/// </summary>
	[Inject] public IMediatorMapping mediatorMap { set; get; }

	override public void Execute() {
		mediatorMap.Register <IGameContextView, GameContextMediator> ();
		mediatorMap.Register <IBoardView, BoardMediator> ();
        mediatorMap.Register<ICompanionView, CompanionMediator>();
        mediatorMap.Register<IBoostsView, BoostsMediator>();
        mediatorMap.Register<IBoostButtonView, BoostButtonMediator>();
        mediatorMap.Register<IBoostBubbleView, BoostBubbleMediator>();
        mediatorMap.Register<ITutorialUIView, TutorialUIMediator>(); 
		mediatorMap.Register <ITutorialView, TutorialMediator> ();
        mediatorMap.Register<ICharacterView, CharacterMediator>();
        mediatorMap.Register<IArrowView, ArrowMediator>();
	}
}

} // namespace end.
