/*
 * Holds the V2 language setting, an XmlCultureInfo converted implicitly from the default culture
 * name.
 */
using System.Xml;
using System.Xml.Serialization;
using Lorvalor.Platform.Configuration.Settings.Serialization;

namespace Lorvalor.Platform.Configuration.Settings.Platform.V2
{
	public class LocalizationSettings
	{
		[XmlElement]
		public XmlCultureInfo Language { get; set; } = "cs-CZ";
	}
}
