/*
 * Kinds of local media; each member takes its position as value.
 */
namespace Lorvalor.Platform.Configuration.Enums.LocalMedia
{
	public enum MediaKind
	{
		Flash,
		Audio,
		PowerPoint, 
		Pdf,
		Image,
		Srt,
		Video
	}
}
