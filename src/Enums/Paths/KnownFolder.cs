namespace Lorvalor.Platform.Configuration.Enums.Paths
{
	/// <summary>
	/// Folders whose paths are resolved by kind rather than written literally.
	/// </summary>
	public enum KnownFolder
	{
		/// <summary>
		/// LorvalorPlatform is 0, the default of an unset field. Implicit numbering means new folders
		/// belong at the end.
		/// </summary>
		LorvalorPlatform,
		Log, 
		Content,   
		Subtitles,
		Analytics,
		CefCaches,
		KioskDocuments, 
		KioskDocumentsDownload,
		KioskDocumentsZip,
		ErrorPages,
		Components,
		UserLogs,
		KioskDownloads,
		KioskConversion,
		UserScriptsWakeUpEarly,
		UserScriptsWakeUpWell,
		DumpStorage,
		Temp
    }
}
