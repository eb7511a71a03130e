// STAND-IN: the real IAStorUtil reads these tables from the Intel RST RAID driver, which
// can't be had here.  This file holds only what HealthDisplayManager reads from them:
// the RAID service (or a test, or the example) fills the tables itself.
using System.Collections.Generic;

namespace IAStorUtil
{
    // physical disk states reported by the RAID driver
    public enum RawDiskState
    {
        IAStorStatusEmpty,
        IAStorStatusPresent,
        IAStorStatusOnline,
        IAStorStatusFailure,
        IAStorStatusWrongDisk,
        IAStorStatusOfflineMember,
        IAStorStatusOnlineSpare,
        IAStorStatusFailedSpare,
        IAStorStatusDriveLocked,
        IAStorbSmartEvent
    }

    // physical disk usage reported by the RAID driver
    public enum RawDiskUsage
    {
        IAStorUsageUnknown,
        IAStorUsageDegradedSpare
    }

    // RAID volume states reported by the RAID driver
    public enum RawVolumeState
    {
        IAStorVolumeStateUnknown,
        IAStorVolumeStateUninitialized,
        IAStorVolumeStateNormal,
        IAStorVolumeStateDegraded,
        IAStorVolumeStateFaulted,
        IAStorVolumeStateRebuilding,
        IAStorVolumeStateMigrating,
        IAStorVolumeStateMigrationNeeded,
        IAStorVolumeStateNodeInit,
        IAStorVolumeStateNodeInitFillZero,
        IAStorVolumeStateVerify,
        IAStorVolumeStateVerifyComplete,
        IAStorVolumeStateVerifyRepair,
        IAStorVolumeStateRaidZero,
        IAStorVolumeStateConvertToNonRaid,
        IAStorVolumeStateConvertToSimpleRaid0
    }

    // a physical disk
    public class DiskTable
    {
        public uint PortId { get; set; }
        public RawDiskUsage Usage { get; set; }
        public RawDiskState RawState { get; set; }
    }

    // a port of the storage controller; ScsiPort is the drive index on the health display
    public class PortTable
    {
        public uint PortId { get; set; }
        public uint ScsiPort { get; set; }
    }

    // a RAID volume
    public class VolumeTable
    {
        public bool SystemVolume { get; set; }
        public RawVolumeState RawVolumeState { get; set; }
        public double PercentComplete { get; set; }
    }

    // the tables the RAID service reads from the driver
    public class SystemData
    {
        public List<DiskTable> Disks { get; set; } = new List<DiskTable>();
        public List<object> Arrays { get; set; } = new List<object>();
        public List<VolumeTable> Volumes { get; set; } = new List<VolumeTable>();
        public List<PortTable> Ports { get; set; } = new List<PortTable>();

        // the port with the given id, or null
        public PortTable GetPortById(uint PortId)
        {
            return this.Ports.Find(port => port.PortId == PortId);
        }
    }
}
