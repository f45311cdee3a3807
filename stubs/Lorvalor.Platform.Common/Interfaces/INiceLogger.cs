// Stand-in for the maker's shared library (Lorvalor.Platform.Common), which no registry serves:
// the logger that the player hands to the configuration library.
using System;

namespace Lorvalor.Platform.Common.Interfaces
{
    public interface INiceLogger
    {
        void Error(object sender, string message);

        void Error(object sender, Exception exception);

        void Error(object sender, Exception exception, string message);

        void Warning(object sender, string message);

        void Warning(object sender, Exception exception);

        void Warning(object sender, Exception exception, string message);

        void Info(object sender, string message);
    }
}
