/*
 * Version-1 XML shape of one low-level communicator: a connection URI plus a nested download URI.
 */
using System.Xml;
using System.Xml.Serialization;
using Lorvalor.Platform.Configuration.Settings.Serialization;

namespace Lorvalor.Platform.Configuration.Settings.Platform.V1
{
	public class ServerCommunicatorLowLevelModule
	{
		[XmlElement]
		public XmlUri ConnectionUri { get; set; }


		/// <summary>
		/// Starts non-null, so Inner.DownloadUri can be read even when the XML has no
		/// InnerModuleSettings element.
		/// </summary>
		[XmlElement("InnerModuleSettings")]
		public InnerModuleSettings Inner { get; set; } = new InnerModuleSettings();


		public class InnerModuleSettings
		{
			[XmlElement]
			public XmlUri DownloadUri { get; set; }
		}
	}
}
