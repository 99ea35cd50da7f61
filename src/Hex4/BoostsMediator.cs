/*
 * Mediates the boosts bar. The bar starts visible only when the current level has stage items, and
 * ShowBoostsBarSignal can override that later. A button press resolves its 1-based slot to a skill
 * and boost type. During the input phase it either opens the boost bubble or pauses the game and
 * opens the purchase view. Changes to the boost selection turn the accept button on or off.
 */
using Alsanor.Hex4;

namespace Alsanor.Hex4
{
	public class BoostsMediator : Alsanor.Strange.Mediators.Mediator<IBoostsView>
	{
		[Inject]public IGamePhases phases { get; set; }
		[Inject]public IBoost boost { get; set; }
		[Inject]public IUser user { get; set; }
		[Inject]public ShowBoostBubbleSignal showBoostBubble { get; set; }
		[Inject]public ManagedViewEventSignal managedViewEvent { get; set; }
		[Inject]public IBoostPurchase boostPurchase { get; set; }
		[Inject]public PauseGameSignal pauseGame { get; set; }
        [Inject] public AdvanceTutorialSignal advanceTutorial { get; set; }
        [Inject] public ILevelList levelList{ get; set; }
        [Inject]public ITutorial tutorial { get; set; }
        [Inject]public ShowBoostsBarSignal showBoostsBar{ get; set; }
        [Inject] public ISkillDic skillDic{get;set;}
        [Inject] public ICustomLevelDic customLevelList{get;set;}

		public override void OnRegister ()
		{
			boost.onSelectionChange += OnSelectionChange;
			view.activateBoost += OnActivate;
            showBoostsBar.AddListener(OnShowBoostsBar);

            var defaultVisible = false;
            int index = levelList.currentLevelIndex;
            var item = customLevelList.GetItemByLevel(index);
            var listItem = item.stageItem;
            if(listItem.Count>0)
            {
                defaultVisible = true;
            }
            // The bar is visible by default only if the level lists at least one stage item.
            view.visible = defaultVisible;
			base.OnRegister();
		}

        void OnShowBoostsBar(bool visible)
        {
            view.visible = visible;
        }

		public override void OnRemove ()
		{
			boost.onSelectionChange -= OnSelectionChange;
			view.activateBoost -= OnActivate;
            showBoostsBar.RemoveListener(OnShowBoostsBar);
			base.OnRemove();
		}


		void OnSelectionChange()
		{
			// Accept is enabled only once the active boost has all the input it needs.
			view.ActivateAcceptButton(boost.isInputComplete);
		}
		
		/// <summary>
		/// x and y are the button's position relative to the UI root, and they are passed to the
		/// purchase view. A type_index past the stage item list is ignored.
		/// </summary>
		void OnActivate(int x, int y , int type_index)
		{
			{
                var type = BoostType.None;
                int index = levelList.currentLevelIndex;
                var item = customLevelList.GetItemByLevel(index);
                var listItem = item.stageItem;
                if(type_index>listItem.Count)
                    return ;
                var itemitem = listItem[type_index-1];
                ISkill sk;
                sk = skillDic.getSkillByID(itemitem.item_id);
                type = (BoostType)sk.skill_type;

                // Presses outside the ReceivingInput phase are ignored after the skill is
                // resolved.
                if (phases.currentType == PhaseType.ReceivingInput) {
                    var data = user.boosts[type];
				    // During the tutorial the bubble opens regardless of amounts or limits.
				    if ( tutorial.isActive )
                    {
                        showBoostBubble.Dispatch(true, type,sk);
                        advanceTutorial.Dispatch();
                        return;
                    }
                    // If the use limit is not reached, an owned amount opens the bubble and no
                    // amount opens the purchase view. If the limit is reached, only an empty stock
                    // opens the purchase view, and otherwise nothing happens.
                    if ( data.IsExceedUseLimit() == false )
                    {
                        if(data.HasAmount())
                        {
                            showBoostBubble.Dispatch(true, type,sk);
                            advanceTutorial.Dispatch();
                        }
                        else
                        {
                            pauseGame.Dispatch();
                            // The purchase context is filled in before the view event is
                            // dispatched, so the purchase view can read it.
                            boostPurchase.type = type;
                            boostPurchase.x = x;
                            boostPurchase.y = y;
                            boostPurchase.skill = sk;
                            managedViewEvent.Dispatch("!ShowBoostPurchase");
                        }
                    }
                    else if( data.HasAmount() == false ){
                        pauseGame.Dispatch();
                        boostPurchase.type = type;
                        boostPurchase.x = x;
                        boostPurchase.y = y;
                        boostPurchase.skill = sk;
                        managedViewEvent.Dispatch("!ShowBoostPurchase");
                    }

                }
            }
		}
		
		/// <summary>
		/// Builds the tutorial item name from the type; ColorChanger, for example, gives
		/// "ColorChangerBoost". It returns true only when the active tutorial's current step lists
		/// that name as disabled.
		/// </summary>
		bool IsDisabled(BoostType type)
		{
			bool disabled = false;
			
			if( tutorial.isActive && tutorial.GetCurrentStep() != null)
			{
				string typeName = type + "Boost";
				disabled = tutorial.GetCurrentStep().disabledItems.Contains(typeName);
			}
			
			return disabled;
		}

    }
}
