/*
 * Forwards folder and file path requests to the profile currently selected through
 * Confman.ProfileManager, so every result follows that profile's data folder; instances can only
 * be created inside this assembly.
 */
using Lorvalor.Platform.Configuration.Enums.Paths;
using Lorvalor.Platform.Common.Types.Modern;

namespace Lorvalor.Platform.Configuration.Utils.Paths
{
	public class PathDirectory
	{
		internal PathDirectory()
		{
		}

		public FilePath GetFolderPath(KnownFolder folder)
		{
			return Confman.ProfileManager.SelectedProfile.GetFolderPath(folder);
		}

		public FilePath GetFolderPath(KnownFolder folder, string pathSubfix)
		{
			return Confman.ProfileManager.SelectedProfile.GetFolderPath(folder, pathSubfix);
		}

		public FilePath GetFilePath(KnownFile file)
		{
			return Confman.ProfileManager.SelectedProfile.GetFilePath(file);
		}
	}
}
