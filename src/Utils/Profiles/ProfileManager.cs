/*
 * Discovers platform profiles and picks the one to use. The constructor turns every subdirectory
 * of the shared profiles folder, plus the fixed path in LORVALOR_PLATFORM_OLD, into a profile
 * whether or not the folder holds data. It selects the profile whose data folder equals the path
 * stored under the current user's registry key, falling back to the first profile.
 * SetStartupProfile writes that registry value, and CreateNewProfile reserves a new numbered
 * directory.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Lorvalor.Platform.Configuration.Utils.Profiles
{
	public class ProfileManager
	{
		public PlatformProfile[] Profiles { get; set; }
		public PlatformProfile SelectedProfile { get; }

		private const string LORVALOR_PLATFORM_OLD = @"C:\lorvalor-platform\";
		private const string DEFAULT_PROFILE_NAME = "Platform";
		private static readonly string LORVALOR_PROFILES_DIR = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Ki-Wi Digital");
		private const string KEY_STARTUP_PROFILE = "StartupProfile";
		private const string REGISTRY_SUBKEY = @"Software\Ki-Wi Digital\Platform\";

		internal ProfileManager()
		{
			{
				var possibleProfileDirs = LookupPossibleProfileDirs();
				Profiles = GetProfiles(possibleProfileDirs).ToArray();

				if (Profiles.Length == 0)
				{
					Profiles = new[] { new PlatformProfile(Path.Combine(LORVALOR_PROFILES_DIR, DEFAULT_PROFILE_NAME)) };
				}

				string regStartupProfilePath = GetStartupProfilePath();
				if (regStartupProfilePath != null)
				{
					// Matching is exact string equality, so the stored path needs the same
					// trailing backslash and casing as the discovered directory; any mismatch
					// leaves the selection to the fallback below.
					SelectedProfile = Profiles.FirstOrDefault(p => p.DataFolder == regStartupProfilePath);
				}
			}

			if (SelectedProfile == null)
			{
				SelectedProfile = Profiles.First();
			}
		}

		public static bool SetStartupProfile(PlatformProfile profile)
		{
			try
			{
				// CreateSubKey creates the key when missing; any registry error makes the method
				// return false instead of throwing.
				using (var key = Registry.CurrentUser.CreateSubKey(REGISTRY_SUBKEY))
				{
					if (key == null)
					{
						return false;
					}

					key.SetValue(KEY_STARTUP_PROFILE, profile.DataFolder);
				}
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		public static string GetStartupProfilePath()
		{
			try
			{
				// Reading also uses CreateSubKey, so it can create an empty key; a missing or
				// non-string value yields null.
				using (var key = Registry.CurrentUser.CreateSubKey(REGISTRY_SUBKEY))
				{
					return key?.GetValue(KEY_STARTUP_PROFILE) as string;
				}
			}
			catch (Exception)
			{
				return null;
			}
		}

		public PlatformProfile CreateNewProfile()
		{
			// The new profile is not added to Profiles; null comes back when no numbered directory
			// could be claimed.
			string path = GetFreeProfileDir();
			if (path == null)
			{
				return null;
			}

			return new PlatformProfile(path);
		}

		private static IEnumerable<string> LookupPossibleProfileDirs()
		{
			string[] dataDirectories = new string[0];

			try
			{
				if (Directory.Exists(LORVALOR_PROFILES_DIR))
				{
					dataDirectories = Directory.GetDirectories(LORVALOR_PROFILES_DIR);
				}
			}
			catch (Exception)
			{
			}

			foreach (var dir in dataDirectories)
			{
				// The appended backslash makes discovered data folders end with a separator, like
				// the fixed path.
				yield return (dir + @"\");
			}

			// Yielded after the scan and whether or not the directory exists, so it is always the
			// last profile.
			yield return LORVALOR_PLATFORM_OLD;
		}

		private static IEnumerable<PlatformProfile> GetProfiles(IEnumerable<string> possibleProfileDirs)
		{
			return possibleProfileDirs.Select(dir => new PlatformProfile(dir));
		}

		private static string GetFreeProfileDir()
		{
			// Candidates take the form <profiles dir>\Platform.1\, Platform.2\ and so on.
			Func<int, string> getDirWithId = i => Path.Combine(LORVALOR_PROFILES_DIR, $@"{DEFAULT_PROFILE_NAME}.{i}\");

			Func<string, bool> canBeUsed = dir =>
			{
				try
				{
					Directory.CreateDirectory(dir);
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			};

			const int MAX_ATTEMPTS = 1000;
			// Tries ids 1 to 999 and returns the first directory that did not exist and could be
			// created.
			for (int i = 1; i < MAX_ATTEMPTS; i++)
			{
				string dir = getDirWithId(i);
				if (!Directory.Exists(dir) && canBeUsed(dir))
				{
					return dir;
				}
			}

			return null;
		}
	}
}
