/*
 * Wraps a bool for XmlSerializer so that settings files can hold lenient text. On read, the text
 * is trimmed and compared without regard to case: "true" or "1" gives true, and anything else,
 * including null or empty, gives false. Writing uses bool.ToString, whose output the reader
 * accepts again. Implicit conversions let the wrapper stand in for a bool or a string.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Lorvalor.Platform.Common.Types.Modern;

namespace Lorvalor.Platform.Configuration.Settings.Serialization
{
    public class XmlBoolean : IXmlSerializable
    {
        public bool Value { get; private set; }

        public XmlBoolean()
        {
        }

        public XmlBoolean(string str)
        {
            Value = Convert(str);
        }

        public XmlBoolean(bool b)
        {
            Value = b;
        }

        public static implicit operator XmlBoolean(bool b)
        {
            return new XmlBoolean(b);
        }

        /// <summary>
        /// A null wrapper converts to false, so code reading a property of this type does not need
        /// a null check first.
        /// </summary>
        public static implicit operator bool(XmlBoolean xmlBoolean)
        {
            return xmlBoolean?.Value ?? false;
        }

        public static implicit operator XmlBoolean(string str)
        {
            return new XmlBoolean(str);
        }

        public static implicit operator string(XmlBoolean xmlBoolean)
        {
            return ((bool) xmlBoolean).ToString();
        }

        /// <summary>
        /// Goes through the implicit string conversion, giving "True" or "False".
        /// </summary>
        public override string ToString()
        {
            return this;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Consumes the element's text and its closing tag, or an empty element, so the
            // serializer continues at the next sibling.
            var readString = reader.ReadElementContentAsString();

            Value = Convert(readString);
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteString(this);
        }

        /// <summary>
        /// Examples: " 1 " and "TRUE" give true, while "yes" and "2" give false.
        /// </summary>
        private static bool Convert(string str)
        {
            try
            {
                if (str == null)
                {
                    return false;
                }

                str = str.Trim();

                switch (str.ToLowerInvariant())
                {
                    case "true":
                    case "1":
                        return true;
                    default:
                        return false;
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
