/*
 * Wraps a CultureInfo for XmlSerializer and stores it in the file as the culture name. Reading
 * looks the name up with CultureInfo.GetCultureInfo. A null or unknown name falls back to the
 * invariant culture, so a bad entry does not stop deserialization.
 */
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Lorvalor.Platform.Common.Types.Modern;

namespace Lorvalor.Platform.Configuration.Settings.Serialization
{
    public class XmlCultureInfo : IXmlSerializable
    {
        public CultureInfo Value { get; private set; }

        public XmlCultureInfo()
        {
        }

        public XmlCultureInfo(string str)
        {
            Value = Convert(str);
        }

        public XmlCultureInfo(CultureInfo ci)
        {
            Value = ci;
        }

        public static implicit operator XmlCultureInfo(CultureInfo ci)
        {
            return new XmlCultureInfo(ci);
        }

        /// <summary>
        /// These conversions dereference the wrapper and its Value without a null check, so they
        /// need a non-null instance whose Value has been set.
        /// </summary>
        public static implicit operator CultureInfo(XmlCultureInfo xci)
        {
            return xci.Value;
        }

        public static implicit operator XmlCultureInfo(string str)
        {
            return new XmlCultureInfo(str);
        }

        public static implicit operator string(XmlCultureInfo xci)
        {
            return xci.Value.Name;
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

        private static CultureInfo Convert(string cultureName)
        {
            try
            {
                if (cultureName == null)
                {
                    return CultureInfo.InvariantCulture;
                }

                // GetCultureInfo throws CultureNotFoundException for a name it does not know, and
                // the catch turns that into the invariant culture.
                return CultureInfo.GetCultureInfo(cultureName);
            }
            catch
            {
                return CultureInfo.InvariantCulture;
            }
        }
    }
}
