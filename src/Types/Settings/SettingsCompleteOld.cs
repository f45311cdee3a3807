/*
 * A complete configuration: device info, high-level communicator, visual controller, media modules
 * and media, low-level communications, IOs, logics, updaters, tasks, content tasks, behaviors and
 * log parameters. Both constructors guarantee a controller with at least one display in its
 * layout. The default constructor builds a basic controller, while the full one rebuilds any
 * controller whose layout is null or empty. The fallback layout maps the primary screen's name to
 * a static template with one region, whose content is the shared BASIC_DISPLAYER.
 */
using System;
using System.Collections.Generic;
using Lorvalor.Platform.Common.Shared.SystemInfo;
using Lorvalor.Platform.Common.Types.Modern;
using Lorvalor.Platform.Configuration.Types.Content;
using Lorvalor.Platform.Configuration.Types.Log;
using Lorvalor.Platform.Configuration.Types.Settings;
using Lorvalor.Platform.Configuration.Types.Templates;
using Lorvalor.Platform.Configuration.Interfaces;

namespace Lorvalor.Platform.Configuration.Types.Settings
{
    public class SettingsCompleteOld : MainSettingsAncestor
    {
        /// <summary>
        /// A single shared instance, used both in the default Media list and inside the fallback
        /// template, so every default configuration refers to the same object.
        /// </summary>
        private static readonly MediaModuleSettings BASIC_DISPLAYER = new MediaModuleSettings("BasicDisplayer", "BasicDisplayer01", null, null, null, null, 0, 1);

        private static readonly TemplateRegionSettings<MediaModuleSettings> TEMPLATE_REGION_SETTING = new TemplateRegionSettings<MediaModuleSettings>(null, 0, 0, 0, 100, 100, null, null, 0, new SimpleContentSettings<MediaModuleSettings>(BASIC_DISPLAYER, null, null, 0, 1, "", null));
        /// <summary>
        /// Built once and holding one region. Every fallback layout points at this same template
        /// object.
        /// </summary>
        private static readonly TemplateSettings<MediaModuleSettings> CONTROLLER_TEMPLATE = new TemplateSettings<MediaModuleSettings>("MainScreenRegion001", "MainScreenRegion", new List<TemplateRegionSettings<MediaModuleSettings>>(){TEMPLATE_REGION_SETTING}, null, 0, null, null, null, null, 1);

        public SettingsInfo Info { get; }

        public CommunicationHighLevelSettings CommunicatorHighLevel { get; }

        public ControllerSettings VisualController { get; }

        public LogParams LogParams { get; }

        public List<MediaModuleSettings> Media { get; }

        public List<MediumSettings> MediaList { get; }

        public List<CommunicationLowLevelSettings> CommunicationsLowLevel { get; }

        public List<IOSettings> IOs { get; }

        public List<LogicSettings> Logics { get; }

        public List<UpdaterSettings> Updaters { get; }

        public List<TaskSettings> Tasks { get; }

        public List<ContentTaskSettings> ContentTasks { get; }

        public List<ContentTaskSettings> ContentTasksComplete { get; }

        public List<BehaviorSettings> Behavior { get; }

        /// <summary>
        /// CommunicatorHighLevel, MediaList, ContentTasks, ContentTasksComplete, Behavior and
        /// LogParams stay null here.
        /// </summary>
        protected SettingsCompleteOld()
        {
            Info = new SettingsInfo();
            VisualController = new ControllerSettings("BasicController", "BasicController01", null, GetDefaultAppLayout());
            Media = new List<MediaModuleSettings>() { BASIC_DISPLAYER };
            CommunicationsLowLevel = new List<CommunicationLowLevelSettings>();
            IOs = new List<IOSettings>();
            Logics = new List<LogicSettings>();
            // A single updater, whose RepeatDefinition is built from the construction time and a
            // 60-minute TimeSpan.
            Updaters = new List<UpdaterSettings>() { new UpdaterSettings("Updater001", new RepeatDefinition(DateTime.Now, null, TimeSpan.FromMinutes(60), null)) };
            Tasks = new List<TaskSettings>();
        }

        private static Dictionary<DisplayInfo, IContentStructureSettings<MediaModuleSettings>> GetDefaultAppLayout()
        {
            // Reads the primary screen through Windows Forms on each call, so the key follows
            // whichever screen is primary when the settings are built.
            var screen = new ScreenInfo(System.Windows.Forms.Screen.PrimaryScreen);
            var layout = new Dictionary<DisplayInfo, IContentStructureSettings<MediaModuleSettings>>
                              {
                                  { new DisplayInfo(screen.Name), CONTROLLER_TEMPLATE }
                              };
            return layout;
        }

        /// <summary>
        /// visualController must not be null, because its AppLayout is read at once. The lists are
        /// stored as passed, so a null list stays null.
        /// </summary>
        protected SettingsCompleteOld(SettingsInfo info,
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
        {
            Info = info;
            CommunicatorHighLevel = communicatorHighLevel;
            VisualController = visualController;
            // This check is the only place where the caller's controller object gets replaced.
            if (VisualController.AppLayout == null || VisualController.AppLayout.Count == 0)
            {
                // Rebuilds the controller, keeping type, id, inner settings, volume, focus pause,
                // idle behaviour and SuperEngineSettings.
                VisualController = new ControllerSettings(visualController.Type, visualController.Id, visualController.InnerModuleSettings, GetDefaultAppLayout(), visualController.GlobalVolume, visualController.PauseOnLostFocus, visualController.AppIdleBehaviour, visualController.SuperEngineSettings);
            }
            Media = media;
            CommunicationsLowLevel = communicationsLowLevel;
            IOs = ios;
            Logics = logics;
            Updaters = updaters;
            Tasks = tasks;
            MediaList = mediaList;
            ContentTasks = contentSettings;
            ContentTasksComplete = contentSettingsComplete;
            Behavior = behaviorSettings;
            LogParams = logParams;
        }
    }
}
