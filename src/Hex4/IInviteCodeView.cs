/*
 * Invite code dialog that raises cancel or passes the entered string to onInviteCode.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface IInviteCodeView : IWireableView, Strange.Mediators.IMediatableView
	{
		event Action onCancel;
		event Action<string> onInviteCode;
	}
}
