using System;

namespace UI.Core.Helpers
{
    public static class VersionExtensions
    {
        /// <summary>
        /// Check that <paramref name="currentVersion"/> is lower or equal to <paramref name="checkVersion"/> by checking every param also
        /// they need to match by default only <see cref="Version.Major"/> and <see cref="Version.Minor"/>.
        /// However if the first check <see cref="Version.Major"/> fails then all chekcs will fail.
        /// </summary>
        /// <param name="currentVersion">Version number of the thing that will be checked</param>
        /// <param name="checkVersion">Base line number</param>
        /// <param name="checkMajor">Flag to check if <paramref name="currentVersion"/> major is lower or equal to <paramref name="checkVersion"/> major</param>
        /// <param name="checkMinor">
        /// Flag to check if <paramref name="currentVersion"/> minor is lower or equal to <paramref name="checkVersion"/> minor.
        /// If <paramref name="checkMajor"/> fails then this value will be overrided to false!
        /// </param>
        /// <param name="checkRevision">
        /// Flag to check if <paramref name="currentVersion"/> revision is lower or equal to <paramref name="checkVersion"/> revision.
        /// If <paramref name="checkMajor"/> or <paramref name="checkMinor"/> fail then this value will be overrided to false!
        /// </param>
        /// <param name="checkBuild">
        /// Flag to check if <paramref name="currentVersion"/> build is lower or equal to <paramref name="checkVersion"/> build.
        /// If <paramref name="checkMajor"/> or <paramref name="checkMinor"/> or <paramref name="checkRevision"/> fail then this value will be overrided to false!
        /// </param>
        /// <returns>True if version number is lower or equal, false otherwise</returns>
        public static bool IsLowerOrEqualThan(this string currentVersion, string checkVersion, bool checkMajor = true, bool checkMinor = true, bool checkRevision = false, bool checkBuild = false)
        {
            Version parsedCurrentVersion = null;
            Version parsedCheckVersion = null;

            // If either string cannot be parsed, the result is false rather than an exception.
            if (!Version.TryParse(currentVersion, out parsedCurrentVersion))
            {
                return false;
            }

            if (!Version.TryParse(checkVersion, out parsedCheckVersion))
            {
                return false;
            }

            return parsedCurrentVersion.IsLowerOrEqualThan(parsedCheckVersion, checkMajor, checkMinor, checkRevision, checkBuild);
        }

        /// <summary>
        /// Check that <paramref name="currentVersion"/> is lower or equal to <paramref name="checkVersion"/> by checking every param also
        /// they need to match by default only <see cref="Version.Major"/> and <see cref="Version.Minor"/>.
        /// However if the first check <see cref="Version.Major"/> fails then all chekcs will fail.
        /// </summary>
        /// <param name="currentVersion">Version number of the thing that will be checked</param>
        /// <param name="checkVersion">Base line number</param>
        /// <param name="checkMajor">Flag to check if <paramref name="currentVersion"/> major is lower or equal to <paramref name="checkVersion"/> major</param>
        /// <param name="checkMinor">
        /// Flag to check if <paramref name="currentVersion"/> minor is lower or equal to <paramref name="checkVersion"/> minor.
        /// If <paramref name="checkMajor"/> fails then this value will be overrided to false!
        /// </param>
        /// <param name="checkRevision">
        /// Flag to check if <paramref name="currentVersion"/> revision is lower or equal to <paramref name="checkVersion"/> revision.
        /// If <paramref name="checkMajor"/> or <paramref name="checkMinor"/> fail then this value will be overrided to false!
        /// </param>
        /// <param name="checkBuild">
        /// Flag to check if <paramref name="currentVersion"/> build is lower or equal to <paramref name="checkVersion"/> build.
        /// If <paramref name="checkMajor"/> or <paramref name="checkMinor"/> or <paramref name="checkRevision"/> fail then this value will be overrided to false!
        /// </param>
        /// <returns>True if version number is lower or equal, false otherwise</returns>
        public static bool IsLowerOrEqualThan(this Version currentVersion, Version checkVersion, bool checkMajor = true, bool checkMinor = true, bool checkRevision = false, bool checkBuild = false)
        {
            // If the whole version is lower or equal, the result is true whatever the flags. The
            // flag checks below only run when the current version is greater.
            if (currentVersion <= checkVersion)
            {
                return true;
            }

            // Example: "2.1" against "1.9" fails here. With checkMajor off, "3.1" against "2.5"
            // goes on to the minor check and passes, since 1 <= 5.
            if (checkMajor && currentVersion.Major > checkVersion.Major)
            {
                return false;
            }

            if (checkMinor && currentVersion.Minor > checkVersion.Minor)
            {
                return false;
            }

            // In System.Version, Build is the third part and Revision is the fourth. The flag
            // order here checks the fourth part before the third. Missing parts count as -1, so
            // "1.2" is lower than "1.2.0".
            if (checkRevision && currentVersion.Revision > checkVersion.Revision)
            {
                return false;
            }

            if (checkBuild && currentVersion.Build > checkVersion.Build)
            {
                return false;
            }

            // Differences only in unchecked parts pass. Example: with the defaults, "1.2.7"
            // against "1.2.3" is true.
            return true;
        }
    }
}
