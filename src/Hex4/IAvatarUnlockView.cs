/*
 * Unlock popup view with a cancel event, an avatar name, and a SetLabel method that takes isJp.
 */
using System;

namespace Alsanor.Hex4{
    public interface IAvatarUnlockView : IWireableView{
        
        event Action onCancel;
        
        string avatarName { get; set; }

        void SetLabel(bool isJp);
    }
}
