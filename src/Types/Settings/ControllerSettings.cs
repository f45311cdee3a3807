/*
 * Configuration of the visual controller: which content structure each display shows, plus global
 * volume, pausing on lost focus, idle behaviour and an extra settings string. All properties are
 * get-only, so a change needs a new instance. SettingsCompleteOld does exactly that when it
 * supplies a default layout.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Lorvalor.Platform.Common.Types.Modern;
using Lorvalor.Platform.Configuration.Types.Behavior;
using Lorvalor.Platform.Configuration.Types.Content;
using Lorvalor.Platform.Configuration.Types.Templates;
using Newtonsoft.Json;
using Lorvalor.Platform.Configuration.Interfaces;

namespace Lorvalor.Platform.Configuration.Types.Settings
{
    [ImmutableObject(true)]
    public class ControllerSettings : SettingsBase
    {
        /// <summary>
        /// Holds one content structure per display. SettingsCompleteOld replaces a null or empty
        /// map with a single entry for the primary screen.
        /// </summary>
        public Dictionary<DisplayInfo, IContentStructureSettings<MediaModuleSettings>> AppLayout { get; }

        public double GlobalVolume { get; }

        public bool PauseOnLostFocus { get; }

        public IdleVisibilitySettings AppIdleBehaviour { get; }

        public string SuperEngineSettings { get; }

        /// <summary>
        /// The optional values default to volume 1, no pausing on lost focus, and null idle
        /// behaviour and SuperEngineSettings. The layout dictionary is kept by reference, so later
        /// changes to it show through.
        /// </summary>
        public ControllerSettings(string type, string id, object innerModuleSettings, Dictionary<DisplayInfo, IContentStructureSettings<MediaModuleSettings>> appLayout, double globalVolume = 1, bool pauseOnLostFocus = false, IdleVisibilitySettings appIdleBehaviour = null, string superEngineSettings = null) : base(type, id, innerModuleSettings)
        {
            AppLayout = appLayout;
            GlobalVolume = globalVolume;
            PauseOnLostFocus = pauseOnLostFocus;
            AppIdleBehaviour = appIdleBehaviour;
            SuperEngineSettings = superEngineSettings;
        }
    }
}
