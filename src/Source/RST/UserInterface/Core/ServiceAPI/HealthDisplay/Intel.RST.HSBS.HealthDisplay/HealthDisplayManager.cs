using System;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;

using Intel.RST.HSBS.Common;



namespace Intel.RST.HSBS.HealthDisplay
{
    //  Intel RST HSBS Health Display Manager Coding Style:
    //  This module uses dynamic loading to establish the health 
    //  display mechanism.
    //  The health display object is loaded differently if the
    //  system is a client system or if the system is a server system.
    //  Server systems have no need of hardware devices such as LEDs, 
    //  buttons, or other display mechanisms.  As such, on server 
    //  systems the manager will load the generic health display
    //  reference design that will use either .NET remoting calls or 
    //  other IPC mechanisms to communicate with OEM-provided SDK code 
    //  that runs in the same server system.
    //  On client systems, the manager will search a specified
    //  OEM HealthDisplay folder and load an OEM provided display driver
    //  assembly.
    //        
    //  This class is used to manage compnents of the health display
    //  functionality.  A single instance of this class acts as a
    //  manager for all health display functionality.
    //

    public class HealthDisplayManager
    {

        #region member variables

        // volume Health State values from previous health update
        private DiskHealthState[] lastDiskHealthState = new DiskHealthState[Definitions.MAXIMUM_NUMBER_OF_DRIVES];

        // current Health State values from most recent health update
        private DiskHealthState[] currentDiskHealthState = new DiskHealthState[Definitions.MAXIMUM_NUMBER_OF_DRIVES];

        //RAID Volume Health State values from previous health update
        private VolumeHealthState lastVolumeHealthState = VolumeHealthState.Unknown;

        //  current Health State values from most recent health update
        private VolumeHealthState currentVolumeHealthState = VolumeHealthState.Unknown;

        // current percentage of build, rebuild, migration, or initialization process in progress
        private int currentPercentage = -1;
        
        // health mechanism object referenced as an interface type
        private IHealthDisplay currentHealthDisplay;

        // flag showing whether health manager is fully operational
        private  bool ready = false;

        // singleton instance of health display manager
        private static readonly HealthDisplayManager instance = new HealthDisplayManager();

        // flag showing whether to lag messages related to the health registry path
        private int logHealthDisplayMessages = 0;

        // flag showing whether to lag messages related to the data volume registry path
        private int logDataVolumeMessages = 0;

        // flag showing whether to lag messages to write a log entry on every read from the service
        private int logRawStates = 0;     

        // registry string for IAStor Data Manager service key
        private readonly string healthDisplayLoggingPath = @"System\CurrentControlSet\Services\IAStorDataMgrSvc";

        // registry string representing reg dword value in IAStorDataMgr service key for
        // logging state values on every state change
        private readonly string healthDisplayLoggingKey = "HealthDisplayLogging";

        // representing reg dword value in IAStorDataMgr service key for logging state values on
        // on every state change and logging information related to a data volume identified as
        // a non-system volume
        private readonly string healthDisplayDataVolumeKey = "DataVolume";

        // representing reg dword value in IAStorDataMgr service key for logging state values received
        // from IAStorUtil on every call to Dispatcher.GetSystemData()
        private readonly string healthDisplayLogRawStates = "LogRawStates";

        #endregion member variables




        #region public access to singleton

        // Public read-only access to "one and only" HealthDisplayManager instance
        public static HealthDisplayManager Instance
        {
            get { return instance; }
        }

        // public read-only access to ready state flag
        public bool Ready
        {
            get { return ready; }
        }

        #endregion public access to singleton






        #region constructor

        // static constructor for the HealthDisplayManager class encapsulates the mechanism used to
        // load health state display assemblies and communicate state values between the vector bush
        // listener class and the health display devices.  This constructor is called automatically
        // by the .Net framework when health display functionality is invoked by a calling class.
        
