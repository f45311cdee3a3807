/*
 * Describes one window's position, size and style as XML attributes of a Window element. The V1
 * constructor maps the old flat geometry onto it and inverts WindowedMode into Fullscreen, so
 * WindowedMode true gives Fullscreen false.
 */
using System.Xml;
using System.Xml.Serialization;
using JetBrains.Annotations;
using Lorvalor.Platform.Configuration.Settings.Platform.V1;

namespace Lorvalor.Platform.Configuration.Settings.Platform.V2
{
	public class TargetWindowSettings
	{
		[XmlAttribute("targetDisplayName")]
		public string TargetDisplayName { get; set; }

		[XmlAttribute("screenSystemName")]
		public string ScreenSystemName { get; set; }
		
		[XmlAttribute("left")]
		public double Left { get; set; } = 150;

		[XmlAttribute("top")]
		public double Top { get; set; } = 150;

		[XmlAttribute("width")]
		public double Width { get; set; } = 1024;

		[XmlAttribute("height")]
		public double Height { get; set; } = 768;

		[XmlAttribute("alwaysOnTop")]
		public bool AlwaysOnTop { get; set; }

		[XmlAttribute("fullscreen")]
		public bool Fullscreen { get; set; } = true;

		/// <summary>
		/// Borderless and Fullscreen default to true here, while V1 defaulted Borderless to false
		/// and WindowedMode to false.
		/// </summary>
		[XmlAttribute("borderless")]
		public bool Borderless { get; set; } = true;


		public TargetWindowSettings()
		{ }

		public TargetWindowSettings([NotNull] PlatformSettingsV1 v1)
		{
			this.AlwaysOnTop = v1.AlwaysOnTop;
			this.Borderless = v1.Borderless;
			this.Fullscreen = !v1.WindowedMode;
			this.Left = v1.PositionX;
			this.Top = v1.PositionY;
			this.Width = v1.ResolutionX;
			this.Height = v1.ResolutionY;

			// V1 has no display name, so migrated windows get the fixed name display1, and
			// ScreenSystemName stays null.
			this.TargetDisplayName = "display1";
		}
	}
}
