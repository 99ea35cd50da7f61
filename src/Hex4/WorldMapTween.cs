/*
 * Moves world map pages each frame according to currentTweenState. Dragging eases dragMap toward
 * dragTargetPos and shifts its parallax layers. Auto slides and fades fadeOutMap away while
 * fadeInMap slides and fades into place. InitFadeInMap and InitFadeOutMap pick sides from
 * direction, so direction must be set first. Nothing here sets Dragging or Auto; TweenMap returns
 * the state to None once both maps are done, and onFadeInTweenEnd and onDragEnd fire on arrival.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
	public class WorldMapTween : MonoBehaviour
	{
		/// <summary>
		/// Distance in local x units that a page moves during a fade.
		/// </summary>
		public const float TWEEN_SPAN = 200;
		/// <summary>
		/// Lerp rate per second: each frame closes Time.deltaTime * 20 of the remaining gap, about
		/// a third at 60 fps.
		/// </summary>
		public const float TWEEN_RATE = 20;
		/// <summary>
		/// Scales the alpha rate to 20 * 0.7 = 14 per second, so the fade trails the slide.
		/// </summary>
		public const float MAP_TWEEN_RATE = 0.7f;
		
		public enum TweenState
		{
			None,
			Dragging,
			Auto
		}		
		
		public TweenState currentTweenState = TweenState.None;
		
		/// <summary>
		/// Off-screen x used to park a page that has faded out.
		/// </summary>
		public static float HORIZONTAL_WIDTH = 2048;
		
		[HideInInspector]
		public Vector3 fadeInTargetPos;
		[HideInInspector]
		public Vector3 fadeOutTargetPos;
		[HideInInspector]
		public Vector3 dragTargetPos;
		[HideInInspector]
		public WorldMapPath_New fadeInMap;
		[HideInInspector]
		public WorldMapPath_New fadeOutMap;
		[HideInInspector]
		public WorldMapPath_New dragMap;
		
		private int _direction;
		
		public event System.Action onFadeInTweenEnd;
		public event System.Action onDragEnd;		
			
		void Update()
		{					
			if(currentTweenState == TweenState.Dragging)
			{
				DragMap();				
			}
			else if(currentTweenState == TweenState.Auto)
			{
				TweenMap();				
			}
		}
		
		void DragMap()
		{
			if(dragMap != null)
			{
				// Stops once within 1 unit of the target; the map stays there rather than snapping
				// to the target.
				if (Mathf.Abs(dragMap.transform.localPosition.x - dragTargetPos.x) > 1){
					dragMap.transform.localPosition = 
						Vector3.Lerp(dragMap.transform.localPosition, dragTargetPos, Time.deltaTime * TWEEN_RATE);
					MoveMapLayers(dragMap);
				}
				else 
				{
					dragMap = null;
					onDragEnd();
				}
			}
		}
		
	
		public int direction
		{
			get{return _direction;}
			set{_direction = value;}
		}
		
		void TweenMap()
		{			
			if(fadeOutMap != null)
			{
				Vector3 pos = fadeOutMap.transform.localPosition;
				// Eases position and alpha together until x is within 1 unit of the target.
				if (Mathf.Abs(pos.x - fadeOutTargetPos.x) > 1){
					fadeOutMap.transform.localPosition = 
						Vector3.Lerp(fadeOutMap.transform.localPosition, fadeOutTargetPos, Time.deltaTime * TWEEN_RATE);
					UIWidget widget = fadeOutMap.GetComponent<UIWidget>();
					Color color = widget.color;
					color.a = Mathf.Lerp(color.a, 0, Time.deltaTime * TWEEN_RATE*MAP_TWEEN_RATE);					
					widget.color = color;					
				}				
				else 
				{					
					UIWidget widget = fadeOutMap.GetComponent<UIWidget>();
					Color color = widget.color;
					color.a = 0;
					widget.color = color;	
					// On arrival the page is parked a full width away on the side given by
					// direction and restored to alpha 1.
					ResetMapLayers(fadeOutMap);
					if(direction > 0)
						fadeOutMap.transform.localPosition 	= new Vector3(HORIZONTAL_WIDTH, 0, 0);
					else 
						fadeOutMap.transform.localPosition  = new Vector3(-1 * HORIZONTAL_WIDTH, 0, 0);
					color.a = 1;	
					widget.color = color;		
					fadeOutMap = null;
				}
			}			
	
			if(fadeInMap != null)
			{
				if (Mathf.Abs(fadeInMap.transform.localPosition.x - fadeInTargetPos.x) > 1){
					fadeInMap.transform.localPosition = 
						Vector3.Lerp(fadeInMap.transform.localPosition, fadeInTargetPos, Time.deltaTime * TWEEN_RATE);
					UIWidget widget = fadeInMap.GetComponent<UIWidget>();
					Color color = widget.color;
					color.a = Mathf.Lerp(color.a, 1, Time.deltaTime * TWEEN_RATE*MAP_TWEEN_RATE);
					widget.color = color;
				}
				else 
				{
					UIWidget widget = fadeInMap.GetComponent<UIWidget>();
					Color color = widget.color;
					color.a = 1;
					widget.color = color;
					ResetMapLayers(fadeInMap);
					fadeInMap = null;
					onFadeInTweenEnd();
				}
			}
			
			// The state returns to None only after both fades have finished.
			if(fadeInMap == null && fadeOutMap == null)
				currentTweenState = TweenState.None;
		}
	
		private void MoveMapLayers(WorldMapPath_New map)
		{			
			foreach (WorldMapLayer layer in map.GetComponentsInChildren<WorldMapLayer>())
			{
				// Parallax: each layer moves by the map's x times its offset_x; for example, map x
				// -100 and offset_x 0.5 put the layer 50 units left of its initial position.
				float offset_x = map.transform.localPosition.x * layer.offset_x;
				layer.transform.localPosition = new Vector3(layer.initPostion.x + offset_x, layer.initPostion.y, layer.initPostion.z);					
			}
		}
		
		private void ResetMapLayers(WorldMapPath_New map)
		{
			foreach (WorldMapLayer layer in map.GetComponentsInChildren<WorldMapLayer>())
				layer.Reset();
		}
		
		public void InitFadeInMap(WorldMapPath_New map)
		{
			try
			{
				UIWidget widget = map.GetComponent<UIWidget>();
				Color color = widget.color;
				color.a = 0;
				widget.color = color;
				// Example: direction 1 starts the page at x -200 with alpha 0, and TweenMap brings
				// it to x 0 at alpha 1.
				float distance = direction > 0 ? -1 * TWEEN_SPAN : TWEEN_SPAN;
				map.transform.localPosition = new Vector3(distance, 0, 0);
				fadeInTargetPos = Vector3.zero;
				fadeInMap = map;
			}catch(System.Exception){}
		}
		
		public void InitFadeOutMap(WorldMapPath_New map)
		{
			try
			{
				UIWidget widget = map.GetComponent<UIWidget>();
				Color color = widget.color;
				color.a = 1;
				widget.color = color;
				float distance = direction > 0 ? TWEEN_SPAN : -1 * TWEEN_SPAN;
				// Example: direction 1 and a page at x 0 give a target of x 200, so both pages
				// travel toward +x.
				fadeOutTargetPos = new Vector3(map.transform.localPosition.x + distance, 0, 0);
				fadeOutMap = map;				
			}catch(System.Exception){}
		}
	}
}
