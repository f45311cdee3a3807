/*
 * Settings for a structure of content items of type T, each of which carries its own
 * IContentSettings. Length is the only settable property, and implementers must provide equality
 * against structures of the same T.
 */
using System;
using Lorvalor.Platform.Common.Types.Modern;
using Lorvalor.Platform.Configuration.Types;
using Lorvalor.Platform.Configuration.Types.Content;

namespace Lorvalor.Platform.Configuration.Interfaces
{
	public interface IContentStructureSettings<T> : IEquatable<IContentStructureSettings<T>>
		where T : IContentSettings
	{
		string Id { get; }
		PlayLength Length { get; set; }
		string Name { get; }
		double Transparency { get; }
		double Volume { get; }
		EList<MediaPlan> MediaPlan { get; }
		EList<string> Tags { get; }
		StaticContentSettings<T> StaticContent { get; }
		EList<T> UsedContent { get; }
	}
}
