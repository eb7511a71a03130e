using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Lifetime;

using Intel.RST.HSBS.Common;




namespace Intel.RST.HSBS.HealthDisplay
{
    //
    //  This class is a reference implementation of the .NET remoting server class
    //  that provides a mechanism for displaying RAID volume and physical disk status.
    //  In this implementation, this information is presented via mnemonic characters
    //  rather than LEDs.  Other OEM customer specific implementations may use LEDs.
    //
    public class HealthDisplayServer : MarshalByRefObject ,IHealthDisplayRemoting
    {

        // static access to the one and only instance of HealthDisplayServer
        private static readonly HealthDisplayServer instance =  new HealthDisplayServer();


        // property to access singleton instance 
        public static HealthDisplayServer Instance
        {
            // Remoting's Singleton mode creates its own HealthDisplayServer object through the
            // constructor and does not use this instance. All state is static, so both objects
            // share the same values.
            get { return instance; }
        }




        // container for current display mode setting
        private static HealthDisplayMode displayMode = HealthDisplayMode.LED;

        // slot count value that represents the number of physical hard drives that are
        // installed in a system.
        private static uint slotCount = Definitions.MAXIMUM_NUMBER_OF_DRIVES;


        // primary LED state values per physical drive
        private static LEDState[] primaryLEDState = new LEDState[Definitions.MAXIMUM_NUMBER_OF_DRIVES];

        // secondary LED state values per physical drive
        private static LEDState[] secondaryLEDState = new LEDState[Definitions.MAXIMUM_NUMBER_OF_DRIVES];


        // array of mnemonic characters that describe drive health
        private static char[] driveHealthMnemonic = new char[Definitions.MAXIMUM_NUMBER_OF_DRIVES];
        
        // mnemonic character that describe volume health
        private static char volumeHealthMnemonic = '*';

        // integer container for percentage of volume build, rebuilld, migration, and initalization processes
        private static int percentageComplete = -1;

    
        #region constructor

        // static constructor initializes static data
        static HealthDisplayServer()
        {
            // LEDState's default value is On, so every LED is set to Off explicitly. '*' marks a
            // mnemonic that has never been written.
            for (int i = 0; i < Definitions.MAXIMUM_NUMBER_OF_DRIVES; i++)
            {
                primaryLEDState[i] = LEDState.Off;
                secondaryLEDState[i] = LEDState.Off;
                driveHealthMnemonic[i] = '*';
            }
            volumeHealthMnemonic = '*';
            percentageComplete = -1;
        }

        #endregion


        #region public member functions
                
        //
        //  HealthDisplayServer::GetSlotCount()
        //
        public uint GetSlotCount()
        {
            return slotCount;
        }


        //
        //  HealthDisplayServer::GetDisplayMode()
        //
        public HealthDisplayMode GetDisplayMode()
        {
            return displayMode;
        }


        //
        //  HealthDisplayServer::GetDrivePrimaryLEDState()
        //
        public LEDState GetDrivePrimaryLEDState(uint DriveID)
        {
            // Bounds are checked against the array size, not slotCount. A slot beyond a lowered
            // slot count still answers with its stored value.
            if (DriveID >= Definitions.MAXIMUM_NUMBER_OF_DRIVES)
            {
                return LEDState.Off;
            }
            return primaryLEDState[DriveID];
        }


        //
        //  HealthDisplayServer::GetDriveSecondaryLEDState()
        //
        public LEDState GetDriveSecondaryLEDState(uint DriveID)
        {
            if (DriveID >= Definitions.MAXIMUM_NUMBER_OF_DRIVES)
            {
                return LEDState.Off;
            }
            return secondaryLEDState[DriveID];
        }


        //
        //  HealthDisplayServer::GetDriveHealthMnemonic()
        //
        public char GetDriveHealthMnemonic(uint DriveID)
        {
            if (DriveID >= Definitions.MAXIMUM_NUMBER_OF_DRIVES)
            {
                // '@' is distinct from '*' (never set) and from every mnemonic the reference
                // display writes.
                return '@';
            }
            return driveHealthMnemonic[DriveID];
        }


        //
        //  HealthDisplayServer::GetVolumeHealthMnemonic()
        //
        public char GetVolumeHealthMnemonic()
        {
            return volumeHealthMnemonic;
        }

        //
        //  HealthDisplayServer::GetPercentageComplete()
        //
        public int GetPercentageComplete()
        {
            return percentageComplete;
        }

        //
        //  HealthDisplayServer::InitializeLifetimeService()
        //  
        //  This member function overrides the standard InitializeLifetimeService member function
        //  of the MarshalByRefObject class which is the parent class of the HealthDisplayServer
        //  class.  The override function returns a null object which will have the effect of 
        //  disabling the .NET Remoting Services client sponsorship lease mecahnism for the
        //  HealthDisplayServer object.  This prevents the client from being disconnected when
        //  the 5 minute default lease time elapses.
        //  
        public override Object InitializeLifetimeService()
        {
            return null;
        }



        //
        //  HealthDisplayServer::SetDisplayMode()
        //
        public void SetDisplayMode(HealthDisplayMode Mode)
        {
            displayMode = Mode;
        }


        //
        //  HealthDisplayServer::SetSlotCount()
        //
        public bool SetSlotCount(uint NumberOfSlots)
        {
            // Counts from 0 to 6 are accepted. A larger count returns false and leaves slotCount
            // unchanged.
            if (NumberOfSlots > Definitions.MAXIMUM_NUMBER_OF_DRIVES)
            {
                return false;
            }
            slotCount = NumberOfSlots;
            return true;
        }


        //
        //  HealthDisplayServer::SetPrimaryLEDState()
        //
        public bool SetPrimaryLEDState(uint DriveID, LEDState State)
        {
            // Bounds are checked against the array size, not slotCount, so the same limits apply
            // to every setter regardless of SetSlotCount.
            if (DriveID >= Definitions.MAXIMUM_NUMBER_OF_DRIVES)
            {
                return false;
            }
            primaryLEDState[DriveID] = State;
            return true;
        }


        //
        //  HealthDisplayServer::SetSecondaryLEDState()
        //
        public bool SetSecondaryLEDState(uint DriveID, LEDState State)
        {
            if (DriveID >= Definitions.MAXIMUM_NUMBER_OF_DRIVES)
            {
                return false;
            }
            secondaryLEDState[DriveID] = State;
            return true;
        }


        //
        //  HealthDisplayServer::SetDriveHealthMnemonic()
        //
        public bool SetDriveHealthMnemonic(uint DriveID, char Mnemonic)
        {
            if (DriveID >= Definitions.MAXIMUM_NUMBER_OF_DRIVES)
            {
                return false;
            }
            driveHealthMnemonic[DriveID] = Mnemonic;
            return true;
        }


        //
        //  HealthDisplayServer::SetVolumeHealthMnemonic()
        //
        public bool SetVolumeHealthMnemonic(char Mnemonic)
        {
            // Any character is accepted. Setters and remoting reads take no lock, so a client
            // reading several values may see parts of two different updates.
            volumeHealthMnemonic = Mnemonic;
            return true;
        }


        //
        //  HealthDisplayServer::SetPercentageComplete()
        //
        public bool SetPercentageComplete(int Percent)
        {
            // There is no range check. By convention -1 means no percentage, and other values are
            // 0 to 100.
            percentageComplete = Percent;
            return true;
        }


        #endregion public member functions

    }
}
