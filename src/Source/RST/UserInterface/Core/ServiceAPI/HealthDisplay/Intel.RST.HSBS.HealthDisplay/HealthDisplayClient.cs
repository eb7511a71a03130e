using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Lifetime;

using Intel.RST.HSBS.Common;


namespace Intel.RST.HSBS.HealthDisplay
{
    //
    //  This class is used to provide status information known to the RAID service
    // to vendor-specific implementations of Intel Rapid Storage Technology display
    // mechanisms.  In its current internal form, the reference health display uses
    // the .Net Remoting mechanism and SDK-provided implementationm of IHealthDisplayRemoting
    // to send these values for display.  OEM code that is REQUIRED on SERVER systems
    // uses the .Net Remoting mechanism to communicate with the health display mechanism.
    // SERVER systems do not contain physical display mechanisms.
    // On client systems, the health display load code uses different methods to load
    // vendor-specific agents and code that provides health display mechanisms in a local
    // system.  This could include use of LEDs, buttons, or other electromechanical
    // devices to provide a means for presenting volume health and drive health information
    // to a user.
    //


    public class HealthDisplayClient
    {
        #region member variables

        // object used to interface with the health display server
        private IHealthDisplayRemoting healthDisplayServer;

        // flag that indicates wjether the health display server is *alive* and
        // can be addressed by calling code.
        private bool serverConnected = false;

        // value that indicates the number of work slots as defined by the reference
        // implementation that corresponds to the number of possible physical drive
        // connect points in a system.
        private uint slotCount = Definitions.MAXIMUM_NUMBER_OF_DRIVES;

        // value that indicates the prevailing display mode.  The SDK-provided implementation
        // of this health display mechanism uses the LED-based display mode as the default.
        private HealthDisplayMode displayMode = HealthDisplayMode.LED;

        // TCP objects for .Net Remoting mechanism that is used to communicate between the
        // RAID service and the health display mechanism.
        private System.Runtime.Remoting.Channels.Tcp.TcpClientChannel remotingChannel =
            new System.Runtime.Remoting.Channels.Tcp.TcpClientChannel();


        #endregion variable definitions


        #region properties

        // public read-only property
        //  Property that indicates the execution status of the health display server
        public bool ServerConnected
        {
            get { return serverConnected; }

        }    // end of ServerConnected property


        // public read-only property
        //  Property that indicates the number of work slots that exist in the
        // health display mechanism.
        public uint SlotCount
        {
            get { return slotCount; }

        }    // end of SlotCount  property


        // public read-only property
        //  Property that indicates the display mode
        public HealthDisplayMode DisplayMode
        {
            get { return this.displayMode; }

        }    // end of DisplayMode  property


        #endregion properties


        #region constructor

        #endregion  constructor



        #region member operations

        // HealthDisplayClient::Connect()
        //
        // This method allows calling code to connect to the health display server
        // that is needed to query the prevailing drive and RAID volume state values
        // managed by the Intel Rapid Storage Technology RAID service.

        public bool Connect()
        {
            // InitializeRemoting never throws and always sets serverConnected, so the value
            // returned reflects only this attempt.
            this.InitializeRemoting();
            return this.serverConnected;


        }    // end of Connect function ...



    


        // HealthDisplayClient::GetDrivePrimaryLEDState()
        //
        // This method is used to query the RAID Service about the prevailing state
        // of the primary LED or primary display mechanism associated with
        // a specific physical drive in a system.

        public LEDState GetDrivePrimaryLEDState(uint DriveID)
        {
            // Requires a successful Connect, because healthDisplayServer is assigned only there.
            // Exceptions from the remote call reach the caller. The reference server answers
            // LEDState.Off for a DriveID of MAXIMUM_NUMBER_OF_DRIVES or more.
            return this.healthDisplayServer.GetDrivePrimaryLEDState(DriveID);
        }    //  end of GetDrivePrimaryLEDState(uint DriveID) ...



