namespace Alsanor.Services.Core.Data
{
	/// <summary>
	/// A stored text and the format version it was written in; migrations compare the version
	/// and may rewrite Data.
	/// </summary>
	public class SbsRichData : ISbsData
	{
		public string Data { get; set; }
		public int FormatVersion { get; set; }

		public SbsRichData(string data, int formatVersion)
		{
			Data = data;
			FormatVersion = formatVersion;
		}
	}
}
