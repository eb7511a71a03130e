/*
 * Drives the process-wide HealthDisplayManager through Start, UpdateHealthDisplay, the test
 * updates and Stop, then reads the published display back through a HealthDisplayClient. Registry
 * flags under the service key switch on the data volume and extra logging. StartEventLog sends
 * Mono's event log to a per-test folder so each test sees only its own entries. Dispose stops the
 * manager and removes the flags and the folder, so every test starts from a stopped manager with
 * no flags.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Channels;
using Microsoft.Win32;
using Xunit;

using IAStorUtil;
using Intel.RST.HSBS.HealthDisplay;

// The manager is a process-wide singleton and its server binds one TCP port.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HealthDisplay.Tests
{
    public class HealthDisplayManagerTests : IDisposable
    {
        private const string ServiceKey = @"System\CurrentControlSet\Services\IAStorDataMgrSvc";
        /// <summary>
        /// SetFlag writes each of these as a DWORD 1, and Dispose deletes all of them; passing
        /// false to DeleteValue means a missing value is not an error.
        /// </summary>
        private static readonly string[] Flags = { "HealthDisplayLogging", "DataVolume", "LogRawStates" };

        /// <summary>
        /// Every test gets the same instance, so Dispose must stop it before the next test starts
        /// it again.
        /// </summary>
        private readonly HealthDisplayManager manager = HealthDisplayManager.Instance;

        private readonly string eventLogFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public void Dispose()
        {
            this.manager.Stop();
            // Clearing the variable sends the event log of later tests back to Mono's default
            // store.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", null);
            if (Directory.Exists(this.eventLogFolder))
            {
                Directory.Delete(this.eventLogFolder, true);
            }
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ServiceKey, true))
            {
                foreach (string flag in Flags)
                {
                    // The key is null when no test has created it yet, and then there is nothing
                    // to delete.
                    key?.DeleteValue(flag, false);
                }
            }
        }

        private static void SetFlag(string flag)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ServiceKey))
            {
                key.SetValue(flag, 1, RegistryValueKind.DWord);
            }
        }

        private static SystemData Disks(params RawDiskState[] states)
        {
            SystemData sysData = new SystemData();
            for (uint i = 0; i < states.Length; i++)
            {
                // PortId is offset by 10 from ScsiPort, so a disk reaches its slot only through
                // the port lookup: disk 2 has PortId 12 and is shown as drive 2.
                sysData.Ports.Add(new PortTable { PortId = 10 + i, ScsiPort = i });
                sysData.Disks.Add(new DiskTable { PortId = 10 + i, RawState = states[i] });
            }
            return sysData;
        }

        private static SystemData Volume(RawVolumeState state, double percent)
        {
            SystemData sysData = new SystemData();
            sysData.Volumes.Add(new VolumeTable { SystemVolume = true, RawVolumeState = state, PercentComplete = percent });
            return sysData;
        }

        private static HealthDisplayClient Client()
        {
            HealthDisplayClient client = new HealthDisplayClient();
            // The test fails right here when the server can't be reached.
            Assert.True(client.Connect());
            return client;
        }

        private static string DriveMnemonics(HealthDisplayClient client)
        {
            // Builds one character per slot, from slot 0 to SlotCount - 1.
            return new string(Enumerable.Range(0, (int)client.SlotCount)
                                        .Select(i => client.GetDriveHealthMnemonic((uint)i)).ToArray());
        }

        // Mono's event log keeps what is written from here on as files of this test's own
        private void StartEventLog()
        {
            // The tests call this after Start, so only entries from the update calls are read
            // back.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + this.eventLogFolder);
        }

        private static EventLogEntry[] LoggedEntries()
        {
            // Reads every entry of the Application log in the store that MONO_EVENTLOG_TYPE
            // currently names.
            return new EventLog("Application").Entries.Cast<EventLogEntry>().ToArray();
        }

        [Fact]
        public void Start_PublishesTheReferenceDisplayOverRemoting()
        {
            Assert.True(this.manager.Start());
            Assert.True(this.manager.Ready);

            HealthDisplayClient client = Client();
            // Before any update the display has 6 slots, mnemonic mode and both LEDs off.
            Assert.Equal(6u, client.SlotCount);
            Assert.Equal(HealthDisplayMode.Mnemonic, client.DisplayMode);
            Assert.Equal(LEDState.Off, client.GetDrivePrimaryLEDState(0));
            Assert.Equal(LEDState.Off, client.GetDriveSecondaryLEDState(0));
        }

        [Fact]
        public void Start_ReportsNotReadyWhileTheServerPortIsTaken()
        {
            // Holding the server's port 8086 stops the manager from binding it, so Start returns
            // false and Ready stays false.
            TcpListener listener = new TcpListener(IPAddress.Any, 8086);
            listener.Start();
            try
            {
                Assert.False(this.manager.Start());
                Assert.False(this.manager.Ready);
                this.manager.Stop();
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void UpdateHealthDisplay_PublishesDriveAndVolumeMnemonics()
        {
            this.manager.Start();
            // Traced slot by slot: Online gives N, Failure F, SmartEvent S, DriveLocked L, Online
            // with DegradedSpare usage W, and slot 5, with no disk, U.
            SystemData sysData = Disks(RawDiskState.IAStorStatusOnline, RawDiskState.IAStorStatusFailure,
                                       RawDiskState.IAStorbSmartEvent, RawDiskState.IAStorStatusDriveLocked,
                                       RawDiskState.IAStorStatusOnline);
            sysData.Disks[4].Usage = RawDiskUsage.IAStorUsageDegradedSpare;
            // Without the DataVolume flag the faulted non-system volume is not shown; the
            // rebuilding system volume gives R, and 42.4 is read back as 42.
            sysData.Volumes.Add(new VolumeTable { SystemVolume = false, RawVolumeState = RawVolumeState.IAStorVolumeStateFaulted });
            sysData.Volumes.Add(new VolumeTable { SystemVolume = true, RawVolumeState = RawVolumeState.IAStorVolumeStateRebuilding, PercentComplete = 42.4 });

            this.manager.UpdateHealthDisplay(sysData);

            HealthDisplayClient client = Client();
            Assert.Equal("NFSLWU", DriveMnemonics(client));
            Assert.Equal('R', client.GetVolumeHealthMnemonic());
            Assert.Equal(42, client.GetPercentageComplete());
        }

        /// <summary>
        /// Each case passes 30 percent; only initializing, migrating and verify states keep it, and
        /// the others read back -1. RaidZero and the undefined value 99 both give U.
        /// </summary>
        [Theory]
        [InlineData(RawVolumeState.IAStorVolumeStateDegraded, 'D', -1)]
        [InlineData(RawVolumeState.IAStorVolumeStateFaulted, 'F', -1)]
        [InlineData(RawVolumeState.IAStorVolumeStateNodeInit, 'I', 30)]
        [InlineData(RawVolumeState.IAStorVolumeStateMigrating, 'M', 30)]
        [InlineData(RawVolumeState.IAStorVolumeStateNormal, 'N', -1)]
        [InlineData(RawVolumeState.IAStorVolumeStateVerifyComplete, 'V', 30)]
        [InlineData(RawVolumeState.IAStorVolumeStateRaidZero, 'U', -1)]
        [InlineData((RawVolumeState)99, 'U', -1)]
        public void UpdateHealthDisplay_KeepsThePercentOnlyWhileAnOperationRuns(RawVolumeState state, char mnemonic, int percent)
        {
            this.manager.Start();
            this.manager.UpdateHealthDisplay(Volume(state, 30));

            HealthDisplayClient client = Client();
            Assert.Equal(mnemonic, client.GetVolumeHealthMnemonic());
            Assert.Equal(percent, client.GetPercentageComplete());
        }

        [Fact]
        public void UpdateHealthDisplay_ShowsTheDataVolumeWhenDataVolumeIsSet()
        {
            // The flag is set before Start; with it, the degraded non-system volume is shown
            // rather than the normal system volume.
            SetFlag("DataVolume");
            this.manager.Start();
            SystemData sysData = Volume(RawVolumeState.IAStorVolumeStateNormal, 0);
            sysData.Volumes.Add(new VolumeTable { SystemVolume = false, RawVolumeState = RawVolumeState.IAStorVolumeStateDegraded });

            this.manager.UpdateHealthDisplay(sysData);

            Assert.Equal('D', Client().GetVolumeHealthMnemonic());
        }

        [Fact]
        public void UpdateHealthDisplay_LogsBadInputAndNeverThrows()
        {
            this.manager.Start();
            this.StartEventLog();
            // A null SystemData and a null Disks list are each logged as an error and don't throw.
            this.manager.UpdateHealthDisplay(null);
            this.manager.UpdateHealthDisplay(new SystemData { Disks = null });

            SystemData sysData = Disks(RawDiskState.IAStorStatusOnline, RawDiskState.IAStorStatusOnline);
            // ScsiPort 6 is past the last slot, 5, so disk 0 is logged and its slot stays U. The
            // disk on port 99 has no port entry and logs no error, and disk 1 shows N, giving
            // UNUUUU.
            sysData.Ports[0].ScsiPort = 6;
            sysData.Disks.Add(new DiskTable { PortId = 99, RawState = RawDiskState.IAStorStatusFailure });
            this.manager.UpdateHealthDisplay(sysData);

            Assert.Equal("UNUUUU", DriveMnemonics(Client()));
            // The text up to and including the first ": " is cut off, so only the rest of each
            // error message is compared.
            Assert.Equal(new[] { "sysData value is null", "sysData.Disks is null", "diskPort.ScsiPort value 6 out of expected range" },
                         LoggedEntries().Where(entry => entry.EntryType == EventLogEntryType.Error)
                                        .Select(entry => entry.Message.Substring(entry.Message.IndexOf(": ") + 2)));
        }

        [Fact]
        public void UpdateHealthDisplay_LogsChangesAndRawStatesAsTheFlagsAsk()
        {
            SetFlag("HealthDisplayLogging");
            SetFlag("LogRawStates");
            this.manager.Start();
            this.StartEventLog();

            // Each disk logs its raw and translated state. Present is a warning and 99 is an
            // error, both translating to Unknown, so only disk 0 changes from Unknown and logs a
            // change line.
            this.manager.UpdateHealthDisplay(Disks(RawDiskState.IAStorStatusOnline, RawDiskState.IAStorStatusPresent, (RawDiskState)99));

            Assert.Equal(new[]
                {
                    "Information Disk:0 Raw:IAStorStatusOnline Translated:Normal",
                    "Warning Unexpected RawDiskState value IAStorStatusPresent",
                    "Information Disk:1 Raw:IAStorStatusPresent Translated:Unknown",
                    "Error Undefined RawDiskState value 99",
                    "Information Disk:2 Raw:99 Translated:Unknown",
                    "Information Drive Health State Change ID:0 - Old:Unknown - New:Normal",
                },
                LoggedEntries().Select(entry => entry.EntryType + " " + entry.Message));
        }

        [Fact]
        public void UpdateHealthDisplay_WithoutFlagsLogsOnlyUndefinedStates()
        {
            this.manager.Start();
            this.StartEventLog();

            this.manager.UpdateHealthDisplay(Disks(RawDiskState.IAStorStatusOnline, RawDiskState.IAStorStatusPresent, (RawDiskState)99));

            // Without the flags only the error for the undefined value 99 is written.
            Assert.Equal(new[] { "Error Undefined RawDiskState value 99" },
                         LoggedEntries().Select(entry => entry.EntryType + " " + entry.Message));
        }

        [Fact]
        public void TestUpdates_PushStatesStraightToTheDisplay()
        {
            this.manager.Start();

            // Slot 5 is the last of the 6 slots, so slot 6 is refused with false.
            Assert.True(this.manager.TestUpdateDiskHealthDisplay(5, DiskHealthState.Failed));
            Assert.False(this.manager.TestUpdateDiskHealthDisplay(6, DiskHealthState.Failed));
            // A Verifying state keeps its percent, so the client reads V and 75.
            Assert.True(this.manager.TestUpdateVolumeHeathDisplay(VolumeHealthState.Verifying, 75));

            HealthDisplayClient client = Client();
            Assert.Equal('F', client.GetDriveHealthMnemonic(5));
            Assert.Equal('V', client.GetVolumeHealthMnemonic());
            Assert.Equal(75, client.GetPercentageComplete());
        }

        [Fact]
        public void Stop_UnregistersTheServerChannel()
        {
            this.manager.Start();
            this.manager.Stop();
            Assert.False(this.manager.Ready);

            try
            {
                // Once Stop has run, a new client can't connect.
                Assert.False(new HealthDisplayClient().Connect());
            }
            finally
            {
                // the client's own channel would block the next server's channel in this process
                ChannelServices.UnregisterChannel(ChannelServices.GetChannel("tcp"));
            }
        }
    }
}
