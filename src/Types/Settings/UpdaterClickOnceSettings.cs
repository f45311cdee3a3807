namespace Lorvalor.Platform.Configuration.Types.Settings
{
    /// <summary>
    /// The updater click once settings.
    /// </summary>
    public class UpdaterClickOnceSettings
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdaterClickOnceSettings"/> class.
        /// </summary>
        /// <param name="timing">
        /// The timing.
        /// </param>
        /// <param name="forceUpdateRestart">
        /// The forceUpdateRestart.
        /// </param>
        public UpdaterClickOnceSettings(RepeatDefinition timing, bool forceUpdateRestart)
        {
            // Both values are stored as given, with no check; a null timing is accepted.
            this.Timing = timing;
            this.ForceUpdateRestart = forceUpdateRestart;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether force update restart.
        /// </summary>
        public bool ForceUpdateRestart { get; private set; }

        /// <summary>
        /// Gets the timing.
        /// </summary>
        public RepeatDefinition Timing { get; private set; }

        #endregion
    }
}
