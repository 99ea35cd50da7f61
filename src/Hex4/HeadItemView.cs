/*
 * A clickable avatar cell: Init sets its sprite name and id, and a click marks it selected, dims
 * it to half alpha and raises onSelectHead with its id. A click on a cell that is already selected
 * does nothing.
 */
using System;
using UnityEngine;
namespace Alsanor.Hex4{
	public class HeadItemView:MonoBehaviour{
		
		public event Action<string,bool> onSelected=(a,b)=>{};
		public event Action<int> onSelectHead;

		public GameObject on;
		public GameObject off;
		public UISprite head;
		public int id;

		private bool _selected;
		
		void Awake(){
			ResetValues();
		}
		
		public bool Selected {
			set{
				head.alpha= value?0.5f:1f;
				_selected=value;
			}
			get {return _selected;}
		}

		public void Init(string iconName, int id){
			head.spriteName=iconName;
			this.Selected=false;
			this.id=id;
		}

		public void OnItemSelected(){
			if(Selected){ return;}
			Debug.LogWarning("OnItemSelected");
			Selected=!Selected;
			if(onSelectHead!=null){
				onSelectHead(id);
			}
		}
		void OnDisable(){
		}
		
		void ResetValues(){
			Selected=false;
			id=0;
		}
	}

	public class HeadData{
		public int h_id{ get; set; }
		/// <summary>
		/// The sprite name comes from the id alone, so h_id 7 gives "7".
		/// </summary>
		public string h_icon{
			get{
				return string.Empty+h_id;
			}
		}
	}
}
