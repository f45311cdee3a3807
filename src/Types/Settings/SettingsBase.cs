namespace Lorvalor.Platform.Configuration.Types.Settings
{
    using System.ComponentModel;
    /// <summary>
    /// The base of all settings.
    /// </summary>
    [ImmutableObject(true)]
    public abstract class SettingsBase
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsBase"/> class.
        /// </summary>
        /// <param name="settings">
        /// The settings.
        /// </param>
        protected SettingsBase(SettingsBase settings)
            : this()
        {
            // A null source keeps the empty-string defaults set by the private constructor.
            if (settings == null)
            {
                return;
            }

            this.Type = settings.Type;
            this.Id = settings.Id;
            // The inner module settings object is shared by reference, not copied.
            this.InnerModuleSettings = settings.InnerModuleSettings;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsBase"/> class.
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
        protected SettingsBase(string type, string id, object innerModuleSettings)
        {
            this.Type = type;
            this.Id = id;
            this.InnerModuleSettings = innerModuleSettings;
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="SettingsBase"/> class from being created.
        /// </summary>
        private SettingsBase()
        {
            // Empty strings rather than nulls, so that copying from a null source still leaves a
            // usable Type and Id.
            this.Type = string.Empty;
            this.Id = string.Empty;
            this.InnerModuleSettings = null;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the id.
        /// </summary>
        public string Id { get; protected set; }

        /// <summary>
        /// Gets the inner module settings.
        /// </summary>
        public object InnerModuleSettings { get; protected set; }

        /// <summary>
        /// Gets the type.
        /// </summary>
        public string Type { get; protected set; }

        #endregion
    }
}
