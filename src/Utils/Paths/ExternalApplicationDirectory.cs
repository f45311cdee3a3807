/*
 * Locates external application executables on Windows, first through registry values under
 * HKEY_LOCAL_MACHINE and then through a fixed list of file paths. Each known application has a
 * detector in a static dictionary. Creating an ExternalApplicationDirectory runs each detector's
 * Search, which stores a ResultPath and a readable ResultMessage on that detector. Because the
 * dictionary is static, all instances share these results, and each new instance repeats the
 * search and overwrites them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Lorvalor.Platform.Configuration.Enums.Paths;
using Lorvalor.Platform.Common.Types.Modern;

namespace Lorvalor.Platform.Configuration.Utils.Paths
{
	public class ExternalApplicationDirectory
	{
		/// <summary>
		/// Lookups use the dictionary indexer, so asking for an application that is not listed here
		/// throws KeyNotFoundException.
		/// </summary>
		private static readonly Dictionary<KnownApplication, ApplicationDetectorBase> DETECTORS = new Dictionary<KnownApplication, ApplicationDetectorBase>{
			{ KnownApplication.PowerPointViewer, new PptDetector() },
			{ KnownApplication.LibreOffice, new LibreOfficeDetector() }
		};

		/// <summary>
		/// Třída, jako nadřazený prvek detektorů jednotlivých aplikací pro práci s filesystémem.
		/// </summary>
		#region ApplicationDetectorBase

		private abstract class ApplicationDetectorBase
		{
			protected const string REGISTRY_SOFTWARE_WOW32 = "SOFTWARE\\Wow6432Node\\";
			protected const string REGISTRY_SOFTWARE_32 = "SOFTWARE\\";

			protected const string DRIVE_C = @"C:\";
			protected const string PROGRAM_FILES_X86 = DRIVE_C + @"Program Files (x86)\";
			protected const string PROGRAM_FILES = DRIVE_C + @"Program Files\";

			/// <summary>
			/// Tohle je jen název aplikace.
			/// </summary>
			public abstract string ApplicationName { get; }

			public abstract DirectoryItem DirectoryItem { get; }

			/// <summary>
			/// Cesta našeho detektoru, tj. cesta k vybrané aplikaci.
			/// </summary>
			public FilePath ResultPath { get; private set; }

			/// <summary>
			/// Holds the outcome of the last Search: where the path was found, or every location
			/// that was checked when it was not found.
			/// </summary>
			public string ResultMessage { get; private set; }

			/// <summary>
			/// Tries the registry first, then the disk, and stops at the first existing file; the
			/// not-found message lists every path checked in both stages.
			/// </summary>
			public void Search()
			{
				var searchedPaths = new List<string>();

				string path = this.FindInRegistry(ref searchedPaths);
				if (path != null)
				{
					this.ResultPath = (FilePath) path;
					this.ResultMessage = this.ApplicationName + " nalezen v registrech (" + path + ")";
					return;
				}

				path = this.FindOnDrive(ref searchedPaths);
				if (path != null)
				{
					this.ResultPath = (FilePath) path;
					this.ResultMessage = this.ApplicationName + " nalezen na disku (" + path + ")";
					return;
				}

				// Clears any earlier result, so a repeated search that now fails does not keep a
				// stale path.
				this.ResultPath = null;
				this.ResultMessage = this.ApplicationName + " nenalezen (očekávané umístění: " + string.Join(", ", searchedPaths) + ")";
			}

			protected virtual string FindInRegistry(ref List<string> searchedPaths)
			{
				foreach (var regItem in this.DirectoryItem.RegistryPaths)
				{
					using RegistryKey rk = Registry.LocalMachine.OpenSubKey(regItem.KeyPath);
					// A missing key is skipped without being recorded; the using declaration above
					// disposes each opened key at the end of its iteration.
					if (rk == null) continue;

					var pathValue = this.ReadRegistryKey(rk, regItem);
					if (pathValue == null) continue;

					// A path read from the registry is recorded even when no file exists there, so
					// the failure message shows it.
					searchedPaths.Add(pathValue);

					if (File.Exists(pathValue))
					{
						return pathValue;
					}
				}

				return null;
			}

			/// <summary>
			/// Subclasses override this to turn a key into a full executable path; the base returns
			/// the value as it is, or null when the value is missing or is not a string.
			/// </summary>
			protected virtual string ReadRegistryKey(RegistryKey rk, RegistryPathInfo info)
			{
				return rk.GetValue(info.ValueName) as string;
			}

			protected virtual string FindOnDrive(ref List<string> searchedPaths)
			{
				// Candidates are checked in array order, so earlier entries win when several
				// exist.
				foreach (var filepath in this.DirectoryItem.Filepaths)
				{
					searchedPaths.Add(filepath);
					if (File.Exists(filepath))
					{
						return filepath;
					}
				}

				return null;
			}
		}

		#endregion

		#region PowerPoint

		private class PptDetector : ApplicationDetectorBase
		{
			private const string REGISTRY_PPT_KEY = "Microsoft\\Office\\14.0\\Common\\InstallRoot";
			private const string REGISTRY_PPT_VALUE = "Path";

			private const string PPTVIEW_FILENAME = "PPTVIEW.EXE";

			private const string FILEPATH_PPT = @"Microsoft Office\Office14\PPTVIEW.EXE";

			public override string ApplicationName { get { return "PPTVIEW"; } }

			/// <summary>
			/// The keys under SOFTWARE and SOFTWARE\Wow6432Node are both tried before the two
			/// Program Files locations.
			/// </summary>
			private readonly DirectoryItem _directoryItem = new DirectoryItem(
				new[]{
					new RegistryPathInfo(REGISTRY_SOFTWARE_32 + REGISTRY_PPT_KEY, REGISTRY_PPT_VALUE),
					new RegistryPathInfo(REGISTRY_SOFTWARE_WOW32 + REGISTRY_PPT_KEY, REGISTRY_PPT_VALUE)
				},
				new [] {
					new FilePath(PROGRAM_FILES + FILEPATH_PPT),
					new FilePath(PROGRAM_FILES_X86 + FILEPATH_PPT)
				}
			);

			public override DirectoryItem DirectoryItem { get { return _directoryItem; } }

			protected override string ReadRegistryKey(RegistryKey rk, RegistryPathInfo info)
			{
				string pathValue = rk.GetValue(info.ValueName) as string;
				if (pathValue == null) return null;

				//složíme s informací z registrů i náš název
				pathValue = Path.Combine(pathValue, PPTVIEW_FILENAME);
				return pathValue;
			}
		}

		#endregion

		#region LibreOffice

		private class LibreOfficeDetector : ApplicationDetectorBase
		{
			private const string REGISTRY_LIBREOFFICE_KEY = "LibreOffice\\LibreOffice\\";
			private const string REGISTRY_LIBREOFFICE_VALUE = "Path";

			private const string FILEPATH_LIBREOFFICE_4 	= "LibreOffice 4\\program\\soffice.exe";
			private const string FILEPATH_LIBREOFFICE_5 	= "LibreOffice 5\\program\\soffice.exe";
			private const string FILEPATH_LIBREOFFICE_6 	= "LibreOffice\\program\\soffice.exe";

			public override string ApplicationName { get { return "LibreOffice"; } }

			/// <summary>
			/// Candidates are grouped by install directory name, each tried under C:\, Program
			/// Files and Program Files (x86) in that order, and the first existing one is returned.
			/// </summary>
			private readonly DirectoryItem _directoryItem = new DirectoryItem(
		       new[]{
					new RegistryPathInfo(REGISTRY_SOFTWARE_32 + REGISTRY_LIBREOFFICE_KEY, REGISTRY_LIBREOFFICE_VALUE),
					new RegistryPathInfo(REGISTRY_SOFTWARE_WOW32 + REGISTRY_LIBREOFFICE_KEY, REGISTRY_LIBREOFFICE_VALUE)
				},
				new [] {
					new FilePath(DRIVE_C + FILEPATH_LIBREOFFICE_4),
					new FilePath(PROGRAM_FILES + FILEPATH_LIBREOFFICE_4),
					new FilePath(PROGRAM_FILES_X86 + FILEPATH_LIBREOFFICE_4),

					new FilePath(DRIVE_C + FILEPATH_LIBREOFFICE_5),
					new FilePath(PROGRAM_FILES + FILEPATH_LIBREOFFICE_5),
					new FilePath(PROGRAM_FILES_X86 + FILEPATH_LIBREOFFICE_5),

					new FilePath(DRIVE_C + FILEPATH_LIBREOFFICE_6),
					new FilePath(PROGRAM_FILES + FILEPATH_LIBREOFFICE_6),
					new FilePath(PROGRAM_FILES_X86 + FILEPATH_LIBREOFFICE_6)
				}
			);

			public override DirectoryItem DirectoryItem { get { return _directoryItem; } }

			/// <summary>
			/// The registry key holds one subkey per installed version; the value is read from the
			/// subkey that FindHighestVersion picks, not from the key itself.
			/// </summary>
			protected override string ReadRegistryKey(RegistryKey rk, RegistryPathInfo info)
			{
				//najdeme všechny (v zásadě maximálně 2) existující verze libreoffice
				var versions = rk.GetSubKeyNames();
				if (versions.Length == 0) return null;

				//najdeme nejnovější verzi
				string version = FindHighestVersion(versions);
				// KeyPath already ends with a backslash, and Path.Combine appends the version name
				// to form the subkey path.
				string keyPath = Path.Combine(info.KeyPath, version);

				//a zkusíme z ní číst dál
				using var newRk = Registry.LocalMachine.OpenSubKey(keyPath);
				if (newRk == null) return null;

				return base.ReadRegistryKey(newRk, info);
			}

			private string FindHighestVersion(string[] versions)
			{
				if (versions.Length == 0) return null;

				// Sorting uses the default string comparison of the names, so subkeys "5.4" and
				// "6.1", for example, give "6.1".
				Array.Sort(versions);
				return versions.Last();
			}
		}

		#endregion

		/// <summary>
		/// Informace pro detektor, ve kterých cestách a klíčích hledat cestu aplikace.
		/// </summary>
		#region Struktury

		private struct RegistryPathInfo
		{
			public string KeyPath { get; }
			public string ValueName { get; }

			public RegistryPathInfo(string keyPath, string valueName)
			{
				KeyPath = keyPath;
				ValueName = valueName;
			}
		}

		private class DirectoryItem
		{
			public RegistryPathInfo[] RegistryPaths { get; }
			public FilePath[] Filepaths { get; }

			public DirectoryItem(RegistryPathInfo[] registryPaths, FilePath[] filepaths)
			{
				this.Filepaths = filepaths;
				this.RegistryPaths = registryPaths;
			}
		}

		#endregion

		public ExternalApplicationDirectory()
		{
			this.InitializeDictionary();
		}

		public string GetInitializationMessage(KnownApplication application)
		{
			return DETECTORS[application].ResultMessage;
		}

		/// <summary>
		/// Returns null when the last search did not find the application.
		/// </summary>
		public FilePath GetFilePath(KnownApplication application)
		{
			return DETECTORS[application].ResultPath;
		}

		/// <summary>
		/// Inicializace detektoru, tj. hledání požadované aplikace v registrech a na disku.
		/// </summary>
		private void InitializeDictionary()
		{
			foreach (var kvp in DETECTORS)
			{
				kvp.Value.Search();
			}
		}
	}
}
