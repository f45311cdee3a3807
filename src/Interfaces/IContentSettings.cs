/*
 * Read-only settings of one content item; implementers expose values only, with no setters
 * required.
 */
using Lorvalor.Platform.Common.Types.Modern;
using Lorvalor.Platform.Configuration.Types;

namespace Lorvalor.Platform.Configuration.Interfaces
{
	public interface IContentSettings
	{
		string Id { get; }
		EList<string> Tags { get; }
		double Volume { get; }
		double Transparency { get; }
		PlayLength DefaultLength { get; }
	}
}
