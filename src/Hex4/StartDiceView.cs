/*
 * Plays the lucky-bonus reveal. Refresh shows the dice panel, hides the result panel and loads a
 * GAF movie prefab chosen by the first-time flag and the item's rarity. SetDiceResult then either
 * shows the result at once or starts two coroutines running side by side: PlayMovie plays the
 * movie and the item sprite animation, and SwitchWindow triggers the result panel's Show
 * animation. Each time the movie stops, it restarts from a later frame, so it loops until Remove
 * unloads it.
 */
using System.Collections;

namespace Alsanor.Hex4
{

	using UnityEngine;
	public class StartDiceView : WireableView, IStartDiceView
	{
		private const string ANIMATION_STATE_TRIGGER_HIDE = "Hide";
		private const string ANIMATION_STATE_TRIGGER_SHOW = "Show";
		//

		// Editor
		//
		public GameObject dice;
		public GameObject result;

		public UISprite item_sprite_m;
		public UISprite item_sprite;
		public UILabel  item_name;
		public UISprite item_bg;
		public GAF.Core.GAFMovieClip movie;

		//
		// Members
		//
		
		public Custem_Level_Item bonusItem { private get; set; }

		public bool isFirstTime { private get; set; }

		public IAudioService audioService { private get; set; }

		public event System.Action StartDice;
		public event System.Action onCancel;
		
		public override void Refresh()
		{
            this.result.gameObject.SetActive (false);
            this.dice.gameObject.SetActive (true);
			
			ResetState(dice);
			LoadAnimRes (this.bonusItem.rare);
		}

		private void LoadAnimRes(int bonusRare){
			int type = 0;

			string prefabName = "normal";
			// A first-time bonus uses the "first" prefab whatever its rarity; otherwise rarity 3
			// picks silver, above 3 picks gold, and anything else picks normal.
			if (isFirstTime) {
					prefabName = "first";
			} else {
				if(bonusRare == 3){
					prefabName = "premium_silver";
					type = 1;
				}else if(bonusRare > 3){
					prefabName = "premium_gold";
					type = 2;
				}
			}

			string path = "Prefabs/UI/NGUI/LuckyBonus/RundamBonus_" + prefabName;

			GameObject go_prefab = Resources.Load (path) as GameObject;

			if (go_prefab == null) {
				return;
			}

			//实例化堆
			GameObject go_prefabstack = GameObject.Instantiate (go_prefab) as GameObject;

			if (go_prefabstack == null) {
				return;
			}

			Transform go_tResult = go_prefabstack.transform;
			go_tResult.parent = this.transform;
			
			this.movie = go_prefabstack.GetComponent<GAF.Core.GAFMovieClip>();
			// An instance with no GAFMovieClip is destroyed; a missing prefab or instance just
			// returns.
			if (this.movie == null) {
				Destroy (go_prefabstack);
				return;
			}
			// Autoplay is off, so the movie waits for the gotoAndPlay call in PlayMovie.
			this.movie.settings.playAutomatically = false;
			go_tResult.localScale = Vector3.one;
			go_tResult.localPosition = new Vector3 (-527, 608, 0);
		}

		private void ResetMovie()
		{
			UnloadBonusAnim ();
			this.item_sprite_m.gameObject.SetActive (false);
		}

		private IEnumerator PlayMovie(){
			yield return new WaitForSeconds (1f);

			this.audioService.Play (AudioId.LuckyBonus, true);

			yield return new WaitForSeconds (0.5f);

			// Replay is subscribed before playback so that every stop restarts the movie.
			movie.on_stop_play += Replay;
			this.movie.gameObject.SetActive (true);
			this.movie.gotoAndPlay(1);

			// Counted from the coroutine's start, the item sprite appears after 1 + 0.5 + 19 =
			// 20.5 s on a first bonus, or 1.8 s otherwise. That is 0.5 s before SwitchWindow shows
			// the result at 21 s or 2.3 s.
			if (isFirstTime) {
				yield return new WaitForSeconds (19f);
			} else {
				yield return new WaitForSeconds (0.3f);
			}
			
			this.item_sprite_m.gameObject.SetActive (true);
			
			// The dice_item clip is rewound to time 0 so it replays from the start on each reveal.
			this.item_sprite_m.GetComponent<Animation>() ["dice_item"].time = 0;
			this.item_sprite_m.GetComponent<Animation> ().Play ();
		}

