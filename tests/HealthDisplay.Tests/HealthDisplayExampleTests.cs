/*
 * Runs the example as its own process under Mono in a temporary folder, with the needed assemblies
 * copied beside it and a two-line state file as its argument. The tests then check the text the
 * example prints, with and without an OEM assembly copied in too.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace HealthDisplay.Tests
{
    // Runs the example, which does the RAID service's part, under Mono in a folder of its own,
    // with or without an OEM health display assembly beside it.
    public class HealthDisplayExampleTests : IDisposable
    {
        /// <summary>
        /// These are copied from the test's own base directory, so the test build must place them
        /// there; OEM assemblies passed to RunExample are copied the same way.
        /// </summary>
        private static readonly string[] ExampleFiles =
            { "HealthDisplayExample.exe", "Intel.RST.HSBS.HealthDisplay.dll", "Intel.RST.HSBS.Common.dll", "IAStorUtil.dll" };

        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        private string RunExample(params string[] oemFiles)
        {
            Directory.CreateDirectory(this.folder);
            foreach (string file in ExampleFiles.Concat(oemFiles))
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(this.folder, file));
            }
            // In the example's line format this is a failed disk on SCSI port 1 and a system
            // volume rebuilding at 42 percent.
            File.WriteAllLines(Path.Combine(this.folder, "state.txt"),
                               new[] { "disk 1 IAStorStatusFailure", "volume system IAStorVolumeStateRebuilding 42" });

            ProcessStartInfo startInfo = new ProcessStartInfo("mono", "HealthDisplayExample.exe state.txt")
            {
                WorkingDirectory = this.folder,
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (Process example = Process.Start(startInfo))
            {
                // All output is read before waiting, and WaitForExit gives the process at most 30
                // seconds.
                string output = example.StandardOutput.ReadToEnd();
                Assert.True(example.WaitForExit(30000));
                return output;
            }
        }

        [Fact]
        public void Example_ShowsTheReferenceDisplayThroughTheClient()
        {
            string output = this.RunExample();

            Assert.StartsWith("Ready", output);
            // The failed disk on port 1 shows as drive 1 with mnemonic F.
            Assert.Contains("drive 1: F  LEDs: Off/Off", output);
            Assert.Contains("volume: R  percent: 42", output);
        }

        [Fact]
        public void Start_HandsTheStatesToAnOemDisplayBesideTheExe()
        {
            string output = this.RunExample("Oem.HealthDisplay.dll");

            Assert.StartsWith("Ready", output);
            Assert.Contains("OEM drive 1: Failed", output);
            Assert.Contains("OEM volume: Rebuilding 42", output);
            // With the OEM assembly present the example prints the OEM lines, and its client finds
            // no health display server.
            Assert.Contains("No health display server", output);
        }
    }
}
