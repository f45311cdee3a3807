/*
 * External applications named by enum; PowerPointViewer is zero, the default.
 */
namespace Lorvalor.Platform.Configuration.Enums.Paths
{
	public enum KnownApplication
	{
		PowerPointViewer,
		VLC,
		LibreOffice
	}
}
