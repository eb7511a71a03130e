/*
 * Plays the part of an OEM health display in the tests: a flag tracks whether Connect or
 * Disconnect was called last, and each drive or volume update is printed to the console and
 * reported as handled.
 */
using System;
using Intel.RST.HSBS.HealthDisplay;

namespace Oem.HealthDisplay
{
    // An OEM health display of the tests' own: it writes the states it receives to the console.
    public class ConsoleHealthDisplay : IHealthDisplay
    {
        private bool connected;

        public bool IsConnected()
        {
            return this.connected;
        }

        public bool Connect()
        {
            // The value of the assignment is the result, so Connect always succeeds.
            return this.connected = true;
        }

        public void Disconnect()
        {
            this.connected = false;
        }

        public bool UpdateDiskHealthDisplay(uint DriveIndex, DiskHealthState DiskState)
        {
            Console.WriteLine("OEM drive {0}: {1}", DriveIndex, DiskState);
            return true;
        }

        public bool UpdateVolumeHealthDisplay(VolumeHealthState VolumeState, int PercentageComplete)
        {
            Console.WriteLine("OEM volume: {0} {1}", VolumeState, PercentageComplete);
            return true;
        }
    }
}
