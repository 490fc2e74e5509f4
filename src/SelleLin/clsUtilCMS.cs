/*
 * Helpers for opening Windows Bluetooth settings, choosing a storage drive and data file path, and
 * opening that drive in the shell. CMSdefaultDrive decides the drive used by both CMSdefaultFile
 * and CMSfileExplorer.
 */
using System;
using FTD2XX_NET;
using System.Diagnostics;
using System.Linq;
using System.IO;

namespace SelleLin
{
    public static class utilCMS
    {
        public static void Windows10BTconfig()
        {
            // A settings URI, not a file, so it can only be opened through shell execute.
            string pth = "ms-settings:bluetooth";
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.UseShellExecute = true;
            startInfo.FileName = pth;
            Process.Start(startInfo);
        }

        /// <summary>
        /// Get default file name for storing.
        /// </summary>
        /// <returns></returns>
        public static string CMSdefaultFile()
        {
            string rtrn;
            string folderUsed = "WirelessTipClearances\\" + "Data.txt";

            DriveInfo drv = CMSdefaultDrive();
            // A removable drive's root path is used. Any other drive sends the file to the user's
            // Desktop.
            if (drv.DriveType == DriveType.Removable)
            {
                rtrn = drv.Name;
            }
            else
            {
                rtrn = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\";
            }
            rtrn += folderUsed;
            // Creates the folder before returning so the caller can write the file straight away.
            if (!Directory.Exists(Path.GetDirectoryName(rtrn))) Directory.CreateDirectory(Path.GetDirectoryName(rtrn));

            return rtrn;
        }

        public static DriveInfo CMSdefaultDrive()
        {
                DriveInfo[] d = DriveInfo.GetDrives();
            if (d == null) return null;
            // Sorting by name in descending order prefers later drive letters. With C:\ and a
            // removable E:\, E:\ is checked first.
            DriveInfo[] drives = d.OrderByDescending(drv => drv.Name).ToArray();

            for (int i = 0; i < drives.Count(); i++)    
            {
                // The first pass accepts only ready removable drives. The second pass accepts any
                // ready drive, and null means none are ready.
                if (drives[i].IsReady && drives[i].DriveType == DriveType.Removable)
                {
                    return drives[i];
                }
            }
            for (int i = 0; i < drives.Count(); i++)
            {
                if (drives[i].IsReady) return drives[i];
            }
            return null;
        }
        public static void CMSfileExplorer()
        {
            DriveInfo drv = CMSdefaultDrive();
            // Any failure to open the root, including having no drive, shows the message instead
            // of throwing.
            try
            {
                String rootDir = drv.RootDirectory.ToString();
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.UseShellExecute = true;
                startInfo.FileName = rootDir;
                Process.Start(startInfo);
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("Removable drive not found");
            }
        }
    }

}
