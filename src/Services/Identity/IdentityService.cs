using System;
using System.Collections.Generic;
using Alsanor.Foundation.Tools;
using Alsanor.Lambda.Control.Monad;

namespace Alsanor.Services.Identity
{
	/// <summary>
	/// Binds the player's sign-ins to the backend account. ValidateIdentities asks the primary
	/// provider, then each secondary one (Facebook ...), and has the state provider (the backend)
	/// associate every identity found. The handler gets the primary's result (NoPrimaryIdentity
	/// when the platform is not signed in, IdentityUnverified when the backend could not be
	/// asked), or a conflict: the player picks an account, IdentityConflict.ContinueWith resolves
	/// it and the validation goes on from there, ending with the result. The passbook holds the
	/// passports bound during this session. dataPath (the app's bundled data) is not needed: the
	/// backend keeps the bindings.
	/// </summary>
	public class IdentityService
	{
		private readonly IStateProvider _stateProvider;
		private readonly PrimaryIdentityProvider _primaryProvider;
		private readonly List<IIdentityProvider> _secondaryProviders;
		private readonly IdentityResultHandler _resultHandler;
		private readonly PassBook _passBook = new PassBook();

		public IdentityService(IStateProvider stateProvider, PrimaryIdentityProvider primaryProvider, List<IIdentityProvider> secondaryProviders, IdentityResultHandler resultHandler, string dataPath)
		{
			_stateProvider = stateProvider;
			_primaryProvider = primaryProvider;
			_secondaryProviders = secondaryProviders ?? new List<IIdentityProvider>();
			_resultHandler = resultHandler;
		}

		public void ValidateIdentities()
		{
			if (_primaryProvider == null)
			{
				ValidateSecondary(0, IdentityResult.NoPrimaryIdentity);
				return;
			}
			_primaryProvider.Authenticate(found => {
				Identity identity = Maybe.ValueOr(found, null);
				if (identity == null || identity.Passport == null)
				{
					Write(SeverityId.Info, "NO PRIMARY IDENTITY");
					ValidateSecondary(0, IdentityResult.NoPrimaryIdentity);
					return;
				}

				Either<IdentityResult, IdentityConflictWithContinuation> answer;
				try
				{
					answer = _stateProvider.AssociatePrimaryIdentity(_passBook, identity);
				}
				catch (Exception e)
				{
					Write(SeverityId.Warning, "PRIMARY IDENTITY NOT VERIFIED: " + e.Message);
					Report(Either.Left<IdentityResult, IdentityConflict>(IdentityResult.IdentityUnverified));
					return;
				}
				answer.Match<Unit>(
					result => {
						ValidateSecondary(0, result);
						return Unit.Default;
					},
					conflict => {
						Write(SeverityId.Info, "PRIMARY IDENTITY CONFLICT " + conflict.ConflictType);
						Report(Either.Right<IdentityResult, IdentityConflict>(
							new IdentityConflict(conflict, resolved => ValidateSecondary(0, resolved))));
						return Unit.Default;
					});
			});
		}

		private void ValidateSecondary(int index, IdentityResult primaryResult)
		{
			if (index >= _secondaryProviders.Count)
			{
				Report(Either.Left<IdentityResult, IdentityConflict>(primaryResult));
				return;
			}
			IIdentityProvider provider = _secondaryProviders[index];
			if (provider == null)
			{
				ValidateSecondary(index + 1, primaryResult);
				return;
			}
			provider.Authenticate(found => {
				Identity identity = Maybe.ValueOr(found, null);
				if (identity == null || identity.Passport == null)
				{
					ValidateSecondary(index + 1, primaryResult);
					return;
				}

				Either<IdentityResult, IdentityConflictWithContinuation> answer;
				try
				{
					answer = _stateProvider.AssociateSecondaryIdentity(_passBook, identity);
				}
				catch (Exception e)
				{
					Write(SeverityId.Warning, "IDENTITY " + provider.Id + " NOT ASSOCIATED: " + e.Message);
					ValidateSecondary(index + 1, primaryResult);
					return;
				}
				answer.Match<Unit>(
					result => {
						Write(SeverityId.Info, "IDENTITY " + provider.Id + " -> " + result);
						ValidateSecondary(index + 1, primaryResult);
						return Unit.Default;
					},
					conflict => {
						Write(SeverityId.Info, "IDENTITY " + provider.Id + " CONFLICT " + conflict.ConflictType);
						Report(Either.Right<IdentityResult, IdentityConflict>(
							new IdentityConflict(conflict, resolved => ValidateSecondary(index + 1, primaryResult))));
						return Unit.Default;
					});
			});
		}

		private void Report(Either<IdentityResult, IdentityConflict> result)
		{
			if (_resultHandler != null)
				_resultHandler(result);
		}

		private static void Write(SeverityId severity, string message)
		{
			Dradeto.Alsanor.SDK.Logging.Log.Write(severity, "IDENTITY SERVICE : " + message);
		}
	}
}
