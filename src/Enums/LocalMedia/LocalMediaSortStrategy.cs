/*
 * Ways local media can be ordered; implicit numbering makes Alphabetical zero.
 */
namespace Lorvalor.Platform.Configuration.Enums.LocalMedia
{
	public enum LocalMediaSortStrategy
	{
		Alphabetical,
		LastChange,
		Size,
		Random
	}
}
