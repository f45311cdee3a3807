/*
 * Merges freshly serialized settings XML into the copy already on disk and returns the merged
 * element without writing it. Top-level children of the new document replace old children with the
 * same name, and old children missing from the new document are kept. The parent directory of the
 * target path is also created if it is absent. Any failure is logged under the
 * PlatformSettingsSerializer type and gives null.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Lorvalor.Platform.Common.Interfaces;
using Lorvalor.Platform.Common.Types.Modern;

namespace Lorvalor.Platform.Configuration.Settings.Serialization
{
    internal static class XmlHelper
    {
        internal static XElement Merge(string newXml, FilePath source, INiceLogger logger)
        {
            try
            {
                XDocument oldXml = null;

                var newDoc = XDocument.Parse(newXml);

                if (File.Exists(source))
                {
                    // If the old file cannot be read, TryLoad logs the error and the file is
                    // treated as absent, so the new root is returned unmerged.
                    oldXml = TryLoad(source, logger);
                }

                var element = newDoc.Root;

                if (oldXml != null)
                {
                    element = MergeSimple(oldXml.Root, newDoc.Root);
                }

                var givenDirectory = Path.GetDirectoryName(source) ?? string.Empty;

                if (givenDirectory.Length > 0 && !Directory.Exists(givenDirectory))
                {
                    Directory.CreateDirectory(givenDirectory);
                }

                return element;
            }
            catch (Exception e)
            {
                logger?.Error(typeof(PlatformSettingsSerializer), e);

                return null;
            }
        }

        private static XDocument TryLoad(FilePath destination, INiceLogger logger)
        {
            try
            {
                return XDocument.Load(destination);
            }
            catch (Exception e)
            {
                logger?.Error(typeof(PlatformSettingsSerializer), e);

                return null;
            }
        }

        /// <summary>
        /// New children come first, in their own order, followed by the old ones that remain.
        /// Example: old a,b,c and new b,d give a,b,c, then b,a,c, then b,d,a,c. Each new child
        /// removes only the first match in the list, so a second same-named new child replaces the
        /// first. The result keeps only the new root's name and takes no attributes from either
        /// root.
        /// </summary>
        private static XElement MergeSimple(XElement oldRoot, XElement newRoot)
        {
            var oldChildren = oldRoot.Elements();
            var newChildren = newRoot.Elements();

            var merge = oldChildren.ToList();

            int addCursor = 0;

            foreach (var newEle in newChildren)
            {
                var oldEle = merge.FirstOrDefault(e => e.Name == newEle.Name);

                if (oldEle != null)
                {
                    merge.Remove(oldEle);
                }

                merge.Insert(addCursor++, newEle);
            }

            return new XElement(newRoot.Name, merge);
        }
    }
}
