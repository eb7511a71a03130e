using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Lifetime;

namespace Intel.RST.HSBS.HealthDisplay
{
    // The IHealthDisplayRemoting interface is a subset of the IHealthDisplay interface and
    // is used to provide a common interface for the RAID Service to communicate with the
    // health display implementation code via either .Net Remoting or some other OEM provided
    // mechanism.  Because the IHealthDisplay interface supports several functions that are
    // implemented strictly between the RAID service and the HealthDisplayManager classes,
    // it is not possible to unify RaidSvc::RaidSvc.HealthDisplayManager and the IHealthDisplay
    // interface into a common definition.  
    
    //
    //  This interface defines available methods for retrieving current state
    //  values maintained by the IntelĀ® Rapid Storage Technology RAID service
    //  that is needed to implement health display mechansims on clients systems
    //  or on server systems.
    //
    //

    public interface IHealthDisplayRemoting
    {
        // slot count value that represents the number of physical hard drives that are
        // installed in a system
        uint GetSlotCount();
        
        // current display mode value indicating whether what is currently implemented is a 
        // LED or Mnemonic display mechanism
       HealthDisplayMode GetDisplayMode();

        // Primary drive online/offline state value
        LEDState GetDrivePrimaryLEDState(uint DriveID);  
   
        // Secondary drive online/offline state value
        LEDState GetDriveSecondaryLEDState(uint DriveID);
       
       // Drive media health mnemmonic; R = rebuild, N = normal, F = Faulted, etc."
        char GetDriveHealthMnemonic(uint DriveID); 

        // RAID volume health mnemonic; D = de graded, N = normal, F = faulted, etc."
        char GetVolumeHealthMnemonic();

        //Volume % Build/Rebuild/Migration/Initialization comple"
        int GetPercentageComplete(); 


     }  // end of interface definition ...
}   // end of namespace ...
