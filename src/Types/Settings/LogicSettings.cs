namespace Lorvalor.Platform.Configuration.Types.Settings
{
    #region Types

    #endregion

    /// <summary>
    /// The logic settings.
    /// </summary>
    public class LogicSettings : SettingsBase
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LogicSettings"/> class.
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
        public LogicSettings(string type, string id, object innerModuleSettings)
            : base(type, id, innerModuleSettings)
        {
        }

        #endregion
    }
}
