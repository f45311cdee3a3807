namespace Lorvalor.Platform.Configuration.Types.Settings
{
    using System.ComponentModel;
    /// <summary>
    /// The io settings.
    /// </summary>
    [ImmutableObject(true)]
    public class IOSettings : SettingsBase
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IOSettings"/> class.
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
        public IOSettings(string type, string id, object innerModuleSettings)
            : base(type, id, innerModuleSettings)
        {
        }

        #endregion
    }
}
