using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Lifetime;

namespace Intel.RST.HSBS.HealthDisplay
{
    //
    //  This interface defines available methods for reporting state
    //  values maintained by the IntelĀ® Rapid Storage Technology RAID service
    //  that is needed to acquire and report on drive and volume health 
    //  for customer vendors to use in obtaining user attention regarding
    //  issues including complete volume failure, individual drive fault conditions,
    //  volume rebuild operations, volume migration operations.
    //
    //
    //
    public interface IHealthDisplay
    {

        //  IHealthDisplay::IsConnected()
        //
        //  This method indicates whether this health display mechanism is
        //  active and functional.
        //
        bool IsConnected();


        //  IHealthDisplay::Connect()
        //
        //  Establish a communication with the RAID Service using
        // .Net Remoting of whatever IPC mechanism the customer vendor
        // chooses to use as a way to obtain state information from the
        // RAID serivce and to communicate the same state information
        // to calling routines in OEM health display mechanism.
        bool Connect();


        //  IHealthDisplay::Disconnnect()
        //
        //  This method allows an OEM health display mechanism to *unregister*
        //  communcations with the RAID service which is a procedure that is 
        //  performed on system startup and can also be performed on demand. 
        //
        void Disconnect();


        // IHealthDisplay::UpdateDiskHealthDisplay()
        //
        //  This method calls interfaces for the prevailing physical disk
        //  health state values obtained here from the RAID service and
        //  transfers those current state values to routines in the OEM
        //  provided health display mechanism.
        //
        bool UpdateDiskHealthDisplay(UInt32 DriveIndex, DiskHealthState DiskState);


        // method that calls interfaces for the prevailing RAID volume health
        // state values obtained here from the RAID service and transfers those 
        // current state values to routines in the OEM provided health display mechanism.

        // IHealthDisplay::UpdateVolumeHealthDispplay()
        //
        //  This method calls interfaces for the prevailing RAID volume health
        //  state values obtained here from the RAID service and transfers those current
        //  state values to the OEM provided health display mechanism.
        //
        bool UpdateVolumeHealthDisplay(VolumeHealthState VolumeState, int PercentageComplete);

    }
}
