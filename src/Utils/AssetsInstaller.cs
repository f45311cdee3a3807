/*
 * Reads an embedded manifest resource from the given assembly and returns its whole content as a
 * UTF-8 string, or null when the assembly is null or holds no resource with that exact name.
 */
using System.IO;
using Lorvalor.Platform.Configuration.Enums.Paths;
using System.Reflection;
using System.Text;

namespace Lorvalor.Platform.Configuration.Utils
{
    public static class AssetsInstaller
    {
        public static string Load(Assembly sourceAssembly, string assetName)
        {
            if (sourceAssembly == null)
            {
                return null;
            }

            var stream = sourceAssembly.GetManifestResourceStream(assetName);
            if (stream == null)
            {
                return null;
            }

            return StreamToString(stream);

        }

        private static string StreamToString(Stream stream)
        {
            // Rewinds so the full resource is read; disposing the reader also closes the resource
            // stream, so the stream cannot be reused afterwards.
            stream.Position = 0;
            using (
                StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }

}
