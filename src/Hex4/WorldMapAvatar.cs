/*
 * Moves the player marker on the world map. It either jumps to a node or slides from the last node
 * over one second, then plays an unlock effect and calls animationFinished. A touch mask is shown
 * during the slide. The marker also shows either a picture sprite scaled to its frame or a
 * UISprite head picked by id.
 */
using System;
using System.Collections;
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Hex4
{
    public class WorldMapAvatar : MonoBehaviour
    {
        /// <summary>
        /// The picture is scaled to 85% of this object's renderer width.
        /// </summary>
        private static readonly float FRIEND_PICTURE_FRAME_RELATION = 0.85f;
        
        /// <summary>
        /// The highlight and unlock effect sit 0.8 units below the marker.
        /// </summary>
        private readonly Vector3 avatarOffset = new Vector3(0f, 0.8f, 0f);
        
        public Sprite _placeholderPrefab;
        public SpriteRenderer _userPicture;
        public UISprite _userHead;
        public GameObject _activeNodeHighlight;
        public GameObject _animateUnlockPrefab;
        public GameObject _touchMask;

        public System.Action animationFinished { get; set; }

        /// <summary>
        /// The animated path calls animationFinished when it ends, so that callback should be set
        /// before animate is true.
        /// </summary>
        public void SetPosition(Vector3 lastPosition, Vector3 newPosition, bool animate)
        {
            _activeNodeHighlight.transform.localPosition = newPosition - avatarOffset;
            if (animate)
            {
                this.gameObject.SetActive(true);
                _activeNodeHighlight.SetActive(false);
                StartCoroutine(AnimateLevelUnlock(1,lastPosition, newPosition, Equations.Linear));
            }
            else
            {
                transform.localPosition = newPosition;
                _activeNodeHighlight.SetActive(true);
                this.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Any exception from hiding the mask is ignored.
        /// </summary>
        void OnDisable()
        {
            try
            {
                this._touchMask.SetActive(false);
            }
            catch (Exception)
            {
                
            }
        }

        IEnumerator AnimateLevelUnlock(float duration, Vector3 startValue, Vector3 endValue, EquationDelegate equation) 
        {
            // When the start and end match, the callback runs at once, with no mask and no effect.
            if (startValue.Equals(endValue))
            {
                this.animationFinished();
                yield break;
            }
            _touchMask.SetActive(true);
            float t = 0;
            while (t < duration)
            {
                // The equation gives the Lerp fraction from 0 to 1, e.g. halfway at t 0.5 for a
                // linear curve.
                float f = equation(t, duration, 0, 1);
                gameObject.transform.localPosition = Vector3.Lerp(startValue, endValue, f);
                t += Time.deltaTime;
                yield return new WaitForFixedUpdate();
            }
            
            // The marker snaps to the exact end, since the loop stops on its last step before
            // duration.
            this.gameObject.transform.localPosition = endValue;
            
            GameObject unlock = (GameObject)Instantiate(_animateUnlockPrefab);
            unlock.transform.parent = transform.parent;
            unlock.transform.localPosition = endValue - avatarOffset;
            // The unlock effect stays for 1.3 s in total before it is destroyed.
            yield return new WaitForSeconds(0.3f);
            yield return new WaitForSeconds(1);
            Destroy(unlock);
            _activeNodeHighlight.SetActive(true);
            this.animationFinished();
            _touchMask.SetActive(false);
        }

        public void SetUserPicture (Sprite picture)
        {
            this._userPicture.gameObject.SetActive(true);
            this._userHead.gameObject.SetActive(false);
            // The scale is reset to one first, so the bounds below measure the unscaled picture.
            // For example, a frame width of 2 and a picture width of 1.7 give 2 * 0.85 / 1.7 = 1.
            _userPicture.gameObject.transform.localScale = Vector3.one;
            _userPicture.sprite = picture;
            Bounds placeholderBounds = GetComponent<Renderer>().bounds;
            float scaleValue = placeholderBounds.size.x * FRIEND_PICTURE_FRAME_RELATION / _userPicture.bounds.size.x;
            _userPicture.gameObject.transform.localScale = new Vector3(scaleValue, scaleValue, scaleValue);
            _touchMask.SetActive(false);
        }
        public void SetUserHead(int h_id)
        {
            this._userPicture.gameObject.SetActive(false);
            this._userHead.gameObject.SetActive(true);
            // The sprite name is the id as text, e.g. 12 → "12".
            this._userHead.spriteName = h_id + string.Empty;
            _touchMask.SetActive(false);
        }
    }
}
