using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace SoundBox.MediaJuice.Utilities
{
    /// <summary>
    /// Helpers shared by the media downloader, the main program and the installation helper.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Gives the built-in users group full control of the folder, inherited by its files and
        /// subfolders. Folder ACLs are a Windows host: elsewhere the folder keeps the rights it was
        /// created with.
        /// </summary>
        public static void GrantAccessToFolder(string folder)
        {
            if (!OperatingSystem.IsWindows())
            {
                return;
            }

            var folderSecurity = new DirectoryInfo(folder);

            // Get the existing security
            DirectorySecurity theseRules = folderSecurity.GetAccessControl();

            // Give the built-in users group full control
            theseRules.AddAccessRule(new FileSystemAccessRule(
                new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null),
                FileSystemRights.FullControl,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                PropagationFlags.None,
                AccessControlType.Allow
            ));

            folderSecurity.SetAccessControl(theseRules);
        }
    }
}
