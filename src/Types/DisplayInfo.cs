/*
 * Identifies a display by id and can record whether it is primary; a null Primary means the flag
 * was not given.
 */
using Lorvalor.Platform.Common.Types.Modern;

namespace Lorvalor.Platform.Configuration.Types
{
	public class DisplayInfo
	{
		public string Id { get; private set; }

		public bool? Primary { get; private set; }

		public DisplayInfo(string id)
		{
			this.Id = id;
			this.Primary = null;
		}

		public DisplayInfo(string id, bool primary)
		{
			this.Id = id;
			this.Primary = primary;
		}
	}
}