        static HealthDisplayManager()
        {
               // Set the Event Log source to the HealthDisplay component
               // in the DataMgr service.
               EventLogger.Instance.SetCurrentEventSource(EventLogger.EventSource.DataManager);

               // Set the default logging level to Warning.
               EventLogger.Instance.CurrentLoggingLevel = EventLogEntryType.Warning;
        }       //  end of HealthDisplayManager static constructor


        #endregion constructor





        #region member operations

        // HealthDisplayManager::Start()
        // Method called from RSTService to perform the initialization needed to support
        // health display functionality.

        public bool Start()
        {
            // The reference display is created first so that one is always present.
            // LocateOEMHealthDisplayAssembly replaces it only when it finds an OEM implementation.
            try
            {
                // Since not in a server implementation, use generic return LED reference 
                // design (displays alphabetic characters instead of colored LEDs)
                this.currentHealthDisplay = new ReferenceHealthDisplay();

                // check registry key to determine logging method of this service
                RegistryKey healthDisplayPathKey = Registry.LocalMachine.OpenSubKey(healthDisplayLoggingPath);
                // If the key is missing, all three logging flags stay 0.
                if (null != healthDisplayPathKey)
                {
                    try
                    {
                        // GetValue returns object, and the Int32 cast works only for a DWORD
                        // value. Any other value type throws, and the catch resets all three flags
                        // to 0, even ones that were already read.
                        logHealthDisplayMessages = (Int32)healthDisplayPathKey.GetValue(healthDisplayLoggingKey, 0);
                        logDataVolumeMessages = (Int32)healthDisplayPathKey.GetValue(healthDisplayDataVolumeKey, 0);
                        logRawStates = (Int32)healthDisplayPathKey.GetValue(healthDisplayLogRawStates, 0);
                    }
                    catch(Exception)
                    {
                        logHealthDisplayMessages = 0;
                        logDataVolumeMessages = 0;
                        logRawStates = 0;
                    }
                    finally
                    {
                        healthDisplayPathKey.Close();
                    }
                }

                // if an OEM health display component is not available, stick with
                // using the reference health display implementation
                this.LocateOEMHealthDisplayAssembly();

                // ready depends only on Connect of whichever display was chosen. While ready is
                // false, UpdateHealthDisplay still tracks and logs state but pushes nothing to the
                // display.
                if (this.currentHealthDisplay.Connect() == true)
                {
                    ready = true;
                }

                // initialize last state value variables
                for (int i = 0; i < Definitions.MAXIMUM_NUMBER_OF_DRIVES; i++)
                {
                    // Resetting to Unknown makes a Start after Stop treat every slot as a change
                    // on the first update.
                    lastDiskHealthState[i] = DiskHealthState.Unknown;
                }
                lastVolumeHealthState = VolumeHealthState.Unknown;

            }   //  end of try
            catch (System.Exception ex)
            {
                // An exception before Connect leaves ready false.
                EventLogger.Instance.LogException(ex, 100);
            }
            return ready;

        }   //  end of function Start()



        // HealthDisplayManager::Stop()
        // Method called from RSTService to perform the termination needed to support
        // health display functionality.
        public void Stop()
        {
            if (null != this.currentHealthDisplay)
            {
                this.currentHealthDisplay.Disconnect();
                // After Stop, the Test* methods have no display to call until Start runs again.
                this.currentHealthDisplay = null;
            }
            logHealthDisplayMessages = 0;
            this.ready = false;
        }   // end of function Stop()



