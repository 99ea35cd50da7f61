/*
 * Shows up to four buff item icons on a canvas, then flies each one onto the game board and
 * reports the board entity it landed on. InitItems stores the board, buff dictionary, IDs and icon
 * names, blanks every slot and starts DelayPlayRoundObjectiveAndItems. After delayPlayTime that
 * coroutine loads the icons into the slot group whose length equals the icon count, then starts
 * one PlayItemsFlyAnimation per slot, flyIntervalTime apart. Each flight picks a board target from
 * the buff type, tweens the slot there with AnimateItemFly, raises onInitItem and puts the slot
 * back. The canvas is hidden delayHideBgTime after the last flight is started.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Alsanor.Hex4 {
    public class UIAnimationView_UGUI : Alsanor.Strange.Mediators.MediatableView, IUIAnimation_UGUI{
        /// <summary>
        /// Resources folder prefix; an icon name is appended to it, so a name X is loaded from
        /// AvatarItems/X.
        /// </summary>
        const string AVATAR_ITEM_PATH = "AvatarItems/";
        /// <summary>
        /// Four preset slot groups, chosen by matching their Length to the icon count; if two
        /// groups share a length, the one checked later wins, with itemsFour checked last.
        /// </summary>
        public SpriteRenderer[] itemsOne;
        public SpriteRenderer[] itemsTwo;
        public SpriteRenderer[] itemsThree;
        public SpriteRenderer[] itemsFour;
        public GameObject canvas;
        public GameObject aniPanel;
        /// <summary>
        /// Timings in seconds: wait before icons appear, wait before the first flight, duration of
        /// one flight, gap between flight starts, and wait after the last start before the canvas
        /// is hidden.
        /// </summary>
        public float delayPlayTime;
        public float delayFlyItemTime;
        public float flyItemTime;
        public float flyIntervalTime;
        public float delayHideBgTime;
        /// <summary>
        /// Scale a slot shrinks toward while flying; with 0.6 it goes from 1 down toward 0.6.
        /// </summary>
        public float flyItemScale;
        
        /// <summary>
        /// Added to the target tile's screen Y, so the slot lands 1.4 units above the tile's
        /// computed position.
        /// </summary>
        float BOARD_OFFSET_Y = 1.4f;

        /// <summary>
        /// Buff types that get a flight; a slot whose buff type is not a key here is only blanked
        /// and never moves.
        /// </summary>
        public static Dictionary<BuffTypeID,ITEM_FLY_ID> item_target_map = new Dictionary<BuffTypeID, ITEM_FLY_ID>{
            {BuffTypeID.INIT_BOMB, ITEM_FLY_ID.Board},
            {BuffTypeID.MINI_INIT_BOMB, ITEM_FLY_ID.Board},
            {BuffTypeID.BOSS_STUNNED_AT_START, ITEM_FLY_ID.Board},
            {BuffTypeID.BOSS_DAMAGE_AT_START, ITEM_FLY_ID.Board},
        };

        /// <summary>
        /// Raised after a flight lands, with the target board entity and the buff ID.
        /// </summary>
        public event Action<Entitas.Entity, int> onInitItem;
        private List<int> itemIDs { get; set; }
        private List<string> itemIcons { get; set; }
        private IBuffDic buffDic { get; set; }
        private IBoard _board { get; set; }

		void Start () {
            ClearObjectiveAndItem();
        }

        /// <summary>
        /// Fields are set before the coroutine starts because the flights read buffDic and _board
        /// later. itemIDs and itemIcons are read by the same index, so both must be in the same
        /// order and at least as long as the chosen group.
        /// </summary>
        public void InitItems(List<int> itemIDs, List<string> itemIcons, IBuffDic buffDic, IBoard board)
        {
            canvas.SetActive(true);
            _board = board;
            this.buffDic = buffDic;
            this.itemIDs = itemIDs;
            this.itemIcons = itemIcons;
            ClearObjectiveAndItem();
            StartCoroutine(DelayPlayRoundObjectiveAndItems(this.itemIDs, this.itemIcons));
        }

        /// <summary>
        /// Only blanks sprites; positions and scales are restored by each flight when it ends.
        /// </summary>
        void ClearGroup(SpriteRenderer[] group) {
            var count = group.Length;
            for(int i = 0; i < count; i++) {
                var item = group[i];
                item.sprite = null;
            }
        }

        void ClearObjectiveAndItem() {
            ClearGroup(itemsOne);
            ClearGroup(itemsTwo);
            ClearGroup(itemsThree);
            ClearGroup(itemsFour);
        }

        /// <summary>
        /// Flights are started without being awaited, so they overlap, each one starting
        /// flyIntervalTime after the previous one.
        /// </summary>
        IEnumerator DelayPlayRoundObjectiveAndItems(List<int> itemIDs, List<string>  itemIcons)
        {
            yield return new WaitForSeconds(delayPlayTime);
            InitItems(this.itemIcons);

            yield return new WaitForSeconds(delayFlyItemTime);
            // Null when no group length equals the icon count; then nothing flies, but the canvas
            // is still hidden at the end.
            var itemGroup = GetTargetGroup(itemIcons);
            if(itemGroup != null){
                for (int j = 0; j < itemGroup.Length; j++)
                {
                    yield return new WaitForSeconds(flyIntervalTime);
                    var itemContainer = itemGroup[j];
                    // itemIDs[j] pairs with the slot that InitItems filled from itemIcons[j].
                    StartCoroutine(PlayItemsFlyAnimation(itemContainer.transform, itemIDs[j]));
                }
            }
            yield return new WaitForSeconds(delayHideBgTime);
            canvas.SetActive(false);
        }

        IEnumerator PlayItemsFlyAnimation(Transform item, int buffID) {
            var buff = buffDic.getBuffById(buffID);
            BuffTypeID buffTypeID = (BuffTypeID)buff.buff_type;
            var sp = item.GetComponent<SpriteRenderer>();
            if(!item_target_map.ContainsKey(buffTypeID)){
                sp.sprite = null;
                yield break;
            }

            // The slot is moved under aniPanel for the flight; its parent and local position are
            // saved here and restored at the end, so it is back in its group for the next run.
            Transform oldParent = item.parent;
            Vector3 oldPos = item.localPosition;
            item.SetParent(aniPanel.transform);

            // SetParent keeps the world position by default, so this local position is already
            // relative to aniPanel.
            var starPos = GetStartPostion(item.gameObject);
            {
                switch(buffTypeID){
                    case BuffTypeID.ADD_BOSS_HURT:
                    case BuffTypeID.BOSS_STUNNED_AT_START:
                        {
                            // Targets the first item carrying the BossPivot component; its board
                            // index is turned into grid X and Y, then into screen coordinates.
                            var entity = _board.FindFirstItemWithComponent(LayerId.Items, CId.BossPivot);
                            var targetIndex = entity.GetComponent<BoardPosition>(CId.BoardPosition).index;
                            var targetScreenX = _board.GetScreenX(_board.GetGridX(targetIndex));
                            var targetScreenY = _board.GetScreenY(_board.GetGridY(targetIndex), _board.GetGridX(targetIndex));
                            var endPos = new Vector3(targetScreenX, targetScreenY + BOARD_OFFSET_Y, 0);
                            // Awaited, so onInitItem fires only after the flight and its 0.3 s
                            // hold have ended.
                            yield return StartCoroutine(AnimateItemFly(item, starPos, endPos, Utils.Equations.QuadEaseIn, 0));
                            onInitItem(entity, buffID);
                        }
                        break;
                    case BuffTypeID.INIT_BOMB:
                    case BuffTypeID.MINI_INIT_BOMB:
                        {
                            // Asks for one random item; the break after the first entry means at
                            // most one target is used, and an empty result skips straight to the
                            // reset.
                            var entities = _board.FindRandomItemWithComponent(LayerId.Items, 1);
                            foreach(var key in entities.Keys)
                            {
                                var entity = entities[key];
                                var targetIndex = entity.GetComponent<BoardPosition>(CId.BoardPosition).index;
                                var targetScreenX = _board.GetScreenX(_board.GetGridX(targetIndex));
                                var targetScreenY = _board.GetScreenY(_board.GetGridY(targetIndex), _board.GetGridX(targetIndex));
                                var endPos = new Vector3(targetScreenX, targetScreenY + BOARD_OFFSET_Y, 0);
                                yield return StartCoroutine(AnimateItemFly(item, starPos, endPos, Utils.Equations.QuadEaseIn, 0));
                                onInitItem(entity, buffID);
                                break;
                            }
                        }
                        break;
                }
            }
            // Reset after the flight: sprite blanked, parent and position restored, and scale set
            // back to one because the flight shrank it.
            sp.sprite = null;
            item.SetParent(oldParent);
            item.localPosition = oldPos;
            item.localScale = Vector3.one;
            yield break;
        }
        /// <summary>
        /// Tweens position and scale together with the given easing equation, called as (elapsed,
        /// duration, start 0, total change). From (0,0) to (4,2), x is 0 plus equation(t,
        /// flyItemTime, 0, 4) and y is 0 plus equation(t, flyItemTime, 0, 2).
        /// </summary>
        IEnumerator AnimateItemFly(Transform item, Vector3 starPos, Vector3 endPos, Utils.EquationDelegate equation, float delay = 0)
        {
            var z = starPos.z;
            var distanceX = endPos.x - starPos.x;
            var distanceY = endPos.y - starPos.y;
            Vector3 pos = Vector3.zero;
            yield return new WaitForSeconds(delay);

            // Scale is 1 minus the eased amount, which runs toward targetf; with flyItemScale 0.6,
            // targetf is 0.4 and the scale moves from 1 toward 0.6.
            float targetf = 1 - flyItemScale;
            float scalef = 0;
            float t = 0f;
            Vector3 scale = Vector3.one;
            while (t < flyItemTime)
            {
                pos.x = 0;
                pos.y = 0;
                pos.x = starPos.x + equation(t, flyItemTime, 0f, distanceX);
                pos.y = starPos.y + equation(t, flyItemTime, 0f, distanceY);
                scalef = equation(t, flyItemTime, 0f, targetf);
                scale.x = 1 - scalef;
                scale.y = scale.x;
                item.localScale = scale;
                item.localPosition = pos;
                // Elapsed time advances by the frame delta until it reaches flyItemTime.
                t += Time.deltaTime;
                yield return new WaitForFixedUpdate();
            }
            // Only position is snapped to the end point; the scale keeps its last tweened value
            // until the caller sets it to one.
            item.localPosition = endPos;
            // Holds the slot at the target for 0.3 s before the awaiting caller continues.
            yield return new WaitForSeconds(0.3f);
        }

        private Vector3 GetStartPostion(GameObject startObj) {
                return startObj.transform.localPosition;
        }

        /// <summary>
        /// Each test runs without else, so the last match wins; with 2 icons and itemsTwo of length
        /// 2 the result is itemsTwo, and with no match it is null.
        /// </summary>
        private SpriteRenderer[] GetTargetGroup(List<string> itemNames) {
            SpriteRenderer[] itemGroup = null;
            var count = itemNames.Count;
            if(count == itemsOne.Length) {
                itemGroup = itemsOne;
            }
            if(count == itemsTwo.Length) {
                itemGroup = itemsTwo;
            }
            if(count == itemsThree.Length) {
                itemGroup = itemsThree;
            }
            if(count == itemsFour.Length) {
                itemGroup = itemsFour;
            }
            return itemGroup;
        }

        /// <summary>
        /// Picks the group the same way as GetTargetGroup, then gives slot i the sprite loaded from
        /// AvatarItems/ plus name i. Resources.Load returns null for a missing asset, which leaves
        /// that slot blank.
        /// </summary>
        void InitItems(List<string> itemNames) {
            SpriteRenderer[] itemGroup = null;
            var count = itemNames.Count;
            if(count == itemsOne.Length) {
                itemGroup = itemsOne;
            }
            if(count == itemsTwo.Length) {
                itemGroup = itemsTwo;
            }
            if(count == itemsThree.Length) {
                itemGroup = itemsThree;
            }
            if(count == itemsFour.Length) {
                itemGroup = itemsFour;
            }
            if(itemGroup == null) {
                return;
            }

            for(int i = 0; i < itemNames.Count; i++) {
                var item = itemGroup[i];
                var itemName = itemNames[i];
                var loadPath = AVATAR_ITEM_PATH + itemName;
                var sp = (Sprite)Resources.Load(loadPath, typeof(Sprite));
                item.sprite = sp;
            }
        }
    }
}
