/*
 * Adds no members or behavior to SequencePlaylistSettings; both constructors forward every
 * argument unchanged, so it differs only by runtime type. That type still matters for equality,
 * because the inherited Equals(object) requires identical runtime types, so a shuffle and a
 * sequence with the same values compare unequal.
 */
using System.Collections.Generic;
using Lorvalor.Platform.Configuration.Interfaces;
using Lorvalor.Platform.Configuration.Types.Content;

namespace Lorvalor.Platform.Configuration.Types.Schedule
{
	public class ShufflePlaylistSettings<T> : SequencePlaylistSettings<T> where T : IContentSettings
	{
		public ShufflePlaylistSettings(string id, string name, FadingSettings fading,
			List<IContentStructureSettings<T>> sequence, StaticContentSettings<T> staticContent, string scope, int cut,
			PlayLength length = null, double transparency = 0.0, double volume = 1.0)
			: base(id, name, fading, sequence, staticContent, scope, cut, length, transparency, volume) { }

		public ShufflePlaylistSettings(string id, string name, FadingSettings fading,
			List<IContentStructureSettings<T>> sequence, List<string> tags, List<MediaPlan> mediaPlan,
			StaticContentSettings<T> staticContent, PlayLength length, double transparency, double volume, string scope,
			int cut)
			: base(id, name, fading, sequence, tags, mediaPlan, staticContent, length, transparency, volume, scope, cut) { }
	}
}
