/*
 * Registers the game context's models and helpers as singletons, then binds the chosen level and
 * its tutorial as fixed instances. The level comes from the injected level list, and the tutorial
 * is looked up by the level's name; on a replayed mini or story level that tutorial is swapped for
 * a new Tutorial before binding. BindCrossContextToGame and BindGameMediators inject models bound
 * here, so this command has to run before them.
 */
using UnityEngine;
using strange.extensions.command.impl;
using Alsanor.Strange.Mediators;
using Alsanor.Hex4;

namespace Alsanor.Hex4 {
public class BindGameModels : Command {

	[Inject] public ILevelList	levelList		{ set; get; }
	[Inject] public ITutorialList tutorials		{ set; get; }
	[Inject] public IUser		user			{ set; get; }

	/// <summary>
	/// Each interface resolves to one shared instance of the class for the whole context, so every
	/// injection sees the same state.
	/// </summary>
	private void BindModel <TInterface, T>() {
		injectionBinder.Bind <TInterface> ().To <T> ().ToSingleton();
	}

	override public void Execute(){

		BindModel <ICrossContextSignalCache, CrossContextSignalCache> ();
		BindModel <IMediatorMapping, MediatorMapping> ();
		BindModel <IMediatorCache, MediatorCache> ();
		BindModel <IEntityCache, EntityCache>		();
		BindModel <IGamePhases, GamePhases>			();
		BindModel <IBoard, Board>					();
        BindModel <ILayerMap, LayerMap>             ();
		BindModel <ICurrentMove, Move>				();
		BindModel <IScore, Score> ();
		BindModel <IObjectives, Objectives> ();
        BindModel <IRound, Round>					();
        BindModel <IViralSpread, ViralSpread> ();
        BindModel<IClimber, Climber>();
        BindModel<IColorSweeps, ColorSweeps>();

		//New Command System
		BindModel <ICompanion, Companion>			();
		BindModel <IDropping, Dropping>				();
        BindModel <IItemHelper, ItemHelper>         ();
        BindModel<IAnimationHelper, AnimationHelper>();
        BindModel <IHint, Hint>             ();
        BindModel <IItemFactory, ItemFactory>       ();
        BindModel <ILastHurrah, LastHurrah>         ();
		BindModel<IOverlayText,OverlayText>			();

        BindModel<IBoss, Boss>();

        BindModel<IBoost, Boost>();

        BindModel<IConnections, Connections>();
        BindModel<IAdaptiveColorSpawning, AdaptiveColorSpawning>();

        BindModel<IFindPossibleMovesHelper, FindPossibleMovesHelper>();
        BindModel<IFindCombosHelper, FindCombosHelper>();

        BindModel<ILevelUnlock, LevelUnlock>();

        BindModel<IPassiveSkillDataPerRound_Game, PassiveSkillDataPerRound_Game>();

		//MISC

		injectionBinder.Bind<RecycleSystem>().ToSingleton();
        injectionBinder.Bind<ReloadAfterSwap>().ToSingleton();
        injectionBinder.Bind<ReloadBeforeHandleItemSystem>().ToSingleton();

		// ILevel is bound to this existing object rather than to a type, so StartGame and every
		// other injectee gets exactly the level picked in levelList.
		ILevel level = levelList.level;
		injectionBinder.Bind <ILevel>().To (level);
		Log.Info ("STARTING LEVEL : " + level.name + " [" + level.id + "]");
		ITutorial tutorial = tutorials.GetTutorial (level.name);
        LevelType.TypeID levelType = LevelType.GetLevelType( levelList.currentLevelIndex );
        // Example: a story level at index 4 with GetStars(4) returning 2 counts as replayed and
        // its tutorial is replaced; with 0 stars the looked-up tutorial is kept. Other level types
        // keep it too.
        if ( levelType == LevelType.TypeID.Mini ) {
            int miniStars = user.miniLevelData.GetLevelStarByLevel( levelList.currentLevelIndex );
            if ( miniStars > 0)
            {
                /// Ignore tutorial on replay, even the first replay of tutorial.
                /// For story replay, the tutorial is not in use.
                tutorial = new Tutorial();
            }
        } else if ( levelType == LevelType.TypeID.Story )
        {
            int stars = user.GetStars(levelList.currentLevelIndex);
            if ( stars > 0 )
            {
                tutorial = new Tutorial();
            }
        }

		injectionBinder.Bind<ITutorial> ().To (tutorial);
		if (tutorial.hasSteps) {
			Log.Info ("FOUND TUTORIAL");
		}
        
	}
}

} // namespace end.
