/*
 * Compares version strings parsed with System.Version; if either string does not parse, both
 * checks return false.
 */
using System;

namespace UI.Core.Helpers.Extensions
{
    public static class VersionExtensions
    {
        public static bool IsEqual(string sourceVersion, string targetVersion)
        {
            Version source;
            if (!Version.TryParse(sourceVersion, out source))
            {
                return false;
            }

            Version target;
            if (!Version.TryParse(targetVersion, out target))
            {
                return false;
            }

            return source.Major == target.Major && source.Minor == target.Minor && Math.Max(source.Build, 0) == Math.Max(target.Build, 0);
        }

        public static bool IsLowerOrEqualThan(string currentVersion, string checkVersion, bool checkMajor = true, bool checkMinor = true, bool checkRevision = false, bool checkBuild = false)
        {
            Version current;
            if (!Version.TryParse(currentVersion, out current))
            {
                return false;
            }

            Version check;
            if (!Version.TryParse(checkVersion, out check))
            {
                return false;
            }

            return IsLowerOrEqualThan(current, check, checkMajor, checkMinor, checkRevision, checkBuild);
        }

        /// <summary>
        /// The full comparison passes anything lower or equal first; a higher version then fails
        /// only when a selected part is higher. With the defaults, 1.2.5 against 1.2.3 returns true
        /// because Major and Minor are equal and Build is not checked, while 2.0 against 1.9
        /// returns false on Major.
        /// </summary>
        private static bool IsLowerOrEqualThan(this Version currentVersion, Version checkVersion, bool checkMajor = true, bool checkMinor = true, bool checkRevision = false, bool checkBuild = false)
        {
            if (currentVersion <= checkVersion)
            {
                return true;
            }

            if (checkMajor && currentVersion.Major > checkVersion.Major)
            {
                return false;
            }

            if (checkMinor && currentVersion.Minor > checkVersion.Minor)
            {
                return false;
            }

            // Each selected part is compared on its own, not in order of precedence, and Revision
            // is tested before Build.
            if (checkRevision && currentVersion.Revision > checkVersion.Revision)
            {
                return false;
            }

            if (checkBuild && currentVersion.Build > checkVersion.Build)
            {
                return false;
            }

            return true;
        }
    }
}
