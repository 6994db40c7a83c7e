/*
 * Removes an installed program. It finds the program's Uninstall registry entry to learn the
 * install folder and reads extra shortcut names from an ini file there. It then deletes shortcuts,
 * registry keys and files, raising progress and log events along the way. Company and SoftwareName
 * must be set before Uninstall, since every lookup uses them. Progress climbs from 1 to 20 on a
 * timed ramp, then rises per deleted file toward 99, and reaches 100 only when the install folder
 * exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Microsoft.Win32;

namespace Uninstall.Utilites
{
    public class UninstallTool
    {
        private static UninstallTool _instance;
        /// <summary>
        /// Filled in by Uninstall before the delete steps read them.
        /// </summary>
        private string configPath;
        private RegistryView registryView;

        public string Company;
        public string SoftwareName;
        public string InstallPath { get; set; }
        /// <summary>
        /// Shortcut file names to delete, rebuilt on each call to Uninstall.
        /// </summary>
        private List<string> Lnks;

        /// <summary>
        /// Win32 ini reader. It copies the value into the buffer, or the empty default when the
        /// section or key is missing.
        /// </summary>
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault,
            StringBuilder lpReturnedString, int nSize, string lpFileName);

        public UninstallTool()
        {
        }

        public static UninstallTool Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lockInit)
                    {
                        if (_instance == null)
                        {
                            _instance = new UninstallTool();
                        }
                    }
                }
                return _instance;
            }
        }

        public event Action<string> EventLog;

        /// <summary>
        /// Two fixed names are always included. Ini keys LNK1, LNK2 and onward are added in order
        /// until the first missing or empty one, so with LNK1 and LNK3 but no LNK2, only LNK1 is
        /// added.
        /// </summary>
        private void ReadConfig()
        {
            Lnks = new List<string>();
            Lnks.Add("PhoneRescue.lnk");
            Lnks.Add("Uninstall.lnk");
            for (int i = 1; i > 0; i++)
            {
                string v=ReadINI(string.Format("LNK{0}",i));
                if (string.IsNullOrEmpty(v))
                {
                    break;
                }
                Lnks.Add(v);
            }
        }

        /// <summary>
        /// With a null configPath, File.Exists is false, so an unknown install location gives empty
        /// values. The buffer size limits a value to 1023 characters.
        /// </summary>
        private string ReadINI(string key)
        {
            if (!File.Exists(configPath))
            {
                return string.Empty;
            }
            StringBuilder value = new StringBuilder(1024);
            GetPrivateProfileString("UNINSTALL", key, "", value, 1024, configPath);
            return value.ToString();
        }
    
        public event Action<double> EventProgress;

        /// <summary>
        /// Share of the 0 to 100 progress scale used by the opening ramp; file deletion spreads
        /// over the rest, up to 99.
        /// </summary>
        private double rampShare = 20;
        public void Uninstall()
        {
         

            try
            {
                // Tries the registry view matching the OS bitness first, then the other view, so
                // an entry written by a 32-bit installer on 64-bit Windows is still found; the keys
                // are then deleted in the view it was found in. Any failure to open the key or read
                // the value returns here, with nothing removed and nothing logged.
                RegistryKey rkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32)
                .OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\", true)
                .OpenSubKey(SoftwareName, true);

                if (rkey == null)
                {
                    rkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, !Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32)
                        .OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\", true)
                        .OpenSubKey(SoftwareName, true);
                }
                InstallPath = rkey.GetValue("InstallLocation")?.ToString();
                registryView = rkey.View;
            }
            catch (Exception e)
            {
                return;
            }

            // The ini lives inside the install folder, so it must be read before any file is
            // deleted. Without an install location there is no ini, only the fixed names.
            configPath= string.IsNullOrEmpty(InstallPath) ? null : Path.Combine(InstallPath, "uninstall.ini");
            ReadConfig();

            double rampProgress= 0;
            // Raises progress 1 through 20, one step every 50 ms (about one second in all), before
            // any deletion starts.
            while (rampProgress<rampShare)
            {
                Thread.Sleep(50);
                rampProgress++;
                EventProgress?.Invoke(rampProgress);
            }
      
            EventLog?.Invoke("install path: " + InstallPath);
            EventLog?.Invoke("delete lnks");
            DeleteLnk();
            EventLog?.Invoke("delete registry");
            DeleteRegistry();
            EventLog?.Invoke("delete file");
            // Files go last; the shortcut and registry steps use only values read above, not the
            // install folder's contents.
            DeleteInstallPath();
        }

        /// <summary>
        /// The per-user desktop loses only the shortcuts. The all-users desktop and the common
        /// Start menu programs folder also lose their Company\SoftwareName folder.
        /// </summary>
        private void DeleteLnk()
        {
            DeleteLnk(Environment.SpecialFolder.DesktopDirectory);
            DeleteLnk(Environment.SpecialFolder.CommonDesktopDirectory, true);
            DeleteLnk(Environment.SpecialFolder.CommonPrograms, true);
        }

        private void DeleteLnk(Environment.SpecialFolder specialFolder, bool isDeleteParent = false)
        {
            string folderPath = Environment.GetFolderPath(specialFolder);
           
            foreach (string lnk in Lnks)
            {
                DeleteFile(Path.Combine(folderPath, lnk));
                // The folder delete sits inside the shortcut loop, so it is tried once per name
                // and only the first try can find the folder.
                if (!string.IsNullOrEmpty(Company) && !string.IsNullOrEmpty(SoftwareName))
                {
                    if (isDeleteParent)
                    {
                        try
                        {
                            string dirPath = Path.Combine(folderPath, Company, SoftwareName);
                            if (Directory.Exists(dirPath))
                            {
                                Directory.Delete(dirPath,true);
                            }
                        }
                        catch (Exception e)
                        {
                        }
                    }
                }
            }
        }
        /// <summary>
        /// SOFTWARE\Company\SoftwareName is removed only when Company is set, and the Uninstall
        /// entry whenever SoftwareName is set. With no SoftwareName, nothing is deleted.
        /// </summary>
        private void DeleteRegistry()
        {
            if (!string.IsNullOrEmpty(SoftwareName))
            {
                if (!string.IsNullOrEmpty(Company))
                {
                    DeleteRegistry("SOFTWARE\\"+Company, SoftwareName);
                }
                DeleteRegistry(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", SoftwareName);
            }
           
        }

        /// <summary>
        /// Deletes subkey key and its children under HKLM\name, matched case-insensitively, in the
        /// view the Uninstall entry was found in. A failed delete is swallowed. A missing parent
        /// key is logged through EventLog.
        /// </summary>
        private void DeleteRegistry(string name, string key)
        {
            try
            {
                RegistryKey rkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView)
                    .OpenSubKey(name, true);
                string[] keys = rkey.GetSubKeyNames();
                foreach (var k in keys)
                {
                    if (k.Equals(key, StringComparison.OrdinalIgnoreCase))
                    {
                        try
                        {
                            rkey.DeleteSubKeyTree(key);
                            break;
                        }
                        catch (Exception e)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                EventLog?.Invoke(e.ToString());
            }
            
           
        }

        /// <summary>
        /// Returns early, without the final 100 progress, when the install location is unknown or
        /// the folder no longer exists.
        /// </summary>
        private void DeleteInstallPath()
        {
            if (string.IsNullOrEmpty(InstallPath))
            {
                return;
            }
            if (!Directory.Exists(InstallPath))
            {
                return;
            }
            // All files in all subfolders are listed up front, so each file adds a fixed share of
            // progress.
            string[] files=Directory.GetFiles(InstallPath,"*.*",SearchOption.AllDirectories);

            double fileProgress = rampShare;
          

            // Spreads 79 points over the files; for example, 158 files add 0.5 each and end at 99.
            // With no files, the division gives infinity, but the loop never runs.
            double per = (99-rampShare) / files.Length;
            foreach (var file in files)
            {
              
                // A file that cannot be deleted is tried once more, and only if a process named
                // after it was killed.
                if (!DeleteFile(file))
                {
                    if (KillProcess(file))
                    {
                        DeleteFile(file);
                    }
                }
                fileProgress += per;
                EventProgress?.Invoke(fileProgress);
            }

            EventProgress?.Invoke(100);
            // Random.Next excludes its upper bound, so the pause lasts 100 to 299 ms before the
            // folder itself is removed.
            Thread.Sleep(new Random().Next(100,300));
            try
            {
                // The recursive delete removes the subfolders and any files still left; a failure
                // is only logged.
                Directory.Delete(InstallPath, true);
            }
            catch (Exception e)
            {
                EventLog?.Invoke(e.Message);
            }
        }

        /// <summary>
        /// Only names ending in lowercase ".exe" are handled. Every process whose name equals the
        /// file name without extension is killed, wherever its image lives. Returns true when at
        /// least one kill succeeded and none failed; the first failure stops the loop and returns
        /// false.
        /// </summary>
        private bool KillProcess(string file)
        {
            bool wasKilled = false;
            if (file.EndsWith(".exe"))
            {
                
             

                List<int> PIds = new List<int>();
                var processes = System.Diagnostics.Process.GetProcessesByName(Path.GetFileNameWithoutExtension(file));
                foreach (var p in processes)
                {
                    // Skips a process ID already killed in this call.
                    if (PIds.FirstOrDefault(i => i == p.Id) == 0)
                    {
                        try
                        {
                            p.Kill();
                            PIds.Add(p.Id);
                            wasKilled = true;
                        }
                        catch (Exception e)
                        {
                            EventLog?.Invoke(e.Message);
                            wasKilled = false;
                            break;
                        }
                    }
                    
                }
            }

            return wasKilled;
        }

        /// <summary>
        /// Logs "Deleted" before trying, so the path appears even when deletion fails. Returns true
        /// also when the file does not exist, and false only when File.Delete throws, such as for a
        /// locked or read-only file.
        /// </summary>
        private bool DeleteFile(string file)
        {
            EventLog?.Invoke("Deleted: " + file);

            bool deleted = false;
            try
            {
                if (File.Exists(file))
                {
                    File.Delete(file);
                }

                deleted = true;
            }
            catch (Exception e)
            {
               
            }

           
            
            return deleted;
        }

        private static object _lockInit = new object();
    }
}