        // HealthDisplayClient::GetDriveSecondaryLEDState()
        //
        //  This method is used to query the RAID Service about the prevailing state
        // of the secondary LED or second display mechanism associated with
        // a specific physical drive in a system.


        public LEDState GetDriveSecondaryLEDState(uint DriveID)
        {
            return this.healthDisplayServer.GetDriveSecondaryLEDState(DriveID);

        }    //  end of function GetDriveSecondaryLEDState(uint DriveID) ...




        // HealthDisplayClient::GetDriveHealthMnemonic()
        //
        // This method is used to query the RAID service about the prevailing state
        // of a drive primary display as expressed in a human-readble mnemonic that
        // is ASCII alphabetic character.

        public char GetDriveHealthMnemonic(uint DriveID)
        {
            // The reference server answers '@' for an out-of-range DriveID and '*' for a slot that
            // has never been set.
            return this.healthDisplayServer.GetDriveHealthMnemonic(DriveID);

        }    //  end of GetDriveHealthMnemonic(uint DriveID) function call ...



        // HealthDisplayClient::GetVolumeHealthMnemonic()

        // This method is used to query the RAID Service about the prevailing
        // state of a volume health display as expressed in a human-readable
        // mnemonic that that is an ASCII alphabetic character.

        public char GetVolumeHealthMnemonic()
        {
            return this.healthDisplayServer.GetVolumeHealthMnemonic();
        }    //  end of GetVolumeHealthMnemonic() function call



        // HealthDisplayClient::GetPercentageComplete()

        // This method returns the percentage of build, rebuild, initialization,
        // or migration complete as an interger value ranging from 0 to 100%.
        public int GetPercentageComplete()
        {
            // A value of -1 means no percentage applies. The manager sends -1 for every state
            // other than Initializing, Migrating, Rebuilding and Verifying.
            return this.healthDisplayServer.GetPercentageComplete();
        }    // end PercentageComplete() function call



        //  HealthDisplayClient::InitializeRemoting()

        private void InitializeRemoting()
        {
            string connectString = string.Empty;
            try
            {
                connectString = String.Format("tcp://localhost:{0}/{1}",
                                                Definitions.ServerTcpPort, Definitions.ObjectURI);

                // Register the TCP channel for client use
                ChannelServices.RegisterChannel(this.remotingChannel, false);
                // GetObject only builds a proxy and sends nothing. The GetSlotCount call below is
                // the first real round trip, so that is where an absent server is detected.
                this.healthDisplayServer = (IHealthDisplayRemoting)Activator.GetObject
                (typeof(IHealthDisplayRemoting), connectString);

                // These overwrite the defaults (6 slots, LED) with the server's values.
                this.slotCount = this.healthDisplayServer.GetSlotCount();
                this.displayMode = this.healthDisplayServer.GetDisplayMode();

                // Set only after both remote queries have succeeded.
                this.serverConnected = true;
            }
            catch (System.Net.Sockets.SocketException ex)
            {
                // an error 10049 error is likely indicative of
                // queries that occur during system shutdown
                EventLogger.Instance.LogException(ex, 200);
                this.serverConnected = false;
            }
            catch (System.Runtime.Remoting.RemotingException)
            {
                // Registering a channel that is already registered raises RemotingException, for
                // example on a second Connect with this instance. The retry repeats only the proxy
                // setup and the queries, reusing the channel that is already registered.
                try
                {
                    this.healthDisplayServer = (IHealthDisplayRemoting)Activator.GetObject
                                (typeof(IHealthDisplayRemoting), connectString);

                    this.slotCount = this.healthDisplayServer.GetSlotCount();
                    this.displayMode = this.healthDisplayServer.GetDisplayMode();

                    this.serverConnected = true;
                }
                catch (Exception ex)
                {
                    EventLogger.Instance.LogException(ex, 205);
                    this.serverConnected = false;
                }
            }
            catch (Exception ex)
            {
                EventLogger.Instance.LogException(ex, 210);
                this.serverConnected = false;
            }

        }    //  end of function InitializeRemoting() ...

        #endregion member operations


    }  //  end of class HealthDisplayClient
}
