/*
 * A scheduled task module: its run timetable, an optional cap on total runs and a choice for
 * outdated runs, with type, id and inner settings from SettingsBase.
 */
using System.Collections.Generic;

namespace Lorvalor.Platform.Configuration.Types.Settings
{
    public class TaskSettings : SettingsBase
    {
        /// <summary>
        /// The value is stored as given and is not interpreted in this class.
        /// </summary>
        public enum OutDatedRunCall { None, Last, All };

        public List<RunDefinition> TimeTable { get; }

        /// <summary>
        /// Nullable, so a task can have no cap value at all.
        /// </summary>
        public long? TotalRunsLimit { get; }

        public OutDatedRunCall OutdatedRun { get; }

        public TaskSettings(string type, string id, object innerModuleSettings, List<RunDefinition> timeTable, long? totalRunsLimit, OutDatedRunCall outdatedRun) : base(type, id, innerModuleSettings)
        {
            TimeTable = timeTable;
            TotalRunsLimit = totalRunsLimit;
            OutdatedRun = outdatedRun;
        }
    }
}
