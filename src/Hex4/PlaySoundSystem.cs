/*
 * Counts down each PlaySound delay by the tick delta. Once the delay reaches zero or below, it
 * plays the clip and removes the component, so each request plays once.
 */
using Entitas;

namespace Alsanor.Hex4 {
	public class PlaySoundSystem : Hex4System {
	
		[Inject] public IAudioService audioService { get; set; }	
	
		[Inject] public ITimeTicker timeTicker { get; set; }
		
		protected override int[] GetTypeIds() {
			return new int[] {
				CId.PlaySound
			};
		}

		protected override void Process(Entity item) {
			PlaySound playSound = item.GetComponent<PlaySound>(CId.PlaySound);
			playSound.delay -= timeTicker.delta;
			if (playSound.delay > 0) {
				return;
			}
			
			audioService.Play(playSound.audioId, true);
			item.RemoveComponent(CId.PlaySound);
		}
	}
}
