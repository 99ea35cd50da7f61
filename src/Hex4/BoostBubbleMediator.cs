/*
 * Connects the boost bubble view to game state. A ShowBoostBubbleSignal shows or hides the bubble,
 * and when it shows the bubble it activates the chosen boost and sets the text, icon and buttons.
 * The view's accept and cancel events, and board taps that arrive through BoostInputSignal, then
 * become boost actions, tutorial steps, input-state signals and usage tracking. ChangeAllColor is
 * handled apart from other boosts: before its action runs through Loom, it locks the UI and the
 * board for 2.5 seconds and plays an animation. Every handler added in OnRegister is removed in
 * OnRemove.
 */
using System.Collections.Generic;
using Alsanor.Hex4;
using UnityEngine;
using strange.extensions.signal.impl;

namespace Alsanor.Hex4
{
    public class BoostBubbleMediator : Alsanor.Strange.Mediators.Mediator<IBoostBubbleView>
	{
		[Inject] public ShowBoostBubbleSignal showBoostBubble { get; set; }
		[Inject] public IBoost boost { get; set; }
        [Inject] public ILocalizationService localizationService { get; set; }
		[Inject] public EnterReceivingInputSignal enterReceivingInput { get; set; }
		[Inject] public ResetBoostSelectionSignal resetBoostSelection { get; set; }
        [Inject] public ITutorial tutorial { get; set; }
        [Inject] public AdvanceTutorialSignal advanceTutorial { get; set; }
        [Inject] public MarkCompanionTargetsSignal markCompanionTargets { get; set; }
        [Inject] public IColors colors { get; set; }
        [Inject] public ILevel level { get; set; }
        [Inject] public ICompanion companion { get; set; }
        [Inject] public IObjectives objectives { get; set; }
        [Inject] public IBoard board { get; set; }
		[Inject] public ResetCompanionTargetsSignal resetCompanionTargets { get; set; }
		[Inject] public ISkillDic skillDic {get;set;}
        [Inject] public PlayUIAnimationSignal playUIAnimationSignal{ get;set; }
        [Inject] public BoostInputSignal boostInputSignal{ get;set; }
        [Inject] public IUser user{get;set;}
        [Inject] public TrackBoostSignalCrossContex trackBoostSignal {get;set;}
        [Inject] public LockBoardTapAndDrag lockBardTapAndDrag{get;set;}
        /// <summary>
        /// Holds the skill from the last visible ShowBoostBubble. It is not cleared when the bubble
        /// hides, and AddBoostTrack reads it for each use.
        /// </summary>
        ISkill currentSkill;
        public override void OnRegister ()
		{
			showBoostBubble.AddListener( ShowBoostBubble );
			view.cancelBoost += OnCancel;
			view.acceptBoost += OnAccept;
            boostInputSignal.AddListener(OnBoostInput);
			base.OnRegister();
		}
        
		/// <summary>
		/// Hiding only turns off the view. Showing stores the skill and fills the text and icon.
		/// Activate must run before SetLayout, because SetLayout reads boost.type and currentInfo.
		/// The accept button appears only when no selections are required, and cancel is offered
		/// only outside the tutorial.
		/// </summary>
		private void ShowBoostBubble(bool visible, BoostType type ,ISkill skill)
		{
			view.visible = visible;
			if (visible) {
                currentSkill = skill;
                view.infoBubbleText = localizationService.GetText(skill.user_guide_key);
                view.iconName = skill.icon;
				boost.Activate(type);
                view.SetLayout(boost.type, boost.currentInfo.requiredSelections > 0, !tutorial.isActive);
			}
		}

		public override void OnRemove ()
		{
			showBoostBubble.RemoveListener( ShowBoostBubble );
			view.cancelBoost -= OnCancel;
			view.acceptBoost -= OnAccept;
            boostInputSignal.RemoveListener(OnBoostInput);
			base.OnRemove();
		}

        /// <summary>
        /// Picks a color for ColorChanger in this order: the current color if an objective still
        /// needs it, then the first board color an objective needs, then the current color if it is
        /// on the board, then the first color on the board. Other boost types, and an empty board,
        /// return the current color. For example, if the current color is not needed but red is on
        /// the board and still needed, the result is red. "First" follows the dictionary's
        /// enumeration order.
        /// </summary>
        ColorId ReplaceColorIfNotPresentAndNeededAndOnBoard(BoostType type)
        {
            if ( type == BoostType.ColorChanger )
            {
                ColorId currentColor = companion.currentColor;
                ColorId colorId;
                // Get available colors
                IDictionary<ColorId, int> colorCounts = GetColorCountsOnBoard();

                // First try to set a needed color
                if ( IsNeededInObjectives(currentColor) )
                {
                    return currentColor;
                }

                foreach ( KeyValuePair<ColorId, int> pair in colorCounts )
                {
                    colorId = pair.Key;
                    if ( IsNeededInObjectives(colorId) )
                    {
                        return colorId;
                    }
                }

                // If none, set the current color
                if ( colorCounts.ContainsKey(currentColor) )
                {
                    return currentColor;
                }

                // If there is no needed color, change to extant color
                foreach ( KeyValuePair<ColorId, int> pair in colorCounts )
                {
                    colorId = pair.Key;
                    if ( colorCounts.ContainsKey(colorId) )
                    {
                        return colorId;
                    }
                }
            }

            return companion.currentColor;
        }