        // HealthDisplayManager::UpdateHealthDisplay()
        //  Note that the health display itself is designed to alert the user
        //  to conditions that require some type of repair, replacement, data recovery,
        //  or other action.  The RST volume health code supportst a variety of normal
        //  states that deal with degraded volumes, rebuild operations, 
        //  migration operations, and normal non-fault conditions that typically do not
        //  require corrective action by the end user.  Because the health display is
        //  designed to report on conditions that exceed normal operations, the
        //  percentage value is only delivered to the health display mechanism
        //  together with volume states other than the following:
        //  1.  VolumeHealthState.Failed - the volume is not in a fault tolerant state
        //      and could not possibly as a result of this condition.
        //  2.  VolumeHealthState.Degraded - the volume is still operational, but some
        //      form of fault tolerance has been lost.  The user should take correction
        //      action to replace the faulted drive or restore fault tolerance in some other
        //      manner.
        //  3.  VolumeHealthState.Normal - the volume has no fault conditions or needs
        //      no action to resore fault tolerance.
        //  4.  VolumeHealthState.Unknown - an error occurred that resulted in the inability
        //      to determien the volume health value.
        //
        //  Note that the Health Display manager does not reset state values to Normal
        //  at the end of Node Build or Rebuild operations.
        //
        //      

