/*
 * Wraps a Uri for XmlSerializer and stores the Uri's original text in the file. Reading parses the
 * text with the Uri constructor. Null text, or text the constructor rejects, gives a null Value
 * instead of an exception, so the text of a bad entry is lost.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Lorvalor.Platform.Common.Types.Modern;

namespace Lorvalor.Platform.Configuration.Settings.Serialization
{
    public class XmlUri : IXmlSerializable
    {
        public Uri Value { get; private set; }

        public XmlUri()
        {
        }

        public XmlUri(string str)
        {
            Value = Convert(str);
        }

        public XmlUri(Uri uri)
        {
            Value = uri;
        }

        public static implicit operator XmlUri(Uri uri)
        {
            return new XmlUri(uri);
        }

        public static implicit operator Uri(XmlUri xmlUri)
        {
            return xmlUri?.Value;
        }

        public static implicit operator XmlUri(string str)
        {
            return new XmlUri(str);
        }

        /// <summary>
        /// OriginalString keeps the text as given rather than a normalized form, so a parsed value
        /// is written back unchanged.
        /// </summary>
        public static implicit operator string(XmlUri xmlUri)
        {
            return xmlUri?.Value?.OriginalString;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            var readString = reader.ReadElementContentAsString();

            Value = Convert(readString);
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteString(this);
        }

        public override string ToString()
        {
            return this;
        }

        private static Uri Convert(string uriString)
        {
            try
            {
                if (uriString == null)
                {
                    return null;
                }

                // The constructor throws UriFormatException for text it cannot parse as an
                // absolute URI, and the catch maps that to null.
                return new Uri(uriString);
            }
            catch
            {
                return null;
            }
        }
    }
}
