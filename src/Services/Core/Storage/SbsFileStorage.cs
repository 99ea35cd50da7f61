using System.IO;
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;
using Alsanor.Services.Core.Data;

namespace Alsanor.Services.Core.Storage
{
	/// <summary>
	/// Keeps each entry in a file of that name (a path): a JSON object {"format_version", "data"}.
	/// Loading a missing or unreadable file gives null. A save writes a temporary file first and
	/// then moves it over the old one, so a crash mid-write leaves the old entry.
	/// </summary>
	public class SbsFileStorage : ISbsStorage
	{
		private const string DataKey = "data";
		private const string VersionKey = "format_version";

		public SbsRichData Load(string name)
		{
			if (!File.Exists(name))
				return null;
			try
			{
				JSONNode node = JSON.Deserialize(File.ReadAllText(name));
				if (node == null || !node.HasKey(DataKey))
					return null;
				return new SbsRichData(node.GetString(DataKey), node.GetInt(VersionKey, 0));
			}
			catch (IOException)
			{
				return null;
			}
			catch (Newtonsoft.Json.JsonException)
			{
				return null;
			}
		}

		public void Save(string name, string contents, int format_version)
		{
			JSONNode node = JSON.Factory.CreateObjectAsNode();
			node.Add(VersionKey, format_version);
			node.Add(DataKey, contents);

			string folder = Path.GetDirectoryName(name);
			if (!string.IsNullOrEmpty(folder))
				Directory.CreateDirectory(folder);
			string temporary = name + ".tmp";
			File.WriteAllText(temporary, JSON.Serialize(node));
			File.Move(temporary, name, true);
		}

		public void Save(string name, SbsRichData data)
		{
			Save(name, data.Data, data.FormatVersion);
		}

		public void Delete(string name)
		{
			if (File.Exists(name))
				File.Delete(name);
		}

		public bool Exists(string name)
		{
			return File.Exists(name);
		}
	}
}
