/*
 * Wraps a string for XmlSerializer so that line feed, carriage return and tab survive in the file
 * as the two-character escapes backslash-n, backslash-r and backslash-t. WriteXml escapes each
 * control character and ReadXml reverses the mapping. Implicit conversions let the wrapper replace
 * a plain string.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Lorvalor.Platform.Common.Types.Modern;

namespace Lorvalor.Platform.Configuration.Settings.Serialization
{
    public class XmlString : IXmlSerializable
    {
        private static readonly List<Tuple<string, string>> ESCAPED_SYMBOLS = new List<Tuple<string, string>>
        {
            new Tuple<string, string>("\n", "\\n"),
            new Tuple<string, string>("\r", "\\r"),
            new Tuple<string, string>("\t", "\\t")
        };

        public string Value { get; private set; }

        public XmlString()
        {
        }

        public XmlString(string str)
        {
            Value = str;
        }

        public static implicit operator XmlString(string str)
        {
            return new XmlString(str);
        }

        public static implicit operator string(XmlString xmlString)
        {
            return xmlString?.Value;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            var readString = reader.ReadElementContentAsString();

            // A value that already held a literal backslash followed by n, r or t reads back as
            // the control character, so such text does not round-trip.
            foreach (var escapedSymbol in ESCAPED_SYMBOLS)
            {
                readString = readString.Replace(escapedSymbol.Item2, escapedSymbol.Item1);
            }

            Value = readString;
        }

        public void WriteXml(XmlWriter writer)
        {
            // Replace is called on Value directly, so writing needs a non-null Value.
            var writeString = this.Value;

            foreach (var escapedSymbol in ESCAPED_SYMBOLS)
            {
                writeString = writeString.Replace(escapedSymbol.Item1, escapedSymbol.Item2);
            }

            writer.WriteString(writeString);
        }

        public override string ToString()
        {
            return this;
        }
    }
}
