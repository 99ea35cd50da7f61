/*
 * A command that updates the user's avatar data from the user's gacha data and the injected avatar
 * item dictionary.
 */
using strange.extensions.command.impl;
using strange.extensions.command.api;
using UnityEngine;
using strange.extensions.context.api;

namespace Alsanor.Hex4
{
    /// <summary>
    /// Synchronous
    /// </summary> 
    public class UpdateGachaDataCommand : Command
    {
        [Inject]
        public IAvatarItemDic avatarItemdic {get;set;}

        [Inject]
        public IUser user {get;set;}

        public override void Execute()
        {
            // Passes both injected objects to UpdateAvatarData. The result depends entirely on
            // that method.
            user.avatarData.UpdateAvatarData(user.gachaData,avatarItemdic);
        }

    }
}
