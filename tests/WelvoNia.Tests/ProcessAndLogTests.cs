/*
 * Tests ProcessUtil.IsPlanetsideLauncherExist by running a copy of /bin/sleep named LaunchPad, and
 * tests FileLogger by reading back the day's log file. Dispose restores the working folder and
 * deletes the temporary folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using WelvoNia.Services.Common.Log;
using WelvoNia.Common.Utils;
using Xunit;

namespace WelvoNia.Tests
{
    public class ProcessAndLogTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly string _workingFolder = Directory.GetCurrentDirectory();

        public ProcessAndLogTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(_workingFolder);
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void IsPlanetsideLauncherExist_SeesTheLauncherOnlyWhileItRuns()
        {
            var launcher = Path.Combine(_folder, "LaunchPad");
            // Copying the file gives the process the name LaunchPad, which is what the detection
            // looks for. The test needs a system that has /bin/sleep.
            File.Copy("/bin/sleep", launcher);
            var process = Process.Start(new ProcessStartInfo(launcher, "30") { UseShellExecute = false });

            Assert.True(ProcessUtil.IsPlanetsideLauncherExist());

            process.Kill();
            // Waiting for exit makes sure the process is gone before the second check.
            process.WaitForExit();
            Assert.False(ProcessUtil.IsPlanetsideLauncherExist());
        }

        [Fact]
        public void FileLogger_AppendsALineToTodaysLog()
        {
            Directory.SetCurrentDirectory(_folder);
            Directory.CreateDirectory("Logs");

            new FileLogger("WelvoNia.Tests").Warn("low disk");

            // The log file is named by today's date as yy-MM-dd under Logs. Each line carries the
            // level and the logger name before the message.
            var log = File.ReadAllText($"Logs/{DateTime.Now:yy-MM-dd}.log");
            Assert.Contains(" WARN --- WelvoNia.Tests : low disk ", log);
        }
    }
}
