/*
 * Order of a sort; Ascending is zero, the default value.
 */
namespace Lorvalor.Platform.Configuration.Enums.LocalMedia
{
	public enum SortDirection
	{
		Ascending,
		Descending
	}
}
