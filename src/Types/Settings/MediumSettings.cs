namespace Lorvalor.Platform.Configuration.Types.Settings
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Media;

    using Lorvalor.Platform.Common.Types.Modern;
    using Lorvalor.Platform.Configuration.Interfaces;
    #region Types

    #endregion

    /// <summary>
    /// Information about a medium.
    /// </summary>
    [ImmutableObject(true)]
    public class MediumSettings : IContentSettings, ICloneable, IEquatable<MediumSettings>
    {
        /// <summary>
        /// Clone uses this constructor and then fills the properties itself; a bare instance has
        /// every reference property null.
        /// </summary>
        public MediumSettings()
        {
            
        }

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MediumSettings"/> class.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="fileName">
        /// The file name.
        /// </param>
        /// <param name="uriPath">
        /// The URI path.
        /// </param>
        /// <param name="hash">
        /// The hash.
        /// </param>
        /// <param name="mimeType">
        /// The mime type.
        /// </param>
        /// <param name="stretch">
        /// The stretch.
        /// </param>
        /// <param name="transparency">
        /// The transparency.
        /// </param>
        /// <param name="defaultLength">
        /// The default length.
        /// </param>
        /// <param name="tags">
        /// The tags.
        /// </param>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        /// <param name="volume">
        /// The volume.
        /// </param>
        /// <param name="md5">
        /// The md5.
        /// </param>
        public MediumSettings(
            string id,
            string name,
            string fileName,
            Uri uriPath,
            string hash,
            string mimeType,
            Stretch stretch,
            double transparency,
            PlayLength defaultLength,
            List<string> tags,
            double volume,
            SettingsParameters parameters,
            string md5)
        {
            this.Id = id;
            this.Name = name;
            this.FileName = fileName;
            this.UriPath = uriPath;
            this.Hash = hash;
            this.MimeType = mimeType;
            this.Stretch = stretch;
            this.Transparency = transparency;
            this.DefaultLength = defaultLength;
            this.Volume = volume;
            this.Parameters = parameters;
            // The tags are wrapped in an EList, which is also what Equals compares through Tags.
            this.Tags = EList<string>.FromList(tags);
            this.Md5 = md5;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the default length.
        /// </summary>
        public PlayLength DefaultLength { get; private set; }

        /// <summary>
        /// Gets the file name.
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// Gets the hash.
        /// </summary>
        public string Hash { get; private set; }

        /// <summary>
        /// Gets the id.
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Gets the md5.
        /// </summary>
        public string Md5 { get; private set; }

        /// <summary>
        /// Gets the mime type.
        /// </summary>
        public string MimeType { get; private set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        public SettingsParameters Parameters { get; private set; }

        /// <summary>
        /// Gets the stretch.
        /// </summary>
        public Stretch Stretch { get; private set; }

        /// <summary>
        /// Gets the tags.
        /// </summary>
        public EList<string> Tags { get; private set; }

        /// <summary>
        /// Gets the transparency.
        /// </summary>
        public double Transparency { get; private set; }

        /// <summary>
        /// Gets the URI path.
        /// </summary>
        public Uri UriPath { get; private set; }

        /// <summary>
        /// Gets the volume.
        /// </summary>
        public double Volume { get; private set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The equals.
        /// </summary>
        /// <param name="other">
        /// The other.
        /// </param>
        /// <returns>
        /// The System.Boolean.
        /// True when equal.
        /// </returns>
        public bool Equals(MediumSettings other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Parameters are compared with SettingsParameters.Equals, which needs the same keys
            // on both sides.
            return string.Equals(this.Name, other.Name) && string.Equals(this.FileName, other.FileName)
                   && Equals(this.UriPath, other.UriPath) && string.Equals(this.MimeType, other.MimeType)
                   && string.Equals(this.Hash, other.Hash) && this.Stretch == other.Stretch
                   && Equals(this.Parameters, other.Parameters) && string.Equals(this.Md5, other.Md5)
                   && string.Equals(this.Id, other.Id) && this.Transparency.Equals(other.Transparency)
                   && Equals(this.DefaultLength, other.DefaultLength) && this.Volume.Equals(other.Volume)
                   && Equals(this.Tags, other.Tags);
        }

        /// <summary>
        /// The replace md 5.
        /// </summary>
        /// <param name="newMd5">
        /// The new md 5.
        /// </param>
        /// <returns>
        /// The <see cref="MediumSettings"/>.
        /// </returns>
        public MediumSettings ReplaceMd5(string newMd5)
        {
            // Clone is shallow: the copy shares Parameters, Tags, DefaultLength and UriPath with
            // the original.
            var toReturn = (MediumSettings)this.Clone();
            toReturn.Md5 = newMd5;
            return toReturn;
        }

        /// <summary>
        /// The replace stretch.
        /// </summary>
        /// <param name="newStretch">
        /// The new stretch.
        /// </param>
        /// <returns>
        /// The <see cref="MediumSettings"/>.
        /// </returns>
        public MediumSettings ReplaceStretch(Stretch newStretch)
        {
            var toReturn = (MediumSettings)this.Clone();
            toReturn.Stretch = newStretch;
            return toReturn;
        }

        /// <summary>
        /// The clone.
        /// </summary>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        public object Clone()
        {
            return new MediumSettings
                       {
                           Name = this.Name,
                           FileName = this.FileName,
                           UriPath = this.UriPath,
                           MimeType = this.MimeType,
                           Hash = this.Hash,
                           Stretch = this.Stretch,
                           Parameters = this.Parameters,
                           Md5 = this.Md5,
                           Id = this.Id,
                           Transparency = this.Transparency,
                           DefaultLength = this.DefaultLength,
                           Volume = this.Volume,
                           Tags = this.Tags
                       };
        }

        /// <summary>
        /// determines if two object are the same
        /// </summary>
        /// <param name="obj">
        /// The obj.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// True when equal.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((MediumSettings)obj);
        }

        /// <summary>
        /// The get hash code.
        /// </summary>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (this.Name != null ? this.Name.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.FileName != null ? this.FileName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.UriPath != null ? this.UriPath.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.MimeType != null ? this.MimeType.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.Hash != null ? this.Hash.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ ((int)this.Stretch);
                hashCode = (hashCode * 397) ^ (this.Parameters != null ? this.Parameters.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.Md5 != null ? this.Md5.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.Id != null ? this.Id.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ this.Transparency.GetHashCode();
                hashCode = (hashCode * 397) ^ (this.DefaultLength != null ? this.DefaultLength.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ this.Volume.GetHashCode();
                hashCode = (hashCode * 397) ^ (this.Tags != null ? this.Tags.GetHashCode() : 0);
                return hashCode;
            }
        }

        #endregion
    }
}
