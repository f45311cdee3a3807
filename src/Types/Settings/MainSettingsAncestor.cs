namespace Lorvalor.Platform.Configuration.Types.Settings
{
    /// <summary>
    /// The main settings ancestor.
    /// </summary>
    public abstract class MainSettingsAncestor
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MainSettingsAncestor"/> class.
        /// </summary>
        protected MainSettingsAncestor()
        {
        }

        #endregion
    }
}
