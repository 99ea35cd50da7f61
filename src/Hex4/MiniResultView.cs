/*
 * Shows the avatar animation and mini character info, and turns its two buttons into deferred
 * onCancel and onAvatar events. AddAnimation instantiates a body animation prefab into
 * avatarContainer. Both button handlers clear that container before raising their event, so each
 * shown animation is removed when the screen is left.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
    public class MiniResultView : WireableView, IMiniResultView
    {

        public GameObject avatarContainer;

        public UILabel mini_name;
        public UILabel mini_desc;
        public UISprite mini_icon;

        public event System.Action onCancel;
        public event System.Action onAvatar;

        public MiniResultView()
            : base()
        {
        }

        public void AddAnimation(int avatarID, List<int> items, IAvatarAnimation ani)
        {
            GameObject newAni = null;
            // Only the body layer is shown: its animationName picks the prefab and its fpaps sets
            // the playback rate.
            var bodyLayer = ani.GetAnimationLayerByItemID(AvatarAnimation.BODY_ITEM_ID);

            newAni = GetMypageAniPrefab(bodyLayer.animationName);
            newAni.transform.SetParent(avatarContainer.transform);
            newAni.transform.localScale = new Vector3(1, 1, 1);
            newAni.transform.localPosition = Vector3.zero;
            var movieClip = newAni.GetComponent<GAF.Core.GAFMovieClip>();
            // The value is cast to uint, so fpaps must not be negative.
            movieClip.settings.targetFPS = (uint)bodyLayer.fpaps;
            movieClip.settings.spriteLayerValue = 25;
        }

        private GameObject GetMypageAniPrefab(string name)
        {
            return GetPrefab("Prefabs/MyPage/Animation/", name);
        }

        private GameObject GetPrefab(string path, string prefabname)
        {
            // For example, GetMypageAniPrefab("idle") loads "Prefabs/MyPage/Animation/idle".
            string prefabPath = path + prefabname;
            // If nothing at this path loads as a GameObject, prefab is null and Instantiate
            // throws.
            GameObject prefab = Resources.Load(prefabPath) as GameObject;
            GameObject newObject = (GameObject)GameObject.Instantiate(prefab);
            return newObject;
        }

        public void OnCancel()
        {
            // A 0.4 second lock keeps a double tap from raising the event twice; a tap that gets
            // no lock is dropped.
            if (false == LockUI(0.4f))
            {
                return;
            }
            StartCoroutine(DelayInvoke(() =>
            {
                NGUITools.DestroyChildren(avatarContainer.transform);
                onCancel.Invoke();
            }, 0f));
        }

        public void OnAvatar()
        {
            if (false == LockUI(0.4f))
            {
                return;
            }
            StartCoroutine(DelayInvoke(() =>
            {
                NGUITools.DestroyChildren(avatarContainer.transform);
                onAvatar.Invoke();
            }, 0f));
        }

        public void SetMiniData(string icon, string title, string desc)
        {
            mini_icon.spriteName = icon;
            mini_name.text = title;
            mini_desc.text = desc;
        }

        void OnDestroy()
        {
            ResourcesReloadManager.RemoveAllGafMovies(gameObject);
        }
    }
}
