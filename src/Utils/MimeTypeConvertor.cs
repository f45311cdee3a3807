/*
 * Maps file extensions to a MIME type and a MediaKind through one static table, and exposes that
 * table as a list of extensions or of extension-and-kind pairs. Lookups are exact dictionary
 * matches that include the leading dot and use the default case-sensitive comparer, so ".jpg" is
 * found while "jpg" and ".JPG" are not. Both lookup methods throw ArgumentException for any key
 * missing from the table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lorvalor.Platform.Configuration.Enums.LocalMedia;

namespace Lorvalor.Platform.Configuration.Utils
{
	public static class MimeTypeConvertor
	{
		/// <summary>
		/// Value stored per extension; the setters are private, so both values are fixed once
		/// constructed.
		/// </summary>
		public struct ExtensionInformation
		{
			public string MimeType { get; private set;}
			public MediaKind MediaKind { get; private set; }
			/// <summary>
			/// Chaining to this() initialises the struct's backing fields so the property setters
			/// may be called inside the constructor.
			/// </summary>
			public ExtensionInformation(string mimeType, MediaKind mediaKind) : this()
			{
				this.MimeType = mimeType;
				this.MediaKind = mediaKind;
			}
		}

		/// <summary>
		/// Several extensions share one MIME type (.jpg and .jpeg, .mp4 and .m4v, the four
		/// PowerPoint extensions), so the table cannot be inverted from MIME type back to a single
		/// extension.
		/// </summary>
		private static readonly Dictionary<string, ExtensionInformation> TYPES = new Dictionary<string, ExtensionInformation> {
			{ ".jpg",  new ExtensionInformation ("image/jpeg", MediaKind.Image) },
			{ ".jpeg", new ExtensionInformation ("image/jpeg", MediaKind.Image) },
			{ ".gif",  new ExtensionInformation ("image/gif", MediaKind.Image) },
			{ ".png",  new ExtensionInformation ("image/png", MediaKind.Image) },

			{ ".flv",  new ExtensionInformation ("video/x-flv", MediaKind.Video) },
			{ ".mp4",  new ExtensionInformation ("video/mp4", MediaKind.Video) },
			{ ".wmv",  new ExtensionInformation ("video/wmv", MediaKind.Video) },
			{ ".f4v",  new ExtensionInformation ("video/x-f4v", MediaKind.Video) },
			{ ".avi",  new ExtensionInformation ("video/avi", MediaKind.Video) },
			{ ".m4v",  new ExtensionInformation ("video/mp4", MediaKind.Video) },
			{ ".mov",  new ExtensionInformation ("video/quicktime", MediaKind.Video) },
			{ ".3gp",  new ExtensionInformation ("video/3gpp", MediaKind.Video) },
			{ ".3g2",  new ExtensionInformation ("video/3gpp2", MediaKind.Video) },
			{ ".mj2",  new ExtensionInformation ("video/mj2", MediaKind.Video) },
			{ ".asf",  new ExtensionInformation ("video/x-ms-asf", MediaKind.Video) },
			{ ".mpg",  new ExtensionInformation ("video/mpeg", MediaKind.Video) },
			{ ".mpeg", new ExtensionInformation ("video/mpeg", MediaKind.Video) },
			{ ".mp3",  new ExtensionInformation ("audio/mpeg", MediaKind.Audio) },
			{ ".wma",  new ExtensionInformation ("audio/x-ms-wma", MediaKind.Audio) },

			{ ".ppt",  new ExtensionInformation ("application/vnd.ms-powerpoint", MediaKind.PowerPoint) },
			{ ".pps",  new ExtensionInformation ("application/vnd.ms-powerpoint", MediaKind.PowerPoint) },
			{ ".pptx", new ExtensionInformation ("application/vnd.ms-powerpoint", MediaKind.PowerPoint) },
			{ ".ppsx", new ExtensionInformation ("application/vnd.ms-powerpoint", MediaKind.PowerPoint) },

			{ ".swf",  new ExtensionInformation ("application/x-shockwave-flash", MediaKind.Flash) },
			{ ".pdf",  new ExtensionInformation ("application/pdf", MediaKind.Pdf) },
			{ ".xps",  new ExtensionInformation ("application/vnd.ms-xpsdocument", MediaKind.PowerPoint) },

			{ ".srt",  new ExtensionInformation ("text/plain", MediaKind.Srt) },
		};

		public static string MimeTypeFromExtension (string extension)
		{
			// The key is checked first so an unknown extension gives ArgumentException rather than
			// KeyNotFoundException; a null extension makes ContainsKey throw
			// ArgumentNullException.
			if (!TYPES.ContainsKey (extension)) {
				throw new ArgumentException ("This extension is unknown to the system.");
			}
			return TYPES [extension].MimeType;
		}

		public static MediaKind MediaKindFromExtension (string extension)
		{
			// Same check as MimeTypeFromExtension, so both methods reject the same inputs.
			if (!TYPES.ContainsKey (extension)) {
				throw new ArgumentException ("This extension is unknown to the system.");
			}
			return TYPES [extension].MediaKind;
		}

		public static string[] GetSupportedExtensions ()
		{
			// Order follows the dictionary's enumeration, which is not guaranteed to match the
			// order the entries are written in.
			return TYPES.Select (kvp => kvp.Key).ToArray ();
		}

		public static Tuple<string, MediaKind>[] GetExtensionMediaKind()
		{
			// Builds a new array on each call, so callers may change it without touching the
			// table; the MIME type is left out.
			return TYPES.Select (kvp => new Tuple<string, MediaKind> (kvp.Key, kvp.Value.MediaKind)).ToArray ();
		}
	}
}
