using System.IO;
using Alsanor.Services.Core.Data;

namespace Alsanor.Services.Core.Storage
{
	/// <summary>
	/// Puts every name under basePath and hands on to the inner storage: "user.dat" with base
	/// "/data" is stored as "/data/user.dat".
	/// </summary>
	public class SbsBasePathStorage : ISbsStorage
	{
		private readonly string _basePath;
		private readonly ISbsStorage _storage;

		public SbsBasePathStorage(string basePath, ISbsStorage storage)
		{
			_basePath = basePath ?? string.Empty;
			_storage = storage;
		}

		private string PathOf(string name)
		{
			return Path.Combine(_basePath, name);
		}

		public SbsRichData Load(string name)
		{
			return _storage.Load(PathOf(name));
		}

		public void Save(string name, string contents, int format_version)
		{
			_storage.Save(PathOf(name), contents, format_version);
		}

		public void Save(string name, SbsRichData data)
		{
			_storage.Save(PathOf(name), data);
		}

		public void Delete(string name)
		{
			_storage.Delete(PathOf(name));
		}

		public bool Exists(string name)
		{
			return _storage.Exists(PathOf(name));
		}
	}
}
