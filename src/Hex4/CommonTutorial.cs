/*
 * Command that starts or advances a tutorial. When a name is injected, it records the name in the
 * user's tutorial list, rebinds ITutorial to that tutorial and dispatches the world map drag
 * signal with false; otherwise it uses the injected tutorial as is. It then increments the step
 * and either sends the step's view data and funnel tracking, or, once no step is current,
 * dispatches drag true and hides the tutorial.
 */
using strange.extensions.command.impl;
using Alsanor.Utils.Math;
using System;
using Alsanor.Utils;
using System.Collections.Generic;

using System.Collections;

namespace Alsanor.Hex4
{
	public class CommonTutorial : Command 
	{
		[Inject]
		public string tutorialName { get; set; }
		
		[Inject]
		public ITutorial tutorial { get; set; }

		[Inject]
		public ITutorialList tutorials { get; set; }

		[Inject]
		public ShowCommonTutorialStepSignal showTutorialStep { get; set; }

		[Inject]
		public HideCommonTutorialSignal hideTutorial { get; set; }

		[Inject]
		public TrackFunnelSignal trackFunnel { get; set; }

		[Inject]
		public ForceWorldMapDragSignal forceWorldMapDragSignal { get; set; }

		[Inject]
		public IUser user { get; set; }

		private ITutorial currTutorial;

		public override void Execute() 
		{
			bool tutorialSelectedByName = false;

			if( tutorialName != String.Empty )
			{
				// A name already in the user's list returns at once, so each named tutorial starts
				// at most once.
				if( user.tutorials.Contains(tutorialName) ) return;

				//Add tutorial at menu save progress
				user.tutorials.Add( tutorialName );

				currTutorial = tutorials.GetTutorial( tutorialName );
				// The name was recorded just above, so a tutorial equal to the injected one is
				// marked as seen but is neither rebound nor stepped.
				if(currTutorial == tutorial) return;

				// After rebinding, later injections of ITutorial receive the named tutorial.
				injectionBinder.Unbind<ITutorial>();
				injectionBinder.Bind<ITutorial>().To(currTutorial);
				tutorialSelectedByName = true;
			}
			else
			{
				currTutorial = tutorial;
			}

			// Tutorials that are inactive or have no steps stop here, though a named one stays
			// recorded.
			if( !currTutorial.hasSteps || !currTutorial.isActive ) 
				return;
			
			TrackProgress();

			if(tutorialSelectedByName)
				forceWorldMapDragSignal.Dispatch(false, "CommonTutorial");

			InitNextStep();
		}

		private void TrackProgress()
		{}
		
		private void InitNextStep()
		{
			currTutorial.IncrementStep();

			TutorialStep currStep = currTutorial.GetCurrentStep();
			
			if( currStep != null )
			{
				Log.Info ("TUTORIAL : INITIALIZING NEXT STEP");

				currStep.Reset();

				TutorialViewData viewData = new TutorialViewData {
					text = currStep.textKey,
					helpingHand = ToScreenPositions(currStep.helpingHand),
					position = currStep.companionPosition ,
					characterState = currStep.characterState,
					highlightButton = currStep.highlightButton,
					highlightPanel = currStep.highlightPanel,
					specialMethod = currStep.specialMethod,
					handIndex =  currStep.handIndex,
					delay =  currStep.delay,
					transparent = currStep.transparent
				};

				showTutorialStep.Dispatch( viewData );

				trackFunnel.Dispatch( currStep.trackId, currStep.trackName );
			}
			else
			{	
				// No current step after incrementing: drag is dispatched true before the tutorial
				// is hidden.
				forceWorldMapDragSignal.Dispatch(true, "CommonTutorial");
				hideTutorial.Dispatch();
			}
		}

		IList<Vector2F> ToScreenPositions( IList<Vector2<int>> helpingHand )
		{
			List<Vector2F> list = new List<Vector2F>();
				
			for( int i = 0, helpingHandCount = helpingHand.Count; i < helpingHandCount; i++ )
			{
				Vector2<int> wighIndex = helpingHand[i];
			
				// Values up to 1000 pass through unchanged; a value above 1000 becomes 1000 minus
				// the value, so 1200 gives -200.
				Vector2F screenPos = new Vector2F
				{
					x = wighIndex.x <= 1000 ? wighIndex.x : 1000 - wighIndex.x,
					y = wighIndex.y <= 1000 ? wighIndex.y : 1000 - wighIndex.y
				};

				list.Add( screenPos );
			}
			return list;
		}
	}
}
