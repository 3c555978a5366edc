using System;
namespace GooglePlayGames
{
    public class PluginVersion
    {
        /// <summary>
        /// The integer and string forms are separate constants, and neither is derived from the
        /// other.
        /// </summary>
        public const int VersionInt = 02305;
        public const String VersionString = "0.9.01";

        /// <summary>
        /// The minimum version code for GMS core.
        /// </summary>
        public const long MinGmsCoreVersionCode = 4323030;
    }
}
