namespace Alsanor.Utils
{
	/// <summary>
	/// File helpers beside System.IO.File.
	/// </summary>
	public static class File
	{
		/// <summary>
		/// Writes text to path + temporarySuffix and then moves that over path, so a crash while
		/// writing leaves the old file whole. Missing folders are created.
		/// </summary>
		public static void SafeWriteAllText(string path, string text, string temporarySuffix)
		{
			string folder = System.IO.Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(folder))
				System.IO.Directory.CreateDirectory(folder);
			string temporary = path + (string.IsNullOrEmpty(temporarySuffix) ? ".tmp" : temporarySuffix);
			System.IO.File.WriteAllText(temporary, text);
			System.IO.File.Move(temporary, path, true);
		}
	}
}
