using System;
using Alsanor.Lambda.Control.Monad;

namespace Alsanor.Services.Identity
{
	/// <summary>
	/// A sign-in clash as the app handles it: the player picks which account to keep and the
	/// game calls ContinueWith with that passport (CurrentPassport's, or NewPassport). The
	/// resolution's result goes to the callback given by whoever made the conflict (the identity
	/// service), once; later calls do nothing.
	/// </summary>
	public class IdentityConflict
	{
		private readonly IdentityConflictWithContinuation _conflict;
		private readonly Action<IdentityResult> _onResolved;
		private bool _resolved;

		public IdentityConflict(IdentityConflictWithContinuation conflict, Action<IdentityResult> onResolved)
		{
			_conflict = conflict;
			_onResolved = onResolved;
		}

		public ConflictType ConflictType
		{
			get { return _conflict.ConflictType; }
		}

		public Maybe<Passport> CurrentPassport
		{
			get { return _conflict.CurrentPassport; }
		}

		public Passport NewPassport
		{
			get { return _conflict.NewPassport; }
		}

		public Maybe<string> NewStateId
		{
			get { return _conflict.NewStateId; }
		}

		/// <summary>
		/// Keeps the account of chosen; null keeps the game's current (possibly unbound) state.
		/// </summary>
		public void ContinueWith(Passport chosen)
		{
			if (_resolved)
				return;
			_resolved = true;
			IdentityResult result = _conflict.Continue(chosen);
			if (_onResolved != null)
				_onResolved(result);
		}
	}
}
