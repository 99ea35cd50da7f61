/*
 * Moves an entity along its MovePath each tick. It adds the tick delta to the path's clock and
 * interpolates the screen position between the previous and current step. Steps whose target time
 * plus the path delay has passed are skipped in a loop. A wait step reached this way has its
 * target time pulled toward the current time. When no step remains, the entity is snapped to the
 * last target, gets a Bounce event and sound, and loses MovePath.
 */
using Entitas;
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Hex4 {
	public class MoveSystem : Hex4System {

		[Inject] public ITimeTicker timeTicker { get; set; }

		protected override int[] GetTypeIds() {
			return new int[] {
				CId.MovePath,
				CId.ScreenPosition
			};
		}

		protected override void Process(Entity item) {
			MovePath movePath = item.GetComponent<MovePath>(CId.MovePath);
			movePath.currentTime += timeTicker.delta;

			MoveStep currentStep = movePath.currentStep;
			// The loop ends either through break, while the clock is still inside the current
			// step, or when AdvanceToNextStep returns null.
			while(currentStep != null) {
				if(movePath.currentTime < currentStep.targetTime + movePath.delay) {
					MoveStep previousStep = movePath.previousStep;
					// Without a previous step there is no start point, so the position is left
					// unchanged for this tick.
					if(previousStep != null) {
						float duration = currentStep.targetTime - previousStep.targetTime;
						float currentTime = movePath.currentTime - (previousStep.targetTime + movePath.delay);
						Vector2 startPosition = previousStep.targetPosition;
						Vector2 endPosition = currentStep.targetPosition;
						MoveStep nextStep = movePath.nextStep;
						// Easing applies when the segment ends the path or leads into a wait step;
						// all other segments move linearly.
						bool easeOut = nextStep == null || nextStep.isWaitStep;
						float x = TweenPosition(currentTime, duration, endPosition.x, startPosition.x, easeOut);
						float y = TweenPosition(currentTime, duration, endPosition.y, startPosition.y, easeOut);
						UpdatePosition(item, x, y);
					}
					break;
				}

				currentStep = movePath.AdvanceToNextStep();
				const float waitWeight = 0.8f;
				if (currentStep != null && currentStep.isWaitStep) {
					// The wait's target becomes 80% of its own value plus 20% of the current time.
					// Example: now 1.0 and target 2.0 give 0.2 + 1.6 = 1.8, which shortens a wait
					// that is reached late.
					currentStep.targetTime = (1 - waitWeight) * movePath.currentTime + waitWeight * currentStep.targetTime;
				}
			}

			// If the movePath doesn't have a currentStep it has finished.
			if (currentStep == null) {
				MoveStep lastStep = movePath.previousStep;
				if (lastStep != null) {
					UpdatePosition(item, lastStep.targetPosition.x, lastStep.targetPosition.y);
				}

				Bounce(item);

				item.RemoveComponent(CId.MovePath);
			}
		}

		private float TweenPosition(float currentTime, float duration, float targetPos, float startPos, bool easeOut) {
			if (easeOut) {
				// The easing gets 0 and the full distance, so it returns an offset that is then
				// added to startPos.
				float delta = Equations.QuadEaseIn(currentTime, duration, 0, targetPos - startPos);
				return startPos + delta;
			}
			// The fraction of the segment elapsed; halfway through gives the midpoint.
			return Mathf.Lerp(startPos, targetPos, currentTime / duration);
		}

		private void UpdatePosition(Entity item, float x, float y) {
			ScreenPosition screenPosition = item.GetComponent<ScreenPosition>(CId.ScreenPosition);
			screenPosition.x = x;
			screenPosition.y = y;
			// This flag is what makes RenderPositionSystem push the new x and y to the view.
			item.EnsureComponent(CId.UpdateScreenPosition);
		}

		private void Bounce(Entity item) {
			ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			ItemEvents.Event bounceEvent = new ItemEvents.Event { id = ItemEventId.Bounce };
			itemEvents.events.Add(bounceEvent);

			PlaySound playSound = item.AddComponent<PlaySound>(CId.PlaySound);
			playSound.audioId = AudioId.Trickling;
		}
	}
}
