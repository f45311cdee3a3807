/*
 * ContentSettings is the concrete settings object that the content loader returns. It adds a
 * Source file path to everything SettingsCompleteOld holds and leaves all construction to that
 * base. The parameterless form takes the base defaults, and the full form forwards every value
 * unchanged.
 */
using System.Collections.Generic;
using Lorvalor.Platform.Common.Types.Modern;
using Lorvalor.Platform.Configuration.Types.Log;
using Lorvalor.Platform.Configuration.Types.Settings;

namespace Lorvalor.Platform.Configuration.Settings
{
    public class ContentSettings : SettingsCompleteOld
    {
        /// <summary>
        /// Neither constructor sets this, so it stays null until it is assigned.
        /// </summary>
        public FilePath Source { get; set; }

        /// <summary>
        /// Runs the protected default base constructor, which supplies a fallback controller, a
        /// basic displayer and one updater instead of leaving them null.
        /// </summary>
        public ContentSettings()
        {
        }

        /// <summary>
        /// Arguments map to the base one for one: contentSettings becomes ContentTasks and
        /// contentSettingsComplete becomes ContentTasksComplete. visualController must not be null,
        /// because the base reads its AppLayout.
        /// </summary>
        public ContentSettings(
            SettingsInfo info,
            CommunicationHighLevelSettings communicatorHighLevel,
            ControllerSettings visualController,
            List<MediaModuleSettings> media,
            List<CommunicationLowLevelSettings> communicationsLowLevel,
            List<IOSettings> ios,
            List<LogicSettings> logics,
            List<UpdaterSettings> updaters,
            List<TaskSettings> tasks,
            List<MediumSettings> mediaList,
            List<ContentTaskSettings> contentSettings,
            List<ContentTaskSettings> contentSettingsComplete,
            List<BehaviorSettings> behaviorSettings,
            LogParams logParams)
            : base(
                info,
                communicatorHighLevel,
                visualController,
                media,
                communicationsLowLevel,
                ios,
                logics,
                updaters,
                tasks,
                mediaList,
                contentSettings,
                contentSettingsComplete,
                behaviorSettings,
                logParams)
        {
        }
    }
}
