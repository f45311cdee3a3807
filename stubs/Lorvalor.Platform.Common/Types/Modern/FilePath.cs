// Stand-in for the maker's shared library (Lorvalor.Platform.Common), which no registry serves:
// a file or folder path value, written from the configuration library's calls.
namespace Lorvalor.Platform.Common.Types.Modern
{
    public class FilePath
    {
        private readonly string _path;

        public FilePath(string path)
        {
            _path = path;
        }

        public static explicit operator FilePath(string path)
        {
            return path == null ? null : new FilePath(path);
        }

        public static implicit operator string(FilePath path)
        {
            return path?._path;
        }

        public override string ToString()
        {
            return _path;
        }
    }
}
