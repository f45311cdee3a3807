namespace Lorvalor.Platform.Configuration.Types.Settings
{
    using System;
    #region Types

    #endregion

    /// <summary>
    /// The communication low level settings.
    /// </summary>
    public class CommunicationLowLevelSettings : SettingsBase
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationLowLevelSettings"/> class.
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
        /// <param name="connectionUri">
        /// The connection uri.
        /// </param>
        /// <param name="loginDetails">
        /// The login details.
        /// </param>
        /// <param name="keepConnection">
        /// The keep connecton.
        /// </param>
        /// <param name="timeout">
        /// The timeout.
        /// </param>
        public CommunicationLowLevelSettings(
            string type, 
            string id, 
            object innerModuleSettings, 
            Uri connectionUri, 
            Credentials loginDetails, 
            bool keepConnection, 
            TimeSpan? timeout)
            : base(type, id, innerModuleSettings)
        {
            // The timeout is nullable, so null is kept as its own case distinct from zero.
            this.ConnectionUri = connectionUri;
            // The credentials object is stored by reference.
            this.LoginDetails = loginDetails;
            this.KeepConnection = keepConnection;
            this.Timeout = timeout;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the connection uri.
        /// </summary>
        public Uri ConnectionUri { get; }

        /// <summary>
        /// Gets a value indicating whether keep connection.
        /// </summary>
        public bool KeepConnection { get; }

        /// <summary>
        /// Gets the login details.
        /// </summary>
        public Credentials LoginDetails { get; }

        /// <summary>
        /// Gets the timeout.
        /// </summary>
        public TimeSpan? Timeout { get; }

        #endregion
    }
}
