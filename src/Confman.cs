using System;
using System.ComponentModel;
using Lorvalor.Platform.Configuration.Utils.Paths;
using Lorvalor.Platform.Configuration.Utils.Profiles;

namespace Lorvalor.Platform.Configuration
{
    /// <summary>
    /// Represents the Configuration interface for Lorvalor.
    /// </summary>
    [ImmutableObject(true)]
    public static class Confman
    {
        /// <summary>
        /// Each store is created on first access and then kept for the life of the process; a
        /// getter never returns null and never replaces an existing instance.
        /// </summary>
        private static ExternalApplicationDirectory _externalApplicationDirectory;
        private static PathDirectory                _pathDirectory;
        private static ProfileManager               _profileManager;

        /// <summary>
        /// One lock per store, so building one store never blocks a caller waiting for another.
        /// </summary>
        private static readonly Object EXTERNAL_APPLICATIONS_DIRECTORY_LOCK = new Object();
        private static readonly Object PATH_DIRECTORY_LOCK                  = new Object();
        private static readonly Object PROFILE_MANAGER_LOCK                 = new Object();

        /// <summary>
        /// Gets the external application directory.
        /// </summary>
        /// <value>
        /// The external application directory.
        /// </value>
        public static ExternalApplicationDirectory  ExternalApplicationDirectory
        {
            get
            {
                // The null check and the assignment run under the same lock, so concurrent first
                // calls still produce a single shared instance instead of each building its own.
                lock (EXTERNAL_APPLICATIONS_DIRECTORY_LOCK)
                    return _externalApplicationDirectory ?? (_externalApplicationDirectory = new ExternalApplicationDirectory());
            }
        }

        /// <summary>
        /// Gets the path directory.
        /// </summary>
        /// <value>
        /// The path directory.
        /// </value>
        public static PathDirectory                 PathDirectory
        {
            get
            {
                lock (PATH_DIRECTORY_LOCK)
                    return _pathDirectory ?? (_pathDirectory = new PathDirectory());
            }
        }

        /// <summary>
        /// Gets the profile manager.
        /// </summary>
        /// <value>
        /// The profile manager.
        /// </value>
        public static ProfileManager                ProfileManager
        {
            get
            {
                lock (PROFILE_MANAGER_LOCK)
                    return _profileManager ?? (_profileManager = new ProfileManager());
            }
        }
    }
}
