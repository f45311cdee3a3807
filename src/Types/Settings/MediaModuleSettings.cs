/*
 * Describes one media module: its content structure, default play length, transparency, volume and
 * tags, on top of the type, id and inner settings from SettingsBase. Equality is by value over
 * those five members of its own. The base members are not compared, so two modules with different
 * ids but the same content and values are equal. GetHashCode combines the same five members, so
 * equal objects hash alike.
 */
using System;
using System.Collections.Generic;
using Lorvalor.Platform.Common.Types.Modern;
using Lorvalor.Platform.Configuration.Types.Content;
using Lorvalor.Platform.Configuration.Interfaces;
using Newtonsoft.Json;


namespace Lorvalor.Platform.Configuration.Types.Settings
{
    public class MediaModuleSettings : SettingsBase, IContentSettings, IEquatable<MediaModuleSettings>
    {
        public IContentStructureSettings<MediumSettings> Content { get; }
        public PlayLength DefaultLength { get; }
        public double Transparency { get; }
        public double Volume { get; }
        public EList<string> Tags { get; }

        /// <summary>
        /// Transparency defaults to 0 and volume to 1. The tags list is passed through
        /// EList.FromList rather than stored directly.
        /// </summary>
        public MediaModuleSettings(string type, string id, object innerModuleSettings, IContentStructureSettings<MediumSettings> content, PlayLength defaultLength, List<string> tags = null, double transparency = 0, double volume = 1) : base(type, id, innerModuleSettings)
        {
            Content = content;
            Transparency = transparency;
            DefaultLength = defaultLength;
            Volume = volume;
            Tags = EList<string>.FromList(tags);
        }

        #region Equatable
        public bool Equals(MediaModuleSettings other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return Equals(Content, other.Content) && Equals(DefaultLength, other.DefaultLength) && Transparency.Equals(other.Transparency) && Volume.Equals(other.Volume) && Equals(Tags, other.Tags);
        }

        /// <summary>
        /// Requires the exact same runtime type, so an instance of a subclass never equals a plain
        /// MediaModuleSettings, even when the values match.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((MediaModuleSettings)obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-by-397 and XOR steps wrap on overflow instead of
            // throwing. For example, with null Content and DefaultLength the hash is 0 after two
            // steps, then becomes Transparency's hash, which is multiplied by 397 and XORed with
            // Volume's hash and then with the hash of Tags.
            unchecked
            {
                var hashCode = (Content != null ? Content.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (DefaultLength != null ? DefaultLength.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ Transparency.GetHashCode();
                hashCode = (hashCode*397) ^ Volume.GetHashCode();
                hashCode = (hashCode * 397) ^ (Tags != null ? Tags.GetHashCode() : 0);
                return hashCode;
            }
        }
        #endregion
    }
}
