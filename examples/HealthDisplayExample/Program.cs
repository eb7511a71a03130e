using System;
using System.Globalization;
using System.IO;

using IAStorUtil;
using Intel.RST.HSBS.HealthDisplay;

namespace HealthDisplayExample
{
    //
    //  This program does the RAID service's part for the health display: it starts the
    //  health display manager, hands it the driver's tables (read here from state files
    //  instead of the RAID driver), and prints what a display program reads back from
    //  the health display server.
    //
    public class Program
    {

        // Program::Main()
        public static void Main(string[] args)
        {
            HealthDisplayManager manager = HealthDisplayManager.Instance;
            manager.Start();
            Console.WriteLine(manager.Ready ? "Ready" : "Not ready");

            HealthDisplayClient client = new HealthDisplayClient();
            if (!client.Connect())
            {
                Console.WriteLine("No health display server");
            }

            foreach (string stateFile in args)
            {
                Console.WriteLine("State file: {0}", stateFile);
                manager.UpdateHealthDisplay(ReadSystemData(stateFile));
                if (client.ServerConnected)
                {
                    PrintHealthDisplay(client);
                }
            }

            manager.Stop();
        }   // end of function Main()


        // Program::ReadSystemData()
        //  One item a line:
        //      disk <scsi port> <RawDiskState name> [<RawDiskUsage name>]
        //      volume <system|data> <RawVolumeState name> <percent>
        private static SystemData ReadSystemData(string stateFile)
        {
            SystemData sysData = new SystemData();
            foreach (string line in File.ReadAllLines(stateFile))
            {
                string[] item = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (0 == item.Length)
                {
                    continue;
                }
                if ("disk" == item[0])
                {
                    uint port = UInt32.Parse(item[1]);
                    sysData.Ports.Add(new PortTable { PortId = port, ScsiPort = port });
                    sysData.Disks.Add(new DiskTable
                    {
                        PortId = port,
                        RawState = (RawDiskState)Enum.Parse(typeof(RawDiskState), item[2]),
                        Usage = (item.Length > 3) ? (RawDiskUsage)Enum.Parse(typeof(RawDiskUsage), item[3])
                                                  : RawDiskUsage.IAStorUsageUnknown
                    });
                }
                else if ("volume" == item[0])
                {
                    sysData.Volumes.Add(new VolumeTable
                    {
                        SystemVolume = ("system" == item[1]),
                        RawVolumeState = (RawVolumeState)Enum.Parse(typeof(RawVolumeState), item[2]),
                        PercentComplete = Double.Parse(item[3], CultureInfo.InvariantCulture)
                    });
                }
                else
                {
                    throw new FormatException(String.Format("{0}: unknown item \"{1}\"", stateFile, line));
                }
            }
            return sysData;
        }   // end of function ReadSystemData()


        // Program::PrintHealthDisplay()
        private static void PrintHealthDisplay(HealthDisplayClient client)
        {
            Console.WriteLine("  slots: {0}  mode: {1}", client.SlotCount, client.DisplayMode);
            for (uint i = 0; i < client.SlotCount; i++)
            {
                Console.WriteLine("  drive {0}: {1}  LEDs: {2}/{3}", i, client.GetDriveHealthMnemonic(i),
                                  client.GetDrivePrimaryLEDState(i), client.GetDriveSecondaryLEDState(i));
            }
            Console.WriteLine("  volume: {0}  percent: {1}",
                              client.GetVolumeHealthMnemonic(), client.GetPercentageComplete());
        }   // end of function PrintHealthDisplay()

    }   // end of class Program
}   // end of namespace ...