		void Replay(GAFInternal.Core.IGAFMovieClip mc_param)
		{
			if (isFirstTime) {
				movie.gotoAndPlay(405);
			} else {
				movie.gotoAndPlay (21);
			}
		}

		public override void Remove()
		{
			ResetMovie ();
		}

		
		public void OnStart ()
		{
			StartDice();
		}

		public void OnCancel ()
		{
			onCancel();
		}

		public void SetDiceResult(Custem_Level_Item item){
			this.SetDiceResult (item, true);
		}

		private void UnloadBonusAnim()
		{
			if (this.movie != null) {
				// The reference is cleared afterwards, so a second call does nothing.
				ResourcesReloadManager.RemoveAllGafMovies(this.movie.gameObject);
				this.movie = null;
			}
		}

		public void SetDiceResult(Custem_Level_Item item, bool anim)
		{
			// An already-visible result panel, or anim set to false, swaps the panels instantly;
			// the one-argument overload always passes true.
			if (result.gameObject.activeSelf || !anim) {
				result.gameObject.SetActive (true);
				dice.gameObject.SetActive (false);
			} else {
				StartCoroutine (PlayMovie());
				StartCoroutine (SwitchWindow (null, result));
			}
			item_sprite_m.spriteName = item.item_icon;
			item_sprite.spriteName = item.item_icon;
			item_sprite.MakePixelPerfect();
			item_name.text = item.item_name;
			// The background follows the same rarity thresholds as LoadAnimRes: 3 gives "rare_s",
			// above 3 gives "rare_g", and anything else gives "rare_n".
			if(item.rare == 3){
				item_bg.spriteName = "rare_s";
			}else if(item.rare > 3){
				item_bg.spriteName = "rare_g";
			}else{
				item_bg.spriteName = "rare_n";
			}
		}
		
		private void Close()
		{
			this.onCancel ();
		}

		private IEnumerator SwitchWindow(GameObject oldOne, GameObject newOne)
		{

			if(isFirstTime){
				yield return new WaitForSeconds(21f);
			}else{
				yield return new WaitForSeconds(2.3f);
			}

			// SetDiceResult passes null for oldOne, so on that path only the Show trigger fires.
			if(oldOne != null)
			{
				TriggerAnimation(oldOne, ANIMATION_STATE_TRIGGER_HIDE);
				yield return new WaitForSeconds(0.3f);
			}
			TriggerAnimation(newOne, ANIMATION_STATE_TRIGGER_SHOW);
		}
		
		private void ResetState(GameObject obj)
		{
			obj.transform.localScale = Vector3.one;
			
			UIWidget widget = obj.GetComponent<UIWidget>();
			if(widget)
			{
				widget.color = Color.white;
			}
		}
		
		private void TriggerAnimation(GameObject obj, string trigger)
		{
			var animator = obj.GetComponent<Animator>();
			// An object without an Animator is left as it is and is not even activated.
			if(animator == null)
			{
				return;
			}
			
			obj.SetActive(true);
			// Both triggers are reset first so that a trigger still pending cannot fire after the
			// new one.
			animator.ResetTrigger(ANIMATION_STATE_TRIGGER_HIDE);
			animator.ResetTrigger(ANIMATION_STATE_TRIGGER_SHOW);
			animator.SetTrigger(trigger);
		}

		private void OnDestroy(){
			// This clears every GAF movie under the view, including any that Remove did not
			// unload.
			ResourcesReloadManager.RemoveAllGafMovies (gameObject);
		}
	}
}
