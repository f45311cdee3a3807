/*
 * Pairs a hiding mode with an idle time, both set once in the constructor.
 */
using System;
using System.ComponentModel;

namespace Lorvalor.Platform.Configuration.Types.Settings
{
    [ImmutableObject(true)]
    public class IdleVisibilitySettings
    {
        public HidingSettings HidingBehaviour { get; private set; }
        public TimeSpan IdleTime { get; private set; }


        public IdleVisibilitySettings(HidingSettings hidingBehaviour, TimeSpan idleTime)
        {
            HidingBehaviour = hidingBehaviour;
            IdleTime = idleTime;
        }

        public enum HidingSettings
        {
            None,
            HideOnIdle,
            ShowOnIdle
        }

        /// <summary>
        /// Builds a new instance on each read, with no hiding and a zero idle time.
        /// </summary>
        public static IdleVisibilitySettings Default => new IdleVisibilitySettings(HidingSettings.None, TimeSpan.Zero);
    }
}
