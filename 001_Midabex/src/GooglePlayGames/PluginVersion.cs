namespace GooglePlayGames {
    /// <summary>
    /// The version of the Google Play games plugin. This is directly tied to the version control
    /// system, with the VERSION. file being the source of truth.  This version is selected
    /// by tools/set_plugin_version.sh
    /// Note the following link include information about
    /// the versioning scheme:
    /// https://docs.google.com/document/d/11lgLAWH1UwE0vvQT2isEq-5pKEAuGeEwwvbGGkrP6ao
    /// </summary>
    public class PluginVersion {
        /// <summary>
        /// The version key for C++ plugin.
        /// </summary>
        public const string VersionKeyCPP = "00911";

        /// <summary>
        /// The version key for U5 plugin.
        /// </summary>
        public const string VersionKeyU5 = "00915";

        /// <summary>
        /// The current plugin version.
        /// </summary>
        public const int VersionInt = 2337;

        /// <summary>
        /// The current plugin version as a user-readable string.  This is in the Major.Minor.Build
        /// (x.y.z) format.  Minor versions are an integer value with not-padding.  For example
        /// 9.1.3 is less than version 9.11.3.
        /// </summary>
        public const string VersionString = "0.9.21";

        /// <summary>
        /// The version key embedded with one or more version qualifiers.  See:
        ///
        ///   https://docs.google.com/document/d/11lgLAWH1UwE0vvQT2isEq-5pKEAuGeEwwvbGGkrP6ao
        /// </summary>
        public const string VersionKey = "00921";

        /// <summary>
        /// The minimum GMS Core version code required by the linked in AARs.
        /// </summary>
        public const int MinGmsCoreVersionCode = 0;
    }
}
