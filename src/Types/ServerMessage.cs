/*
 * Records the source of a server message and when it was last updated; without arguments the
 * source is empty and the timestamp null.
 */
using System;

namespace Lorvalor.Platform.Configuration.Types
{
	public class ServerMessage
	{
		public DateTime? UpdateTimestamp { get; private set; }

		public string Source { get; private set; }

		public ServerMessage()
		{
			this.UpdateTimestamp = null;
			this.Source = string.Empty;
		}

		public ServerMessage(DateTime? updateTimestamp, string source)
		{
			this.Source = source;
			this.UpdateTimestamp = updateTimestamp;
		}
	}
}
