/*
 * Keeps one object of type T together with a file path, loading it from and saving it to that file
 * as JSON.
 */
using System;
using System.IO;
using Alsanor.Foundation.Json;
using Alsanor.Hex4;

namespace Alsanor.Utils {
	public class PersistentData<T> where T: class, new() {
        
		private T _data;
		private string _path;
		public T data { get { return _data; } }

		public PersistentData(string path)
		{
			_path = path;
			
			// Create a new instance of T
			_data = new T();
		}

		public PersistentData(string path, T data)
		{
			_path = path;
			_data = data;
		}

		/// <summary>
		/// A missing file or a failed read leaves the current data in place; failures are only
		/// logged.
		/// </summary>
		public void Load()
		{
			// dont load if file doesnt exist
			if(!System.IO.File.Exists(_path))
				return;

			try {
				string text = System.IO.File.ReadAllText( _path );
				_data = JSON.Deserialize<T>(text);
			} catch (Exception e) {
				Log.Warning("Failed to load persistent data path "+_path, e.Message);
			}
		}

		public void Write()
		{
			try {
				string text = JSON.Serialize( _data, false, 1, ' ');
				// Writes through File.SafeWriteAllText, passing ".tmp" as a suffix.
				File.SafeWriteAllText(_path, text, ".tmp");
			} catch (Exception e) {
				Log.Warning("Failed to save persistent data path "+_path, e.Message);
			}
		}

		/// <summary>
		/// Replaces the data in memory only; the file changes at the next Write.
		/// </summary>
		public void Reset()
		{
			_data = new T ();
		}
	}
}
