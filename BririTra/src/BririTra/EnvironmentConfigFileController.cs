/*
 * Picks the server environment by probing for a marker file in a shared application data folder.
 * ConfigurationFilePath builds a path whose name holds a {0} placeholder, and GetSubDomain fills
 * it with each environment's lowercase extension in enum order and returns the first one whose
 * file exists, or "production" when none does.
 */
using System;
using System.IO;


namespace BririTra
{
    public class EnvironmentConfigFileController
    {
        #region CONSTANTS

        private const string SUBDIRECTORY_COMPANY = "Privivex";
        private const string SUBDIRECTORY_APPLICATION = "BIMcollab";
        /// <summary>
        /// The {0} is filled by string.Format in GetSubDomain, giving names such as
        /// "testing.acceptance".
        /// </summary>
        private const string CONFIGURATION_FILE_NAME = "testing.{0}";

        private enum ServerEnvironment
        {
            Production,
            Acceptance,
            Mydev,
            Mydev1,
            Mydev2,
            Mydev3,Mydev4
        }

        /// <summary>
        /// The default branch only matters for integer values cast to the enum that are not
        /// declared members; they map to "production".
        /// </summary>
        private static string ConvertEnvironmentModeToFileExtension(ServerEnvironment environmentMode)
        {
            switch (environmentMode)
            {
                case ServerEnvironment.Production:
                    return "production";
                case ServerEnvironment.Acceptance:
                    return "acceptance";
                case ServerEnvironment.Mydev:
                    return "mydev";
                case ServerEnvironment.Mydev1:
                    return "mydev1";
                case ServerEnvironment.Mydev2:
                    return "mydev2";
                case ServerEnvironment.Mydev3:
                    return "mydev3";
                case ServerEnvironment.Mydev4:
                    return "mydev4";
                default:
                    return "production";
            }
        }

        /// <summary>
        /// The returned path still contains {0}, so callers must format it before using it as a
        /// real file name.
        /// </summary>
        public static string ConfigurationFilePath()
        {
            return GetApplicationDataFolder() + Path.DirectorySeparatorChar + CONFIGURATION_FILE_NAME;
        }

        public static string GetSubDomain()
        {
            string path = ConfigurationFilePath();

            string extension = ConvertEnvironmentModeToFileExtension(ServerEnvironment.Production);

            // Enum.GetValues yields members in ascending value order, so Production is probed
            // first; if both testing.production and testing.mydev exist, "production" is returned.
            foreach (ServerEnvironment environment in Enum.GetValues(typeof(ServerEnvironment)))
            {
                string candidate = ConvertEnvironmentModeToFileExtension(environment);

                if (File.Exists(string.Format(path, candidate)))
                {
                    extension = candidate;
                    break;
                }
            }

            return extension;
        }

        private static string GetApplicationDataFolder()
        {
            string commonApplicationDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            // This folder is CommonApplicationData\Privivex\BRAVERIA-System; the SUBDIRECTORY constants
            // above are not used here.
            string applicationDataFolder = commonApplicationDataFolder + Path.DirectorySeparatorChar + "Privivex" + Path.DirectorySeparatorChar + "BRAVERIA-System";
            return applicationDataFolder;
        }

        #endregion CONSTANTS
    }
}
