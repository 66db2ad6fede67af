using System;

namespace LoadMaster.Win
{
    /// <summary>
    /// Folders shared by all users of the machine.
    /// </summary>
    public static class AllUsersPath
    {
        public enum SpecialFolderCSIDL
        {
            CSIDL_COMMON_DOCUMENTS
        }

        /// <summary>
        /// The shared documents folder; where the system has none (Mono on Linux), the user's
        /// documents folder.
        /// </summary>
        public static string GetAllUsersFolderPath(SpecialFolderCSIDL folder)
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
            if (string.IsNullOrEmpty(path))
            {
                path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            }
            return path;
        }
    }
}
