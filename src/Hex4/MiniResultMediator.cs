/*
 * Drives the screen shown after a mini character is obtained. RefreshView looks up the current
 * mini character, builds its avatar animation through a chain of lookups and fills the view's icon
 * and text. The view's cancel and avatar buttons each play a click sound and dispatch a managed
 * view event. WireUp and TearDown attach and detach the same two handlers, so they must stay
 * paired.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
    public class MiniResultMediator : ManagedMediator<IMiniResultView>
    {
        [Inject]
        public IUser user { get; set; }

        [Inject]
        public IMP_RecipeWeightDic mp_recipe_dic { get; set; }

        [Inject]
        public ICharacterInfoList avatar_dic { get; set; }

        [Inject]
        public IAvatarAnimationList avatarAnimations { get; set; }

        [Inject]
        public IMiniCharDic miniChars { get; set; }

        [Inject]
        public SaveUserSignal saveUser { get; set; }


        protected override void WireUp()
        {
            view.onCancel += OnCancel;
            view.onAvatar += OnAvatar;
        }

        protected override void TearDown()
        {
            view.onCancel -= OnCancel;
            view.onAvatar -= OnAvatar;
        }

        void OnCancel()
        {
            audioService.Play(AudioId.NeutralButton);

            managedViewEvent.Dispatch("!Cancel");
        }

        void OnAvatar()
        {
            audioService.Play(AudioId.NeutralButton);

            int minicharID = user.miniLevelData.currentMiniID;
            var charNode = avatar_dic.GetCharacterByMiniID(minicharID);

            managedViewEvent.Dispatch("!ShowAvatar");
        }

        public override void RefreshView()
        {
            audioService.Play(AudioId.MinikkoGet);

            int minicharID = user.miniLevelData.currentMiniID;
            // The sound above plays before this check, so a negative mini ID still plays it but
            // leaves the view untouched.
            if (minicharID < 0) return;
            var minichar = miniChars.getMiniCharByID(minicharID);

            //显示动画
            var charNode = avatar_dic.GetCharacterByMiniID(minicharID);
            // Each lookup feeds the next: the avatar node's id and item IDs select the recipe, and
            // the recipe's aninamtion_id selects the animation that is handed to the view.
            var recipe = mp_recipe_dic.GetRecipeByAvatarID(charNode.id, charNode.getItemsID());
            var anima = avatarAnimations.GetAnimationByID(recipe.aninamtion_id);

            view.AddAnimation(charNode.id, charNode.getItemsID(), anima);

            //显示文字介绍
            string new_skill = localizationService.GetText("miniresult_skill", new object[]{ minichar.minichar_name});

            view.SetMiniData(minichar.icon, new_skill, minichar.detail);

        }
    }
}
