namespace Lorvalor.Platform.Configuration.Types.Settings
{
    using System.Collections.Generic;
    using System.ComponentModel;
    #region Types

    #endregion

    /// <summary>
    /// The trigger settings.
    /// </summary>
    [ImmutableObject(true)]
    public class TriggerSettings
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerSettings"/> class.
        /// </summary>
        /// <param name="triggerType">
        /// The trigger type.
        /// </param>
        /// <param name="outerEvent">
        /// The outer event.
        /// </param>
        /// <param name="exactTime">
        /// The exact time.
        /// </param>
        public TriggerSettings(TriggerOn triggerType, string outerEvent, List<RepeatDefinition> exactTime)
        {
            // The full constructor does not check that the trigger type agrees with the values
            // supplied, and it keeps the list itself, so changes the caller makes later show
            // through.
            this.TriggerType = triggerType;
            this.OuterEvent = outerEvent;
            this.ExactTime = exactTime;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerSettings"/> class.
        /// </summary>
        /// <param name="outerEvent">
        /// The outer event.
        /// </param>
        public TriggerSettings(string outerEvent)
        {
            // ExactTime stays null for an outer event trigger.
            this.TriggerType = TriggerOn.OuterEvent;
            this.OuterEvent = outerEvent;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerSettings"/> class.
        /// </summary>
        /// <param name="exactTime">
        /// The exact time.
        /// </param>
        public TriggerSettings(List<RepeatDefinition> exactTime)
        {
            // OuterEvent stays null for an exact time trigger.
            this.TriggerType = TriggerOn.ExactTime;
            this.ExactTime = exactTime;
        }

        #endregion

        #region Public Enums

        /// <summary>
        /// The trigger on.
        /// </summary>
        public enum TriggerOn
        {
            /// <summary>
            /// Trigger on exact time.
            /// </summary>
            ExactTime,

            /// <summary>
            /// Trigger on outer event.
            /// </summary>
            OuterEvent
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the exact time.
        /// </summary>
        public List<RepeatDefinition> ExactTime { get; private set; }

        /// <summary>
        /// Gets the outer event.
        /// </summary>
        public string OuterEvent { get; private set; }

        /// <summary>
        /// Gets the trigger type.
        /// </summary>
        public TriggerOn TriggerType { get; private set; }

        #endregion
    }
}
