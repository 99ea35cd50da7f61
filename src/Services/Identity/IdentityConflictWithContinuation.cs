using System;
using Alsanor.Lambda.Control.Monad;

namespace Alsanor.Services.Identity
{
	/// <summary>
	/// What the backend reports when a sign-in clashes with the account the game plays on: the
	/// kind of clash, both passports, the backend state (account) of the new one, and how to go
	/// on: Continue(passport) keeps the account of that passport and gives the result.
	/// </summary>
	public class IdentityConflictWithContinuation
	{
		private readonly Func<Passport, IdentityResult> _continuation;

		public ConflictType ConflictType { get; private set; }
		public Maybe<Passport> CurrentPassport { get; private set; }
		public Passport NewPassport { get; private set; }
		public Maybe<string> NewStateId { get; private set; }

		public IdentityConflictWithContinuation(ConflictType conflictType, Maybe<Passport> currentPassport, Passport newPassport, Maybe<string> newStateId, Func<Passport, IdentityResult> continuation)
		{
			ConflictType = conflictType;
			CurrentPassport = currentPassport;
			NewPassport = newPassport;
			NewStateId = newStateId;
			_continuation = continuation;
		}

		public IdentityResult Continue(Passport chosen)
		{
			return _continuation(chosen);
		}
	}
}
