// Stand-in for the maker's shared library (Lorvalor.Platform.Common), which no registry serves:
// the scanner driver choice of the platform settings.
namespace Lorvalor.Platform.Common.Types
{
    public enum ScannerDriverType
    {
        Auto
    }
}
