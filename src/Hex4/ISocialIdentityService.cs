/*
 * Declares a social login service. It has an active flag, a login state, two signals and three
 * callbacks that are set from outside. It can fetch conflict data by a user id string, force
 * validation, and sign in and out. It can also save a deny-login choice and check denied,
 * logged-in and first-login states.
 */
using System;
using Alsanor.Services.Identity;

namespace Alsanor.Hex4
{
	public interface ISocialIdentityService
	{
		bool active { get; set; }

		SocialIdentityService.LoginState loginState { get; }
		ResolveIdentityConflictSignal resolveIdentityConflict { set; }
		SocialIDLoginStatusChangedSignal socialIDLoginStatusChanged { set; }

		System.Action<IUser> idConflictDataAvailable { set; }
		System.Action<IdentityResult> conflictResolutionComplete { set; }
		/// <summary>
		/// identityVerifiedFirstTime can also be read, unlike the two callbacks above it, which are
		/// write-only.
		/// </summary>
		System.Action identityVerifiedFirstTime { get; set; }
		void FetchIdConflictData (string sbsUserId);
		void ForceValidateIdentities ();

		void SignIn ();
		void SignOut ();
		void SaveDenyLogin ();
		bool IsDenyLogin ();
		bool IsLoggedIn ();
		bool IsFirstLogIn ();
	}
}
