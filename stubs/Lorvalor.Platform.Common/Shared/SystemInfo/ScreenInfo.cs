// Stand-in for the maker's shared library (Lorvalor.Platform.Common), which no registry serves:
// the facts about one screen that the configuration library reads.
using System.Windows.Forms;

namespace Lorvalor.Platform.Common.Shared.SystemInfo
{
    public class ScreenInfo
    {
        public string Name { get; }

        public ScreenInfo(Screen screen)
        {
            Name = screen.DeviceName;
        }
    }
}
