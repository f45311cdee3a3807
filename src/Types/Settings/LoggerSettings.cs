namespace Lorvalor.Platform.Configuration.Types.Settings
{
    using System;
    using System.ComponentModel;
    /// <summary>
    /// The logger settings.
    /// </summary>
    [ImmutableObject(true)]
    public class LoggerSettings : SettingsBase
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LoggerSettings"/> class.
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="innerModuleSettings">
        /// The inner module settings.
        /// </param>
        /// <param name="target">
        /// The target.
        /// </param>
        /// <param name="logDebugMessages">
        /// The log debug messages
        /// </param>
        public LoggerSettings(string type, string id, object innerModuleSettings, Uri target, bool logDebugMessages)
            : base(type, id, innerModuleSettings)
        {
            // A null target is accepted as it is.
            this.Target = target;
            this.LogDebugMessages = logDebugMessages;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the target.
        /// </summary>
        public Uri Target { get; }

        /// <summary>
        /// Fixed when the object is built; changing it needs a new LoggerSettings.
        /// </summary>
        public bool LogDebugMessages { get; }
        #endregion
    }
}