        public void UpdateHealthDisplay(IAStorUtil.SystemData sysData)
        {
            uint i;                                   // loop counter
            IAStorUtil.RawVolumeState rawVolumeState;   // raw current volume state from IAStorUtil
            double floatingPercent = 0;               // current % of either RAID-5 or mirror build in progress.
            DiskHealthState newDiskState = DiskHealthState.Unknown;
            VolumeHealthState newVolumeState = VolumeHealthState.Unknown;

            try
            {

                // initialize current state and percentage values
                for (i = 0; i < Definitions.MAXIMUM_NUMBER_OF_DRIVES; i++)
                {
                    // Every slot is reset on each call. A drive missing from this snapshot is
                    // therefore reported as Unknown rather than keeping its previous state.
                    this.currentDiskHealthState[i] = DiskHealthState.Unknown;
                }
                this.currentVolumeHealthState = VolumeHealthState.Unknown;
                this.currentPercentage = -1;

                
                // Null checks throw into the outer catch (event 250). No display update happens
                // for this call, so the display keeps its previous values.
                if(null == sysData)
                    throw new Exception("sysData value is null");
                if(null == sysData.Disks)
                    throw new Exception("sysData.Disks is null");
                if(null == sysData.Arrays)
                    throw new Exception("sysData.Arrays is null");
                if (null == sysData.Volumes)
                    throw new Exception("sysData.Volumes is null");

                // Each disk has its own try, so one bad entry is logged as 200 and the remaining
                // disks are still processed.
                foreach (IAStorUtil.DiskTable disk in sysData.Disks)
                {
                    try
                    {
                        if (null == disk)
                        {
                            throw new Exception("disk is null");
                        }

                        IAStorUtil.PortTable diskPort = sysData.GetPortById(disk.PortId);

                        // Skipped disks leave their slot at Unknown.
                        if(null == diskPort)
                        {
                            // no port objecft means this disk is no RAID member
                            continue;
                        }
                        // DegradedSpare usage overrides the raw disk state, and the slot shows
                        // WhitelistFail.
                        if (IAStorUtil.RawDiskUsage.IAStorUsageDegradedSpare == disk.Usage)
                        {
                            this.currentDiskHealthState[diskPort.ScsiPort] = DiskHealthState.WhitelistFail;
                            continue;
                        }

                        newDiskState = DiskHealthState.Unknown;
                        // ScsiPort indexes the fixed six-entry arrays. A port of 6 or more is
                        // logged and that disk is skipped.
                        if (diskPort.ScsiPort >= Definitions.MAXIMUM_NUMBER_OF_DRIVES)
                        {
                            throw new Exception(
                                    String.Format("diskPort.ScsiPort value {0} out of expected range",
                                     diskPort.ScsiPort.ToString()));
                        }

                        TranslateDiskState(disk.RawState, ref newDiskState);
                        if (0 != this.logRawStates)
                        {
                            EventLogger.Instance.LogInformationMessage(
                                String.Format("Disk:{0} Raw:{1} Translated:{2}",
                                 diskPort.ScsiPort, disk.RawState.ToString(), newDiskState.ToString()));
                        }
                        // If two disks report the same ScsiPort, the later one in sysData.Disks
                        // wins.
                        this.currentDiskHealthState[diskPort.ScsiPort] = newDiskState;

                    }
                    catch (System.Exception ex)
                    {
                        EventLogger.Instance.LogException(ex, 200);
                    }
                }  // end of foreach ...

                // Only one volume is reported: the first that passes the filter below, after which
                // the loop breaks.
                foreach (IAStorUtil.VolumeTable volume in sysData.Volumes)
                {
                    try
                    {
                        if (null == volume)
                        {
                            throw new Exception   ("VolumeTable object is null");
                        }

                        // When the DataVolume registry value is 0, the first system volume is
                        // reported. When it is positive, the first non-system volume is reported.
                        // A negative value matches no volume, so the state stays Unknown.
                        if ((volume.SystemVolume && (0 == this.logDataVolumeMessages)) ||
                            (!volume.SystemVolume && (0 < this.logDataVolumeMessages)))
                        {
                            rawVolumeState = volume.RawVolumeState;
                            floatingPercent = volume.PercentComplete;
                            TranslateVolumeState(rawVolumeState, ref newVolumeState);
                            this.currentVolumeHealthState = newVolumeState;
                            // Convert.ToInt32 rounds halves to even. For example, 42.5 becomes 42
                            // and 43.5 becomes 44.
                            this.currentPercentage = Convert.ToInt32(floatingPercent);
                            if (0 != this.logRawStates)
                            {
                                EventLogger.Instance.LogInformationMessage(
                                    String.Format("Volume Raw:{0} Translated:{1}",
                                     volume.RawVolumeState.ToString(), newVolumeState.ToString()));
                            }
                            break;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        EventLogger.Instance.LogException(ex, 225);
                    }

                }   // end of foreach ... volume


                // Compare the current state values with state values from the *previous* update
                // and log the changes.  The current state values are then passed to the specific
                // health display reference or OEM provided implementation.
                for (i = 0; i < Definitions.MAXIMUM_NUMBER_OF_DRIVES; i++)
                {
                    // The comparison with the last state only drives logging. Each change is
                    // logged once, because the last state is updated right after.
                    if (this.currentDiskHealthState[i] != this.lastDiskHealthState[i])
                    {
                        if (0 != logHealthDisplayMessages)
                        {
                            // write disk state change information to event log
                            EventLogger.Instance.LogInformationMessage(
                                String.Format("Drive Health State Change ID:{0} - Old:{1} - New:{2}",
                                 i, this.lastDiskHealthState[i].ToString(), this.currentDiskHealthState[i].ToString()));
                        }

                        this.lastDiskHealthState[i] = this.currentDiskHealthState[i];
                    }
                    // Every slot is sent on every call, changed or not, so the display always
                    // reflects the latest snapshot. The reference display rejects indexes at or
                    // beyond its own slot count.
                    if (this.ready && (null != this.currentHealthDisplay))
                    {
                        this.currentHealthDisplay.UpdateDiskHealthDisplay(i, this.currentDiskHealthState[i]);
                    }
                }


                if (this.currentVolumeHealthState != this.lastVolumeHealthState)
                {

                    if (0 != logHealthDisplayMessages)
                    {
                        // write first volume state change information to event log
                        EventLogger.Instance.LogInformationMessage(
                            String.Format("Volume Health State Change Old:{0} - New:{1} - Percent:{2}",
                             this.lastVolumeHealthState.ToString(), this.currentVolumeHealthState.ToString(),
                             this.currentPercentage));
                    }
                    this.lastVolumeHealthState = this.currentVolumeHealthState;

                }
                // Only Initializing, Migrating, Rebuilding and Verifying keep their percentage.
                // Every other state is sent with -1.
                switch (this.currentVolumeHealthState)
                {
                    case VolumeHealthState.Degraded:
                    case VolumeHealthState.Failed:
                    case VolumeHealthState.Normal:
                    case VolumeHealthState.Unknown:
                        {
                            // display of percentage value is only valid in conjunction
                            // with Initializing, Migrating, Rebuilding, and Verifying states
                            if (this.currentPercentage >= 0)
                            {
                                this.currentPercentage = -1;
                            }
                            break;
                        }
                    default:
                        {
                            // do nothing
                            break;
                        }
                }

                if (this.ready && (null != this.currentHealthDisplay))
                {
                    this.currentHealthDisplay.UpdateVolumeHealthDisplay
                                    (this.currentVolumeHealthState, this.currentPercentage);
                }

            }   // end of try ...
            catch (System.Exception ex)
            {
                EventLogger.Instance.LogException(ex, 250);
            }
        }   // end of function UpdateHealthDisplay() ...


        // HealthDisplayManager::TestUpdateDiskHealthDisplay()
        // Method used in testing only.
        public bool TestUpdateDiskHealthDisplay(UInt32 DiskIndex, DiskHealthState DiskState)
        {
            // There is no ready check, so both Test* methods require Start to have run and Stop
            // not since.
            return this.currentHealthDisplay.UpdateDiskHealthDisplay(DiskIndex, DiskState);
        } // end of function TestUpdateDiskHealthDisplay()



        // HealthDisplayManager::TestUpdateVolumeHeathDisplay()
        // Method used in testing only.
        public bool TestUpdateVolumeHeathDisplay(VolumeHealthState VolumeState, int PercentageComplete)
        {
            return this.currentHealthDisplay.UpdateVolumeHealthDisplay(VolumeState, PercentageComplete);
        } // end of function TestUpdateVolumeHeathDisplay()


        #endregion member functions



        #region private member functions


        //
        //  HealthDisplayManager::LocateOEMHealthDisplayAssembly()
        //
        private bool LocateOEMHealthDisplayAssembly()
        {

            // path to service executable location
            string appPath = String.Empty;
            // list of available health display assemblies
            string[] driverList = null;
            // assembly object for health display assembly
            Assembly healthDisplayDriver = null;
            // build date string of assembly object
            string assemblyModTime = string.Empty;
            // version string of assembly object
            string assemblyVersion = string.Empty;
            // file system object
            FileInfo driverFile = null;
            // list of types for an assembly
            Type[] exportedTypeList = null;
            // builder object to construct message string
            System.Text.StringBuilder messageString = new System.Text.StringBuilder();

            try
            {
                // OEM assemblies are searched for in the directory of the entry assembly, which is
                // the service executable.
                appPath = System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                driverList = Directory.GetFiles(appPath, Definitions.HealthDisplayFilePattern);

                foreach (string driverName in driverList)
                {
                    try
                    {
                        // exclude the reference oemhealth display assembly
                        if (Definitions.ReferenceHealthDisplayFileName == Path.GetFileName(driverName))
                        {
                            continue;
                        }

                        // The reference assembly matches "*.HealthDisplay.dll" too, which is why
                        // it is skipped above. Files are tried in the order GetFiles returns them,
                        // and the first IHealthDisplay type found ends the search.
                        healthDisplayDriver = Assembly.LoadFrom(driverName);
                        driverFile = new FileInfo(healthDisplayDriver.Location);
                        assemblyModTime = driverFile.LastWriteTime.ToShortDateString();
                        assemblyVersion = healthDisplayDriver.GetName().Version.ToString();

                        // The interface match below is by full name. If a type implements a
                        // same-named interface from another assembly, the cast at CreateInstance
                        // fails. A missing parameterless constructor also fails there. Either
                        // failure is logged as 310, and the search moves to the next file,
                        // skipping that file's remaining types.
                        exportedTypeList = healthDisplayDriver.GetTypes();
                        foreach (Type exportedType in exportedTypeList)
                        {
                            
                            // Locate an implementation of IHealthDisplay
                            if (null != exportedType.GetInterface(typeof(IHealthDisplay).FullName))
                            {
                                // Found an implementation, log info from the file and create an instance

                                messageString = new System.Text.StringBuilder();
                                messageString.Append
                                            (String.Format("Assembly: {0}\r\n", driverFile.Name));
                                messageString.Append
                                            (String.Format("Class: {0}\r\n", exportedType.FullName));
                                messageString.Append
                                            (String.Format("Version: {0}  Date: {1}\r\n", assemblyVersion, assemblyModTime));
                                EventLogger.Instance.LogEventMessage(messageString.ToString(), EventLogEntryType.Information, 300); 


                                // This replaces the reference display created in Start. The
                                // reference constructor has already set the shared server state to
                                // Mnemonic mode with six slots.
                                this.currentHealthDisplay = (IHealthDisplay) Activator.CreateInstance(exportedType);
                                return true;

                            }   // end of if ...
                        }  // end of foreach ... (Type exportedType) ...

                    } // end of try
                    catch (System.BadImageFormatException)
                    {
                        // file is not a valid assembly, continue on to next one ...
                        continue;
                    }
                    catch (System.Exception ex)
                    {
                        // Files that are not .NET assemblies are caught by BadImageFormatException
                        // above and skipped without a log entry.
                        EventLogger.Instance.LogException(ex, 310);
                        continue;
                    }

                }  // end of foreach ... (String driverName) ...

                // A result of false leaves the reference display in place.
                return false;

            }  // end of try
            catch (System.IO.FileLoadException ex)
            {
                EventLogger.Instance.LogException(ex, 320);
                return false;
            }
            catch (System.Exception ex)
            {
                EventLogger.Instance.LogException(ex, 330);
                return false;
            }

        } //  end of function LocateOEMHealthDisplayAssembly ...
        



        //
        //  HealthDisplayManager::TranslateVolumeState()
        //

        private void TranslateVolumeState(IAStorUtil.RawVolumeState VolumeInfo, ref VolumeHealthState VolumeState)
        {
             // VolumeState is always assigned and never read. Known but unmapped values warn (400)
             // only when logging is enabled. Values outside the enum always log an error (410).
             switch (VolumeInfo)
             {

		        case IAStorUtil.RawVolumeState.IAStorVolumeStateDegraded:
                {
			        VolumeState = VolumeHealthState.Degraded;
			        break;
		        }

		        case IAStorUtil.RawVolumeState.IAStorVolumeStateFaulted:
	            {
			        VolumeState = VolumeHealthState.Failed;
			        break;
		        }

		        case IAStorUtil.RawVolumeState.IAStorVolumeStateMigrating:
	            {
			        VolumeState = VolumeHealthState.Migrating;
			        break;
		        }

		        case IAStorUtil.RawVolumeState.IAStorVolumeStateNodeInit:
                {
			        VolumeState = VolumeHealthState.Initializing;
			        break;
		        }
		        case IAStorUtil.RawVolumeState.IAStorVolumeStateNormal:
                {
			        VolumeState = VolumeHealthState.Normal;
			        break;
		        }

		        case IAStorUtil.RawVolumeState.IAStorVolumeStateRebuilding:
                {
			        VolumeState = VolumeHealthState.Rebuilding;
			        break;
		        }

		        case IAStorUtil.RawVolumeState.IAStorVolumeStateVerify:
                // VerifyComplete also maps to Verifying, so its percentage is still passed on.
                case IAStorUtil.RawVolumeState.IAStorVolumeStateVerifyComplete:
                {
			            VolumeState = VolumeHealthState.Verifying;
			            break;
		        }

		        case IAStorUtil.RawVolumeState.IAStorVolumeStateUninitialized:
                {
		            // this state value could occur if the RAID service showed no volume objects
			        VolumeState = VolumeHealthState.Unknown;
			        break;
		        }

		        // the volume state values in the case statements below are state values returned
		        // by RST drivers that do not map to any value defined in the VolumeHealthState
		        // enumeration; they are reported as unknown
		        case IAStorUtil.RawVolumeState.IAStorVolumeStateUnknown:
		        case IAStorUtil.RawVolumeState.IAStorVolumeStateMigrationNeeded:
		        case IAStorUtil.RawVolumeState.IAStorVolumeStateVerifyRepair:
		        case IAStorUtil.RawVolumeState.IAStorVolumeStateRaidZero:
		        case IAStorUtil.RawVolumeState.IAStorVolumeStateConvertToNonRaid:
		        case IAStorUtil.RawVolumeState.IAStorVolumeStateConvertToSimpleRaid0:
		        case IAStorUtil.RawVolumeState.IAStorVolumeStateNodeInitFillZero:
                {
			            VolumeState = VolumeHealthState.Unknown;
                        if (0 != this.logHealthDisplayMessages)
			            EventLogger.Instance.LogEventMessage(
                            String.Format("Unexpected RawVolumeState value {0}", VolumeInfo.ToString()),
                            EventLogEntryType.Warning, 400);
			        break;
		        }
		        default:
                {
			        VolumeState = VolumeHealthState.Unknown;
			        EventLogger.Instance.LogEventMessage(
                        String.Format("Undefined RawVolumeState value {0}", VolumeInfo.ToString()),
                        EventLogEntryType.Error, 410);
		            break;
		        }
	        }
         }

        

        //
        //  HealthDisplayManager::TranslateDiskState()
        //
         private void TranslateDiskState(IAStorUtil.RawDiskState DiskInfo, ref DiskHealthState DiskState)
        {

	        // DiskState is always assigned. Known but unmapped values warn (500) only when logging
	        // is enabled. Values outside the enum always log an error (510).
	        switch (DiskInfo)
            {
		        case IAStorUtil.RawDiskState.IAStorStatusFailure:
                {
			        DiskState = DiskHealthState.Failed;
			        break;
		        }
		        case IAStorUtil.RawDiskState.IAStorStatusOnline:
                {
			        DiskState = DiskHealthState.Normal;
			        break;
		        }

		        case IAStorUtil.RawDiskState.IAStorbSmartEvent:
                {
			            DiskState = DiskHealthState.SmartEvent;
			            break;
		        }

 		       case IAStorUtil.RawDiskState.IAStorStatusDriveLocked:
		        {
			        DiskState = DiskHealthState.Locked;
			        break;
		        }
		        // These states show as 'U' on the reference display, the same as a drive that is
		        // missing from the snapshot.
		        case IAStorUtil.RawDiskState.IAStorStatusEmpty:
		        case IAStorUtil.RawDiskState.IAStorStatusPresent:
   		        case IAStorUtil.RawDiskState.IAStorStatusWrongDisk:
		        case IAStorUtil.RawDiskState.IAStorStatusOfflineMember:
		        case IAStorUtil.RawDiskState.IAStorStatusOnlineSpare:
                case IAStorUtil.RawDiskState.IAStorStatusFailedSpare:
		        {
			        {
				        DiskState = DiskHealthState.Unknown;
                        if (0 != this.logHealthDisplayMessages)
				        EventLogger.Instance.LogEventMessage
                            (String.Format("Unexpected RawDiskState value {0}", DiskInfo.ToString()),
                             EventLogEntryType.Warning, 500);
				        break;
			        }
		        }
		        default:
                {
			        DiskState = DiskHealthState.Unknown;
			        EventLogger.Instance.LogEventMessage(
                        String.Format("Undefined RawDiskState value {0}", DiskInfo.ToString()),
                        EventLogEntryType.Error, 510);
			        break;
		        }
	        }
        }  // end of function TranslateDiskState(IAStorUtil.RawDiskState DiskInfo, ref DiskHealthState DiskState)
 

        #endregion member functions

    }  //  end of class HealthDisplayManager ...
}   // end of namespace ...
