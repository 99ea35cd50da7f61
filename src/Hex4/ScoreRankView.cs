/*
 * Shows a leaderboard panel that slides up and down and pages through ranked players five at a
 * time. RefreshPlayerRank stores the player dictionary and the image cache, then draws the first
 * page. FirstGroup and LastGroup switch between the two pages and toggle the arrows. The PopIn and
 * PopOut coroutines move the panel by changing currPos each frame. OnDelete ends with OnDeleteDone
 * once the panel is hidden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4{

	public class PlayerScore{
		public int rank;
		public int score;
		public string avatar;
		public string name;
		public string fb_id;
		public bool self;
		public PlayerScore(){}
	}

	public class ScoreRankView:WireableView,IScoreRankView{
		
		public event Action onLoginFacebook;
		public event Action OnDeleteDone;

		[HideInInspector]
		public float delayShow;
		public ScoreRankPlayer playerPrefab;
		public UIGrid grid;
		public GameObject arrowLeft;
		public GameObject arrowRight;
		public GameObject fbBt;
		private IDictionary<int, PlayerScore> playerDic;
		
		private Transform _trans;
		private Transform trans{ get { if(_trans==null){_trans=transform;} return _trans;}}
		/// <summary>
		/// currPos is the panel's local y. Values above -200 count as shown, and OnDelete and
		/// OnPopIn use this to decide whether to animate.
		/// </summary>
		private int currPos;

		private IImageCachingService imageCaching;
		private bool isNPCScore;

		public string userHead { get; set; }
		public string userName { get; set; }

		private int moveStep=30;

		public override void Refresh () {
			currPos=-400;
			trans.localPosition=new Vector3(0,currPos);
		}

		public void OnDelete(){
			// Only a panel that is active and shown slides out first; otherwise OnDeleteDone fires
			// at once.
			if(gameObject.activeInHierarchy&&currPos>-200){
				StopAllCoroutines();
				StartCoroutine(PopOut());
			}else{
				Close();
			}
		}
		
		public void OnPopIn(float delay=0){
			// A panel already shown (above -200) is left alone, so a second call does not restart
			// the slide. this==null is true for a destroyed Unity object.
			if(this==null||!gameObject.activeInHierarchy||currPos>-200){ return;}
			StopAllCoroutines();
			StartCoroutine(PopIn(delay)); 
		}

		void Close(){
			OnDeleteDone();
		}

		private IEnumerator PopIn(float delay){
			if(delay>0.01f){
				yield return new WaitForSeconds(delay);}
			currPos=-360;
			while(currPos<0){
				// Steps of 30 from -360 reach 0 in 12 frames. Math.Min clamps the last step so the
				// panel stops exactly at 0.
				currPos=Math.Min(0,currPos+moveStep);
				trans.localPosition=new Vector3(0,currPos);
				yield return new WaitForEndOfFrame();
			}
			yield break;
		}
		
		private IEnumerator PopOut(){
			currPos=0;
			while(currPos>-360){
				// Steps of (int)(30*1.2)=36 from 0 pass -360 after 10 frames, then Close raises
				// OnDeleteDone.
				currPos-=(int)(moveStep*1.2f);
				trans.localPosition=new Vector3(0,currPos);
				yield return new WaitForEndOfFrame();
			}
			Close();
			yield break;
		}
		
		public void RefreshPlayerRank(IDictionary<int, PlayerScore> players,IImageCachingService _imageCaching,bool _isNPCScore){
			imageCaching=_imageCaching;
			playerDic=players;
			isNPCScore=_isNPCScore;
			FirstGroup();
		}

		public void LastGroup(){
			// The second page starts at the sixth entry, so with fewer than six players this does
			// nothing.
			if(playerDic==null||playerDic.Count<6){return;}
			ShowPlayers(6);
			arrowLeft.SetActive(true);
			arrowRight.SetActive(false);
		}
		
		public void FirstGroup(){
			if(this==null){ return;}
			
			ShowPlayers(1);
			arrowLeft.SetActive(false);
			// The right arrow shows only when a second page exists and the scores are not NPC
			// scores.
			arrowRight.SetActive(playerDic != null && !isNPCScore && playerDic.Count>5 );
		}

		public void ShowFBBt(bool show){
			if(fbBt!=null){
				fbBt.SetActive(show);
			}
		}
		public void OnLoginFacebook(){
			if(onLoginFacebook!=null){
				onLoginFacebook();
			}
		}

		private void ShowPlayers(int start){
			if(grid==null){ return; }
			NGUITools.DestroyChildren(grid.transform);
			if(playerDic==null) return;
			int i=0;
			// i counts non-null entries in enumeration order. Entries start to start+4 are shown,
			// and each gets rank i, so start 6 shows entries 6-10 ranked 6-10.
			foreach(KeyValuePair<int, PlayerScore> pair in playerDic){
				if(pair.Value==null) continue;
				i++;
				if(i<start)continue;
				if(i>=start+5||i>playerDic.Count){
					break;}
				pair.Value.rank=i;
				AddPlayer(pair.Value);
			}
			grid.repositionNow=true;
		}

		private void AddPlayer(PlayerScore player){
			GameObject item=NGUITools.AddChild(grid.gameObject,playerPrefab.gameObject);
			ScoreRankPlayer rankPlayer=item.GetComponent<ScoreRankPlayer>();
			// The item is named by its zero-padded rank, so rank 3 becomes "03".
			item.name=player.rank.ToString("D2");
			rankPlayer.nameLabel.text= player.self?userName:player.name;
			// A score of zero or less shows "0". "#,###" groups thousands, so 12345 becomes 12,345
			// with the current culture's separator.
			rankPlayer.scoreLabel.text= player.score>0?player.score.ToString("#,###"):"0";
			Sprite headImage=null;
			// A cached Facebook image is looked up under "fb"+fb_id. With no fb_id, SetHead gets
			// null and only the avatar name.
			if(!string.IsNullOrEmpty(player.fb_id)){
				headImage=imageCaching.GetImage("fb"+player.fb_id);
			}
			rankPlayer.SetHead(player.self?userHead:player.avatar,headImage);
			rankPlayer.SetRank(player.rank);
			rankPlayer.selfLabel.SetActive(player.self);
			item.SetActive(true);
		}
	}
}
