namespace Lorvalor.Platform.Configuration.Types.Settings
{
    /// <summary>
    /// The settings result with value.
    /// </summary>
    /// <typeparam name="T"> represents type</typeparam>
    public class SettingsResultWithValue<T> where T : MainSettingsAncestor
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsResultWithValue{T}"/> class.
        /// </summary>
        /// <param name="settings">
        /// The settings.
        /// </param>
        /// <param name="source">
        /// The source.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public SettingsResultWithValue(T settings, string source, SettingsResult result)
        {
            this.Settings = settings;
            this.Source = source;
            this.Result = result;

            // This constructor always leaves the overwrite empty, with a null settings value and
            // an empty source.
            this.SettingsOverWrite = null;
            this.SourceOverWrite = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsResultWithValue{T}"/> class.
        /// </summary>
        /// <param name="settings">
        /// The settings.
        /// </param>
        /// <param name="source">
        /// The source.
        /// </param>
        /// <param name="settingsOverwrite"> 
        /// The settings overwrite.
        /// </param>
        /// <param name="sourceOverwrite">
        /// The source overwrite.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        public SettingsResultWithValue(
            T settings, 
            string source, 
            T settingsOverwrite, 
            string sourceOverwrite, 
            SettingsResult result)
        {
            this.Settings = settings;
            this.Source = source;
            this.Result = result;
            this.SettingsOverWrite = settingsOverwrite;
            this.SourceOverWrite = sourceOverwrite;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the result.
        /// </summary>
        public SettingsResult Result { get; private set; }

        /// <summary>
        /// Gets the settings.
        /// </summary>
        public T Settings { get; private set; }

        /// <summary>
        /// Gets the source.
        /// </summary>
        public string Source { get; private set; }

        /// <summary>
        /// Gets the settings overwrite.
        /// </summary>
        public T SettingsOverWrite { get; private set; }

        /// <summary>
        /// Gets the source overwrite.
        /// </summary>
        public string SourceOverWrite { get; private set; }

        #endregion
    }
}
