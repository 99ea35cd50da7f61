using System;
using System.Security.Cryptography;
using System.Text;
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;
using Alsanor.Foundation.Tools;
using Alsanor.Services.Core.Data;

namespace Alsanor.Services.Core.Storage
{
	/// <summary>
	/// Signs what it saves with an HMAC-SHA256 of the format version and the text under the
	/// secret, and loads only entries whose signature matches: an entry edited outside the game
	/// (or signed with another secret) loads as null, as a missing one does. The inner storage
	/// gets {"data", "signature"} as the entry's text.
	/// </summary>
	public class SbsSignedStorage : ISbsStorage
	{
		private readonly ISbsStorage _storage;
		private readonly byte[] _secret;

		public SbsSignedStorage(ISbsStorage storage, string secret)
		{
			_storage = storage;
			_secret = Encoding.UTF8.GetBytes(secret ?? string.Empty);
		}

		public SbsRichData Load(string name)
		{
			SbsRichData stored = _storage.Load(name);
			if (stored == null || string.IsNullOrEmpty(stored.Data))
				return null;
			try
			{
				JSONNode node = JSON.Deserialize(stored.Data);
				string data = node.GetString("data");
				string signature = node.GetString("signature");
				if (data == null || signature == null || signature != Sign(data, stored.FormatVersion))
				{
					Dradeto.Alsanor.SDK.Logging.Log.Write(SeverityId.Warning, "SIGNED STORAGE : BAD SIGNATURE FOR " + name);
					return null;
				}
				return new SbsRichData(data, stored.FormatVersion);
			}
			catch (Newtonsoft.Json.JsonException)
			{
				Dradeto.Alsanor.SDK.Logging.Log.Write(SeverityId.Warning, "SIGNED STORAGE : UNREADABLE ENTRY " + name);
				return null;
			}
		}

		public void Save(string name, string contents, int format_version)
		{
			JSONNode node = JSON.Factory.CreateObjectAsNode();
			node.Add("data", contents);
			node.Add("signature", Sign(contents ?? string.Empty, format_version));
			_storage.Save(name, JSON.Serialize(node), format_version);
		}

		public void Save(string name, SbsRichData data)
		{
			Save(name, data.Data, data.FormatVersion);
		}

		public void Delete(string name)
		{
			_storage.Delete(name);
		}

		public bool Exists(string name)
		{
			return Load(name) != null;
		}

		private string Sign(string data, int formatVersion)
		{
			using (HMACSHA256 hmac = new HMACSHA256(_secret))
			{
				byte[] hash = hmac.ComputeHash(Encoding.UTF8.GetBytes(formatVersion + ":" + data));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}
	}
}
