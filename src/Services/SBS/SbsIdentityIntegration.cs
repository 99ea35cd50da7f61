/*
 * Binds a sign-in passport to the player's backend account, as primary or secondary, and turns the
 * server's answer into either a final result or a conflict the caller must settle. Without a
 * conflict, the result is read and the passport is put into the passbook. With one, the caller
 * gets the conflict type, the passport already bound (if any), the new passport, the state id and
 * a callback. That callback later posts the chosen passport to be resolved, may switch the
 * signed-in user, and then stores the passport.
 */
using System;
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;
using Alsanor.Lambda.Control.Monad;
using Alsanor.Services.Identity;
using Alsanor.Services.SBS.Networking;

namespace Alsanor.Services.SBS
{
	/// <summary>
	/// Binds sign-in accounts (passports) to the player's backend account. Server calls:
	/// "identity/associate" {"user_id", "primary", "passport": {"provider_id", "user_id",
	/// "user_name"}} answers {"result": an IdentityResult name} or {"conflict": {"type": a
	/// ConflictType name, "current": passport or null, "new": passport, "new_state_id"}};
	/// "identity/resolve" {"user_id", "primary", "passport", "keep": passport or null} answers
	/// {"result", "user_id"}, where user_id is the account the game plays on from then on.
	/// </summary>
	public class SbsIdentityIntegration : IStateProvider
	{
		public Either<IdentityResult, IdentityConflictWithContinuation> AssociatePrimaryIdentity(PassBook passbook, Identity.Identity identity)
		{
			return Associate(passbook, identity, true);
		}

		public Either<IdentityResult, IdentityConflictWithContinuation> AssociateSecondaryIdentity(PassBook passbook, Identity.Identity identity)
		{
			return Associate(passbook, identity, false);
		}

		private Either<IdentityResult, IdentityConflictWithContinuation> Associate(PassBook passbook, Identity.Identity identity, bool primary)
		{
			Passport passport = identity.Passport;
			JSONNode body = JSON.Factory.CreateObjectAsNode();
			// The user id is read from the current user context on every call, so the
			// continuation's resolve request uses whichever user is signed in when it runs.
			body.Add("user_id", Authentication.GetUserContext().user_id);
			body.Add("primary", primary);
			body.Add("passport", ToJson(passport));
			JSONNode answer = SbsClient.Request("identity/associate", body);

			// An answer without a "conflict" object counts as settled, and only its "result" is
			// read.
			JSONNode conflict = answer.GetDictionary("conflict");
			if (conflict == null)
			{
				IdentityResult result = ReadResult(answer);
				// The passport is stored only once binding succeeded; a null passbook or passport
				// skips storing.
				if (passbook != null && passport != null)
					passbook.Put(passport);
				return Either.Left<IdentityResult, IdentityConflictWithContinuation>(result);
			}

			JSONObject current = conflict.GetDictionary("current");
			string newStateId = conflict.GetString("new_state_id");
			// The type name is matched ignoring case; when the server omits "new", the passport
			// that was sent stands in for it.
			IdentityConflictWithContinuation withContinuation = new IdentityConflictWithContinuation(
				(ConflictType)Enum.Parse(typeof(ConflictType), conflict.GetString("type", string.Empty), true),
				current == null ? Maybe.Nothing<Passport>() : Maybe.Return(FromJson(current)),
				FromJson(conflict.GetDictionary("new")) ?? passport,
				newStateId == null ? Maybe.Nothing<string>() : Maybe.Return(newStateId),
				chosen => Resolve(passbook, passport, primary, chosen));
			return Either.Right<IdentityResult, IdentityConflictWithContinuation>(withContinuation);
		}

		private IdentityResult Resolve(PassBook passbook, Passport passport, bool primary, Passport chosen)
		{
			JSONNode body = JSON.Factory.CreateObjectAsNode();
			body.Add("user_id", Authentication.GetUserContext().user_id);
			body.Add("primary", primary);
			body.Add("passport", ToJson(passport));
			body.Add("keep", chosen == null ? null : ToJson(chosen));
			JSONNode answer = SbsClient.Request("identity/resolve", body);

			string userId = answer.GetString("user_id");
			// The user is switched before the passport is stored; a missing or empty user_id keeps
			// the current user.
			if (!string.IsNullOrEmpty(userId))
				Authentication.SwitchUser(userId);
			if (passbook != null && passport != null)
				passbook.Put(passport);
			return ReadResult(answer);
		}

		private static IdentityResult ReadResult(JSONNode answer)
		{
			// An answer with no "result" reads as IdentityUnverified; names are matched ignoring
			// case.
			return (IdentityResult)Enum.Parse(typeof(IdentityResult), answer.GetString("result", "IdentityUnverified"), true);
		}

		private static JSONNode ToJson(Passport passport)
		{
			if (passport == null)
				return null;
			JSONNode node = JSON.Factory.CreateObjectAsNode();
			node.Add("provider_id", passport.ProviderId);
			node.Add("user_id", passport.UserId);
			node.Add("user_name", passport.UserName);
			return node;
		}

		private static Passport FromJson(JSONNode node)
		{
			if (node == null)
				return null;
			return new Passport {
				ProviderId = node.GetString("provider_id"),
				UserId = node.GetString("user_id"),
				UserName = node.GetString("user_name")
			};
		}
	}
}
