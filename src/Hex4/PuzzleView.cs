/*
 * Drives the puzzle album screen: a base page of book covers, an opened puzzle book, and a detail
 * popup for a single picture. InitPuzzleView must run before any book or picture is opened,
 * because it stores the user, mission configs and rewards that later calls read. Panels are
 * swapped by SwitchTo and SwitchWindow, which play Hide and Show animator triggers with fixed
 * delays. Picture details page through a cached 1-based list of ids from the same page. Sharing
 * captures a screen region around a frame sprite to a PNG, then hands the file to SocialConnector.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

using System.Collections;
using Alsanor.Hex4;

using System.IO;

using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public class PuzzleView : WireableView, IPuzzleView
	{
		private const string PIC_DIR = "Materials/puzzle/";

		private const string ANIMATION_STATE_TRIGGER_HIDE = "Hide";
		private const string ANIMATION_STATE_TRIGGER_SHOW = "Show";

		public GameObject baseNode;

		public PuzzleBookCover[] bookCovers;

		public PuzzleBook puzzleBook;

		public GameObject detailNode;
		public UITexture detailPic;
		public UILabel detailLabel;
		public GameObject detailPreBt;
		public GameObject detailNextBt;

		public int[] catalogPageNums;
		public int[] totalPages;

		public UISprite sharePage;

		public UISprite sharePic;

		/// <summary>
		/// Panel currently on screen. SwitchTo hides it before showing the next panel; null means
		/// there is nothing to hide.
		/// </summary>
		private GameObject currentNode = null;

		private IUser user;

		private IPuzzleMissionConfigList missionConfigList;

		// Cache to show next/pre photo
		private List<int> picList;
		/// <summary>
		/// 1-based position of the shown picture in picList, so valid values run from 1 to
		/// picList.Count.
		/// </summary>
		private int picIndex;
		private IRewardDic rewardDic;

		/// <summary>
		/// OpenBook copies this delegate into puzzleBook. Handlers added after a book is opened
		/// only reach the book on the next OpenBook.
		/// </summary>
		private System.Action<bool> onGetAwardHandler;

		public event System.Action<bool> onGetAward
		{
			// Synchronized makes add and remove lock on this instance, so concurrent subscriptions
			// cannot lose each other.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				onGetAwardHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				onGetAwardHandler -= value;
			}
		}
        
		private System.Action onCloseHandler;
		
		public event System.Action onClose
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				onCloseHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				onCloseHandler -= value;
			}
		}

		private System.Action onShareHandler;

		public event System.Action onShare
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				onShareHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				onShareHandler -= value;
			}
		}

		public ILocalizationService localizationService
		{
			get;
			set;
		}

		/// <summary>
		/// Starts with the detail popup hidden: its Hide trigger plays and it is deactivated after
		/// the delays in SwitchWindow.
		/// </summary>
		void Start()
		{
			StartCoroutine(
				SwitchWindow (detailNode, null)
			);
		}

		//点击关闭
		public void CloseClicked(){

			// If LockUI refuses the lock, the click is dropped; this blocks repeated taps for the
			// given number of seconds.
			if(!LockUI(1f))
				return;

			if(onCloseHandler != null){
				StartCoroutine(DelayInvoke(onCloseHandler, 0f));
			}
		}

		//初始化拼图墙
		public void InitPuzzleView(IUser user, IPuzzleMissionConfigList missionConfigList, IRewardDic rewardDic){
			this.rewardDic = rewardDic;
			this.user = user;
			this.missionConfigList = missionConfigList;

			PuzzleBookCover cover;
            int totalPicNum = 0;
            
			// Book numbers passed to the user are 1-based, so cover i maps to book i + 1. The new
			// mark shows only when that book has at least one picture.
			for(int i = 0;i < bookCovers.Length;i++){
				cover = bookCovers[i];

                totalPicNum = user.TotalPuzzlePicOfBook(i + 1, 5);
                cover.SetCurrLevel(user.maxLevelIndex, (user.HasNewOfBook(i + 1) && totalPicNum > 0));
                cover.SetGoal(totalPicNum, 20);
			}
		}

		override public void Refresh()
		{
			// Clearing currentNode first means baseNode is shown without a Hide animation on
			// whatever panel was active before.
			currentNode = null;

			SwitchTo(this.baseNode);
		}
		
		/// <summary>
		/// Opens the book.
		/// </summary>
		/// <param name="book">Book.</param>
		public void OpenBook(PuzzleBookCover book)
		{
			if(!LockUI(1f))
				return;

			DefaultButton.audioService.Play(AudioId.MailBoxOpen, true);
			// Book indexes are 1-based, so book 2 reads catalogPageNums[1] and totalPages[1]. The
			// book's InitPuzzleView runs after these values are set.
			puzzleBook.onGetAward = onGetAwardHandler;
			//开一下书
			puzzleBook.bookIndex = book.bookIndex;
			puzzleBook.catalogPageNum = catalogPageNums[book.bookIndex-1];
			puzzleBook.totalPage = totalPages[book.bookIndex-1];
			puzzleBook.InitPuzzleView(user, missionConfigList, localizationService, rewardDic);
			book.newNode.SetActive(false);
			SwitchTo(puzzleBook.gameObject);
		}

		//点击返回   首页
		public void BackToBase(){
			if(!LockUI(1f))
				return;

			SwitchTo(this.baseNode);
		}

		// To detail
		public void OnShowPicDetail(PuzzlePic pic)
		{
			// Remove UI new mark
			pic.RemoveNew ();

			int index = 0;
			// The page number comes from integer division by ten, so picture 37 looks up page 3.
			// The stored index is 1-based; if the id is not in the list, no detail is shown.
			picList = user.GetPicListOfPage(pic.picId/10);
			for(int i = 0;i < picList.Count; i++){
				if(picList[i] == pic.picId){
					index = i + 1;
					ShowPicDetail (index);
					break;
				}
			}
		}
		public void ShowNextPicDetail(){
			// Moves forward only while a later picture exists. For example, with picIndex 4 of 4,
			// nothing happens.
			if (picIndex < picList.Count) {
				ShowPicDetail (picIndex + 1);
			}
		}
		public void ShowPrePicDetail(){
			if (picIndex > 1) {
				ShowPicDetail (picIndex - 1);
			}
		}
		private void ShowPicDetail(int index){
			// An index past the end is ignored. Indexes below 1 are expected to be prevented by
			// the callers' guards.
			if (index > picList.Count) {
				return;
			}
			picIndex = index;
			int picId = picList [index - 1];

			IPuzzleMissionConfig config = missionConfigList.GetPuzzleMission(picId);
			// The texture is loaded from Resources by picture id under PIC_DIR.
			detailPic.mainTexture = (Texture)Resources.Load(PIC_DIR + picId, typeof(Texture));
			detailLabel.text = localizationService.GetText(config.desc, new object[]{
				config.goalPara1
			});
			// The arrow buttons show only when a neighbour exists, matching the guards in
			// ShowNextPicDetail and ShowPrePicDetail.
			detailNextBt.SetActive(picIndex < picList.Count);
			detailPreBt.SetActive(picIndex > 1);

			// refresh
			detailPic.gameObject.SetActive(false);
			// Turning the widget off and on again refreshes it after its texture changes.
			detailPic.gameObject.SetActive(true);
            
			StartCoroutine(
				SwitchWindow (null, detailNode)
			);
		}
		public void HidePicDetail(){
			if(!LockUI(0.6f))
				return;
			StartCoroutine(
				SwitchWindow(detailNode, null)
			);
		}
		public void OnShare(PuzzleBook book){
			if(!LockUI(0.6f))
				return;

			if(onShareHandler != null){
				book.ShareHide (true);
				// The book's share-hidden state is switched on before capture and off again in the
				// callback. The 40-pixel padding widens the captured area around sharePage.
				StartCoroutine (TakeViewShot (40, 40, sharePage, (path) => {
					book.ShareHide(false);

					var shareText = localizationService.GetText("puzzle_mission_album_share", new object[]{});
					SocialConnector.Share(shareText, string.Empty, path);
				}));
			}
		}
		public void OnSharePic(PuzzlePic pic){
			if(!LockUI(1f))
				return;

			if(onShareHandler != null){
				pic.ShareHide(true);
				StartCoroutine (TakeViewShot (50, 50, sharePic, (path) => {
					pic.ShareHide(false);

					var shareText = localizationService.GetText("puzzle_mission_album_share", new object[]{});
					SocialConnector.Share(shareText, string.Empty, path);
				}));
			}
		}

		/// <summary>
		/// Coroutine that turns the frame sprite's on-screen rectangle, plus padding, into pixel
		/// coordinates, reads those pixels into a PNG under persistentDataPath, and passes the file
		/// path to done.
		/// </summary>
		IEnumerator TakeViewShot(int pad_x, int pad_y, UISprite sprite, Action<string> done)
		{
			sprite.gameObject.SetActive(true);

			// Waiting for the end of the frame lets the newly enabled sprite be drawn before its
			// position is measured.
			yield return new WaitForEndOfFrame();

			Transform spTrans = sprite.transform;
			Vector3 pos = spTrans.localPosition;
			float device_width = Screen.width;
			float device_height = Screen.height;
			float standard_aspect = 1280f / 2048f;
			float device_aspect = device_width / device_height;

			float real_width = device_width;
			float real_height = device_height;

			float real_x = 0;
			float real_y = 0;

			float scale = 1;

			Vector3 localScal = spTrans.localScale;

			// The scale fits a 1280 by 2048 layout to the screen's limiting side. On a 1080x1920
			// screen the aspect is 0.5625, below 0.625, so scale is 1080/1280 = 0.84375.
			if(device_aspect < standard_aspect){
				scale = device_width / 1280;
			}else{
				scale = device_height / 2048;
			}

			real_width = (sprite.width * localScal.x + pad_x) * scale;
			real_height = (sprite.height * localScal.y + pad_y) * scale;

			real_width = Math.Min(real_width, device_width);
			real_height = Math.Min(real_height, device_height);

			// The rectangle is centred on the screen and shifted by the sprite's local position.
			// With a 600-wide sprite, padding 40 and scale 0.84375, the width is 540 and x is
			// (1080 - 540) / 2 = 270 plus pos.x * 0.84375.
			real_x = (device_width - real_width) / 2 + pos.x * scale;
			real_y = (device_height - real_height) / 2 + pos.y * scale;

			// A rectangle that starts left of or below the screen is trimmed, so ReadPixels never
			// reads from negative coordinates.
			if(real_x < 0){
				real_width += real_x;
				real_x = 0;
			}

			if(real_y < 0){
				real_height += real_y;
				real_y = 0;
			}

			// ReadPixels reads the current render target, so it runs at the end of a frame once
			// rendering is complete.
			yield return new WaitForEndOfFrame();
			
			Texture2D tex = new Texture2D((int)real_width, (int)real_height, TextureFormat.RGB24, false);
			tex.ReadPixels(new Rect((int)real_x, (int)real_y, (int)real_width, (int)real_height),0,0);
			tex.Apply();
			byte[] screenshot = tex.EncodeToPNG ();
			
			// The timestamp and size in the name keep each capture as a separate file.
			string filename = string.Format(@"screen_{0}x{1}_{2}.png", (int)real_width, (int)real_height, DateTime.Now.ToString ("yyyy-MM-dd_HH-mm-ss")); 
			string path = Application.persistentDataPath + "/" + filename;
			File.WriteAllBytes (path, screenshot);

			sprite.gameObject.SetActive(false);

			if(done != null) done(path);
		}

		void ResetState(GameObject obj)
		{
			obj.transform.localScale =Vector3.one;
			UIWidget widget = obj.GetComponent<UIWidget>();
			if(widget)
			{
				widget.color = Color.white;
			}
		}

		/// <summary>
		/// 切换界面
		/// </summary>
		/// <param name="newNode">New node.</param>
		private void SwitchTo(GameObject newNode){
			// currentNode changes right away rather than when the coroutine ends, so a quick
			// second switch hides this new node.
			StartCoroutine (SwitchWindow (currentNode, newNode));

			this.currentNode = newNode;
		}


		//切换窗口
		private IEnumerator SwitchWindow (GameObject oldNode, GameObject newNode)
		{
			// Timeline: the old panel gets Hide, the new panel gets Show after 0.3 s, and the old
			// panel is deactivated 0.5 s later. With no old panel, Show plays at once.
			if (oldNode != null) {
				TriggerAnimation (oldNode, ANIMATION_STATE_TRIGGER_HIDE);
                yield return new WaitForSeconds (0.3f);
			}

			if (newNode != null) {
				TriggerAnimation (newNode, ANIMATION_STATE_TRIGGER_SHOW);
			}
			
            if (oldNode != null) {
                yield return new WaitForSeconds (0.5f);
			    oldNode.SetActive (false);
            }
            yield break;
		}

		private void TriggerAnimation(GameObject obj, string trigger)
		{
			if (obj == null) {
				return;
			}

			Animator animator = obj.GetComponent<Animator> ();
			if (animator == null) {
				return;
			}
			// The object is activated because an Animator on an inactive object does not run. Both
			// triggers are reset so a trigger that is still pending cannot fire after the one set
			// here.
			obj.SetActive (true);
			animator.ResetTrigger (ANIMATION_STATE_TRIGGER_HIDE);
			animator.ResetTrigger (ANIMATION_STATE_TRIGGER_SHOW);
			animator.SetTrigger (trigger);
		}

	}
}
