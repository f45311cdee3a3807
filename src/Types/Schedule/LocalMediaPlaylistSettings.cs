/*
 * Holds settings for a local-media playlist on top of the shared schedule settings: a path, an
 * item limit, a sort strategy and direction, a recursive depth, a stretch mode and extension
 * settings. The main constructor first chains to the base with null fading, static content and
 * scope and a cut of 0, then clamps the limit and stores the rest. A further constructor unpacks a
 * LocalMediaPlaylistSettingsContract into that main one. Equality and hashing here use only the
 * members this class adds.
 */
using System;
using System.Windows.Media;
using Lorvalor.Platform.Common.Attributes;
using Lorvalor.Platform.Configuration.Enums.LocalMedia;
using Lorvalor.Platform.Configuration.Interfaces;
using Lorvalor.Platform.Configuration.Types.Content;

namespace Lorvalor.Platform.Configuration.Types.Schedule
{
	public class LocalMediaPlaylistSettings<T> : ScheduleSettings<T>, IEquatable<LocalMediaPlaylistSettings<T>>
		where T : IContentSettings
	{
		#region CONSTANTS

		/// <summary>
		/// Serves both as the ceiling of the limit clamp in the main constructor and as the value
		/// that replaces an out-of-range limit.
		/// </summary>
		public const int DEF_LIMIT = 65536;
		public const LocalMediaSortStrategy DEF_ORDER = LocalMediaSortStrategy.Alphabetical;

		public const SortDirection DEF_SORT_DIRECTION =
			SortDirection.Descending;

		public const int DEF_RECURSIVE_DEPTH = 0;
		public const Stretch DEF_STRETCH = Stretch.None;
		public const int DEF_CUT = 0;
		public const FadingSettings DEF_FADING = null;
		public const StaticContentSettings<T> DEF_STATIC_CONTENT = null;
		public const string DEF_SCOPE = null;

		public const int DEF_RECURSIVE_DEPTH_MAX = 64;
		public const int DEF_LIMIT_MAX = 65536;

		#endregion

		#region PROPERTIES

		public Stretch Stretch { get; private set; }

		public int Limit { get; private set; }

		public LocalMediaSortStrategy SortStrategy { get; private set; }

		public SortDirection SortDirection { get; private set; }

		public int RecursiveDepth { get; private set; }

		public LocalMediaExtensionsSettingsContract Extensions { get; private set; }

		public string Path { get; private set; }

		[InnerSystemProperty]
		public override Common.Types.Modern.EList<T> UsedContent
		{
			get { throw new NotImplementedException(); }
		}

		#endregion

		/// <summary>
		/// Chains through the fading and static-content constructor with a cut of 0, so the base
		/// sets Durable to false and starts Tags and MediaPlan as empty lists; transparency and
		/// volume take that constructor's defaults of 0 and 1.
		/// </summary>
		public LocalMediaPlaylistSettings(string id, string name, string path, PlayLength playLength, int limit,
			LocalMediaSortStrategy sortStrategy, SortDirection sortDirection, int recursiveDepth, Stretch stretch,
			LocalMediaExtensionsSettingsContract extensions)
			: this(id, name, null, null, null, 0, playLength)
		{
			// Any limit of zero or below, or above DEF_LIMIT, falls back to DEF_LIMIT: 0 or 70000
			// become 65536, while 500 stays 500.
			limit = limit <= 0 || limit > DEF_LIMIT ? DEF_LIMIT : limit;

			Path = path;
			Limit = limit;
			SortStrategy = sortStrategy;
			SortDirection = sortDirection;
			RecursiveDepth = recursiveDepth;
			Stretch = stretch;
			Extensions = extensions;
		}

		#region CONSTRUCTORS

		public LocalMediaPlaylistSettings(string id, string name, FadingSettings fading,
			StaticContentSettings<T> staticContent, string scope, int cut, PlayLength length = null,
			double transparency = 0, double volume = 1)
			: base(id, name, fading, null, null, staticContent, length, transparency, volume, scope, cut) { }

		public LocalMediaPlaylistSettings(string id, string name, FadingSettings fading, System.Collections.Generic.List<string> tags,
			System.Collections.Generic.List<MediaPlan> mediaPlan, StaticContentSettings<T> staticContent, PlayLength length, double transparency,
			double volume, string scope, int cut)
			: base(id, name, fading, tags, mediaPlan, staticContent, length, transparency, volume, scope, cut) { }

		/// <summary>
		/// Maps the contract's names onto the main constructor's parameters: Order becomes the sort
		/// strategy, Sequence the sort direction, Deep the recursive depth and Stretching the
		/// stretch, and contract.Limit still passes through the clamp. A null contract throws
		/// NullReferenceException as soon as its members are read.
		/// </summary>
		public LocalMediaPlaylistSettings(string id, string name, string path, PlayLength playLength,
			LocalMediaPlaylistSettingsContract contract)
			: this(id, name, path, playLength, contract.Limit, contract.Order, contract.Sequence, contract.Deep,
				contract.Stretching, contract.Extensions) { }

		#endregion

		
		#region EQUALS - GETHASHCODE

		/// <summary>
		/// Base-class values such as Id, Name and Volume take no part in this comparison.
		/// Extensions goes through object.Equals, so two null values match.
		/// </summary>
		public bool Equals(LocalMediaPlaylistSettings<T> other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return Stretch == other.Stretch && Limit == other.Limit && SortStrategy == other.SortStrategy &&
			       SortDirection == other.SortDirection && RecursiveDepth == other.RecursiveDepth &&
			       Equals(Extensions, other.Extensions) && string.Equals(Path, other.Path);
		}

		/// <summary>
		/// Requires exactly the same runtime type before deferring to the typed Equals, so an
		/// instance of a derived type never equals one of this type.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			if (obj.GetType() != GetType())
			{
				return false;
			}

			return Equals((LocalMediaPlaylistSettings<T>) obj);
		}

		/// <summary>
		/// Folds each compared member in turn by multiplying the running value by 397 and XOR-ing
		/// in the next one. The unchecked block lets the multiplication wrap on overflow instead of
		/// throwing, and a null Extensions or Path contributes 0.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int hashCode = (int) Stretch;
				hashCode = (hashCode*397) ^ Limit;
				hashCode = (hashCode*397) ^ (int) SortStrategy;
				hashCode = (hashCode*397) ^ (int) SortDirection;
				hashCode = (hashCode*397) ^ RecursiveDepth;
				hashCode = (hashCode*397) ^ (Extensions != null ? Extensions.GetHashCode() : 0);
				hashCode = (hashCode*397) ^ (Path != null ? Path.GetHashCode() : 0);
				return hashCode;
			}
		}

		#endregion
	}
}