        /// <summary>
        /// Only the first condition that lists the color decides the result. With amount 10 and 7
        /// of that color collected it returns true, and with 10 collected it returns false. A color
        /// that no condition lists returns false.
        /// </summary>
        bool IsNeededInObjectives(ColorId colorId)
        {
            IList<ColorWinningCondition> conditions = level.colorWinningConditions;
            int currentColorCount = objectives.GetColorCount(colorId);

            foreach ( ColorWinningCondition condition in conditions )
            {
                foreach ( ColorId colorIdInCondition in condition.colors )
                {
                    if ( colorIdInCondition == colorId )
                    {
                        return condition.amount > currentColorCount;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Walks every board index on the Items layer and counts items per color. Empty cells and
        /// items without an ItemColor component are skipped, so only colors present on the board
        /// become keys.
        /// </summary>
        IDictionary<ColorId, int> GetColorCountsOnBoard()
        {
            Dictionary<ColorId, int> result = new Dictionary<ColorId, int>();

            for ( int i = 0; i < board.count; i++ )
            {
                Entitas.Entity item = board.GetItemAt(LayerId.Items, i);
                if ( item != null && item.HasComponent(CId.ItemColor) )
                {
                    ColorId itemColorId = item.GetComponent<ItemColor>(CId.ItemColor).id;

                    if ( !result.ContainsKey(itemColorId) )
                    {
                        result[itemColorId] = 0;
                    }

                    result[itemColorId]++;
                }
            }

            return result;
        }
        
		/// <summary>
		/// Clears companion targets and the boost selection before returning to the input phase.
		/// </summary>
		private void OnCancel()
		{
			resetCompanionTargets.Dispatch();
			resetBoostSelection.Dispatch();
			enterReceivingInput.Dispatch();
		}
        
        /// <summary>
        /// Does nothing until a skill has been shown. Each call records one "use" of the skill's
        /// boost type, priced at cost_1 in diamonds.
        /// </summary>
        void AddBoostTrack()
        {
            if(currentSkill != null)
            {
                var boosttype =  (BoostType)currentSkill.skill_type;
                var data = user.boosts[boosttype];

                var trackdata = new Alsanor.Hex4.TrackBoosts.TrackBoostData
                {
                    action_made = "use",
                    boost_name = boosttype.ToString(),
                    price = currentSkill.cost_1,
                    currency_type = "diamonds"
                };
                trackBoostSignal.Dispatch(trackdata);

            }
        }

		/// <summary>
		/// For ChangeAllColor, UI and board input are locked for 2.5 seconds while the stage
		/// animation plays, and AcceptBoost is queued on Loom with the argument 2. Every other type
		/// accepts at once.
		/// </summary>
		private void OnAccept()
		{
            var type = boost.type;
            switch(type){
                case BoostType.ChangeAllColor:
                   
                    NGUIMask.CurrentInstance.LockUI(2.5f);
                    lockBardTapAndDrag.Dispatch(2.5f);
                    playUIAnimationSignal.Dispatch(UIAnimationID.STAGE_CHANGE_ALL_COLOR);
                    Loom.QueueOnMainThread(()=>{
                        AcceptBoost();
                    },2);
                    break;
                default:
                    AcceptBoost();
                    break;
            }
		}

        /// <summary>
        /// For ChangeAllColor, taps off the board are ignored. A tap on the board gets the same
        /// lock and animation, and the input, the passed signal and the tracking are all deferred
        /// through Loom. Other types handle the index at once, so tracking runs once for every
        /// input received.
        /// </summary>
        private void OnBoostInput(IBoost boost, int index, Signal signal)
		{
             var type = boost.type;
            switch(type){
                case BoostType.ChangeAllColor:
                    if(board.IsOnBoard(index)){
                        NGUIMask.CurrentInstance.LockUI(2.5f);
                        lockBardTapAndDrag.Dispatch(2.5f);
                        playUIAnimationSignal.Dispatch(UIAnimationID.STAGE_CHANGE_ALL_COLOR);
                        Loom.QueueOnMainThread(()=>{
                            boost.HandleInput(index);
                            signal.Dispatch();
                            AddBoostTrack();
                        },2);
                    }
                    break;
                default:
                    boost.HandleInput(index);
					signal.Dispatch();
                    AddBoostTrack();
                    break;
            }
		}

        /// <summary>
        /// Applies the boost, advances the tutorial and records the use, in that order.
        /// </summary>
        void AcceptBoost()
        {
            boost.AcceptAction();
			advanceTutorial.Dispatch();
            AddBoostTrack();
        }
	}
}
