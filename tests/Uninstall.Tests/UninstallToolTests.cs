using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using Uninstall.Utilites;
using Xunit;

namespace Uninstall.Tests
{
    public class UninstallToolTests
    {
        const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        /// <summary>
        /// Uses the native view on 64-bit Windows, so the keys land where a 64-bit reader looks and
        /// not under WOW6432Node.
        /// </summary>
        static RegistryKey LocalMachine => RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);

        /// <summary>
        /// Runs the shared UninstallTool singleton and collects the progress and log raised before
        /// Uninstall returns. The handlers are removed afterwards so later runs do not add to these
        /// lists.
        /// </summary>
        static (List<double> Progress, List<string> Log) Run(string company, string name)
        {
            var progress = new List<double>();
            var log = new List<string>();
            var tool = UninstallTool.Instance;
            tool.Company = company;
            tool.SoftwareName = name;
            Action<double> onProgress = progress.Add;
            Action<string> onLog = log.Add;
            tool.EventProgress += onProgress;
            tool.EventLog += onLog;
            try
            {
                tool.Uninstall();
            }
            finally
            {
                tool.EventProgress -= onProgress;
                tool.EventLog -= onLog;
            }
            return (progress, log);
        }

        [Fact]
        public void UninstallRemovesTheFolderAndBothKeys()
        {
            string name = "UninstallTest" + Guid.NewGuid().ToString("N");
            string company = "UninstallTestCompany";
            string folder = Path.Combine(Path.GetTempPath(), name);
            // Nested folders check that deletion goes down into subfolders.
            Directory.CreateDirectory(Path.Combine(folder, "bin", "x64"));
            string[] files = { Path.Combine(folder, "App.exe"), Path.Combine(folder, "bin", "core.dll"), Path.Combine(folder, "bin", "x64", "native.dll") };
            foreach (var file in files)
            {
                File.WriteAllText(file, "data");
            }
            // Writing under HKLM needs administrator rights. InstallLocation names the folder the
            // tool removes.
            using (var entry = LocalMachine.CreateSubKey(UninstallKey + "\\" + name))
            {
                entry.SetValue("InstallLocation", folder);
            }
            using (var product = LocalMachine.CreateSubKey("SOFTWARE\\" + company + "\\" + name))
            {
                product.SetValue("Version", "1.0");
            }
            try
            {
                var (progress, log) = Run(company, name);

                Assert.False(Directory.Exists(folder));
                Assert.Null(LocalMachine.OpenSubKey(UninstallKey + "\\" + name));
                Assert.Null(LocalMachine.OpenSubKey("SOFTWARE\\" + company + "\\" + name));
                // Progress ends at exactly 100 and rises strictly at every step.
                Assert.Equal(100, progress[progress.Count - 1]);
                for (int i = 1; i < progress.Count; i++)
                {
                    Assert.True(progress[i] > progress[i - 1]);
                }
                Assert.Contains("install path: " + folder, log);
                Assert.Contains("delete lnks", log);
                Assert.Contains("delete registry", log);
                Assert.Contains("delete file", log);
                foreach (var file in files)
                {
                    Assert.Contains("Deleted: " + file, log);
                }
            }
            finally
            {
                // Cleanup sits in finally so a failed run leaves no folder or keys behind. With
                // false, DeleteSubKeyTree does not throw when the key is already gone.
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
                LocalMachine.DeleteSubKeyTree(UninstallKey + "\\" + name, false);
                // Removes the whole company key, not just the product under it.
                LocalMachine.DeleteSubKeyTree("SOFTWARE\\" + company, false);
            }
        }

        [Fact]
        public void AnEntryWithNoInstallLocationStillLosesBothKeys()
        {
            string name = "UninstallTest" + Guid.NewGuid().ToString("N");
            string company = "UninstallTestCompany3";
            // The entry has no InstallLocation value.
            LocalMachine.CreateSubKey(UninstallKey + "\\" + name).Dispose();
            LocalMachine.CreateSubKey("SOFTWARE\\" + company + "\\" + name).Dispose();
            try
            {
                var (_, log) = Run(company, name);

                Assert.Null(LocalMachine.OpenSubKey(UninstallKey + "\\" + name));
                Assert.Null(LocalMachine.OpenSubKey("SOFTWARE\\" + company + "\\" + name));
                // The file step is still logged even with no folder known.
                Assert.Contains("delete file", log);
            }
            finally
            {
                LocalMachine.DeleteSubKeyTree(UninstallKey + "\\" + name, false);
                LocalMachine.DeleteSubKeyTree("SOFTWARE\\" + company, false);
            }
        }

        [Fact]
        public void AProductWithNoUninstallEntryIsLeftAlone()
        {
            string name = "UninstallTest" + Guid.NewGuid().ToString("N");
            string company = "UninstallTestCompany2";
            using (var product = LocalMachine.CreateSubKey("SOFTWARE\\" + company + "\\" + name))
            {
                product.SetValue("Version", "1.0");
            }
            try
            {
                var (progress, log) = Run(company, name);

                // With no uninstall entry, nothing is raised and the product key stays.
                Assert.Empty(progress);
                Assert.Empty(log);
                Assert.NotNull(LocalMachine.OpenSubKey("SOFTWARE\\" + company + "\\" + name));
            }
            finally
            {
                LocalMachine.DeleteSubKeyTree("SOFTWARE\\" + company, false);
            }
        }
    }
}
