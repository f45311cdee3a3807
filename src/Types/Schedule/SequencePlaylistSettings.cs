/*
 * Schedule whose content is an ordered list of nested content structures. UsedContent walks that
 * list and gathers the content each child reports, so nested sequences flatten recursively.
 * Equality first compares the two sequences position by position, then hands over to the base
 * comparison of the shared settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lorvalor.Platform.Common.Attributes;
using Lorvalor.Platform.Common.Types.Modern;
using Lorvalor.Platform.Configuration.Interfaces;
using Lorvalor.Platform.Configuration.Types.Content;

namespace Lorvalor.Platform.Configuration.Types.Schedule
{
	public class SequencePlaylistSettings<T> : ScheduleSettings<T>, IEquatable<SequencePlaylistSettings<T>>
		where T : IContentSettings
	{
		/// <summary>
		/// The list may hold null entries; UsedContent, ToString and Equals all read it, so it must
		/// not itself be null when they run.
		/// </summary>
		public List<IContentStructureSettings<T>> Sequence { get; set; }

		[InnerSystemProperty]
		public override EList<T> UsedContent
		{
			get
			{
				// Null entries are skipped: for children [A, null, B] reporting [x, y] and [z],
				// the result holds x, y, z in that order.
				return
					new EList<T>(Sequence.Where(s => s != null)
						.Select(s => s.UsedContent)
						.SelectMany(l => l));
			}
		}

		public SequencePlaylistSettings(string id, string name, FadingSettings fading,
			List<IContentStructureSettings<T>> sequence, StaticContentSettings<T> staticContent, string scope, int cut,
			PlayLength length = null, double transparency = 0.0, double volume = 1.0)
			: base(id, name, fading, staticContent, scope, cut, length, transparency, volume)
		{
			Sequence = sequence;
		}

		public SequencePlaylistSettings(string id, string name, FadingSettings fading,
			List<IContentStructureSettings<T>> sequence, List<string> tags, List<MediaPlan> mediaPlan,
			StaticContentSettings<T> staticContent, PlayLength length, double transparency, double volume, string scope,
			int cut)
			: base(id, name, fading, tags, mediaPlan, staticContent, length, transparency, volume, scope, cut)
		{
			Sequence = sequence;
		}

		public override string ToString()
		{
			// Prints Length followed by the child Ids, and a null child leaves an empty entry
			// between the commas.
			return string.Format("SequencePlaylist: {{{0}}} {{{1}}}", Length,
				string.Join(", ", Sequence.Select(p => p?.Id)));
		}

		public bool Equals(SequencePlaylistSettings<T> other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// Lengths must match before the positional check, because that check indexes
			// other.Sequence by this list's positions.
			if (Sequence.Count != other.Sequence.Count)
			{
				return false;
			}

			// Compares element i with the other list's element i through object.Equals, so order
			// matters: [A, B] and [B, A] differ.
			if (Sequence.Where((t, i) => !Equals(t, other.Sequence[i])).Any())
			{
				return false;
			}

			return base.Equals(other);
		}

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

			return Equals((SequencePlaylistSettings<T>) obj);
		}
	}
}
