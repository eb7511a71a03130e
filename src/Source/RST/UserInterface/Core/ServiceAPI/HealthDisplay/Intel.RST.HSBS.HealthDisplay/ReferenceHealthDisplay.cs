using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Lifetime;

using Intel.RST.HSBS.Common;




namespace Intel.RST.HSBS.HealthDisplay
{
    //
    //  This class is a reference implementation of the interface that the RAID Service
    //  uses to communicate current volume health state values and physical disk health
    //  state values in a system.  The physical OEM implementation of the health display
    //  mechanism (i.e. LEDs, LCDs, switches, or other specific hardware device) will
    //  obtain status values from this generalized interface rather than interact directly
    //  with the RAID service.
    //
    //  In this reference implementation, the health values are communicated to the SDK
    //  implementation via .Net Remoting and are displayed as ASCII chracters on the screen.
    //
    //  It is also possible to implement an OEM version of the health display mechanism
    //  that communicates with OEM EC microcontroller functions directly via a HECI communication
    //  mechanism.  The function calls would be virtually the same.  The implementation of the 
    //  business logic that is called would be much different.
    //
    public class ReferenceHealthDisplay : IHealthDisplay
    {

        #region variable definitions

        // connected state flag of vector bush client
        private bool isConnected = false;

        // number of work slots to display
        private readonly uint slotCount = Definitions.MAXIMUM_NUMBER_OF_DRIVES;

        // remoting channel object used in server communication
        private System.Runtime.Remoting.Channels.Tcp.TcpChannel remotingChannel;

        // the server type stays registered with .Net Remoting for the life of the process,
        // so a connect after a disconnect registers the channel only
        private static bool serverTypeRegistered = false;

        #endregion variable definitions


        #region constructor

        // default class constructor
        public ReferenceHealthDisplay()
        {
            // This writes to the shared static server state. An instance that Start later replaces
            // with an OEM display still leaves the server in Mnemonic mode.
            HealthDisplayServer.Instance.SetDisplayMode(HealthDisplayMode.Mnemonic);
            // slotCount is fixed at 6, which SetSlotCount always accepts.
            HealthDisplayServer.Instance.SetSlotCount(this.slotCount);
        } // end of constructor

        #endregion //constructor


        #region member operations

        //
        //	ReferenceHealthDisplay::IsConnected() method
        //
        public bool IsConnected()
        {
            return this.isConnected;
        }    //  end of IsConnected() function


        //
        //	ReferenceHealthDisplay::Connect() method
        //      
        //
        public bool Connect()
        {


            try
            {
                // register our server object with the .Net Remoting mechanism
                // that will allow external callers to obtain a reference to the object
                this.InitializeRemoting();
                // Reached only if InitializeRemoting did not throw. It rethrows after logging 200,
                // so a failure is logged again here as 100.
                isConnected = true;

            }  //  end of try
            catch (Exception ex)
            {
                EventLogger.Instance.LogException(ex, 100);
            }

            return isConnected;
        }    //  end of Connect() function


        //
        //  ReferenceHealthDisplay::Disconnect()
        //
        public void Disconnect()
        {
            if (this.isConnected)
            {
                // Only the channel is released. The well-known server type stays registered for
                // the life of the process.
                this.CleanupRemoting();
            }
            this.isConnected = false;
        }    //  end of Disconnect() function



        //
        //  ReferenceHealthDisplay::UpdateDiskHealthDisplay()
        //
        public bool UpdateDiskHealthDisplay(UInt32 DriveIndex, DiskHealthState DiskState)
        {
            bool success;

            try
            {
                // An index at or beyond slotCount returns false and leaves the server's mnemonic
                // untouched.
                if (DriveIndex >= this.slotCount)
                {
                    return false;
                }

                switch (DiskState)
                {
                    case DiskHealthState.Failed:
                        {
                            HealthDisplayServer.Instance.SetDriveHealthMnemonic(DriveIndex, 'F');
                            break;
                        }
                    case DiskHealthState.Normal:
                        {
                            HealthDisplayServer.Instance.SetDriveHealthMnemonic(DriveIndex, 'N');
                            break;
                        }
                    case DiskHealthState.SmartEvent:
                        {
                            HealthDisplayServer.Instance.SetDriveHealthMnemonic(DriveIndex, 'S');
                            break;
                        }
                    case DiskHealthState.Unknown:
                        {
                            HealthDisplayServer.Instance.SetDriveHealthMnemonic(DriveIndex, 'U');
                            break;
                        }
                    case DiskHealthState.WhitelistFail:
                        {
                            HealthDisplayServer.Instance.SetDriveHealthMnemonic(DriveIndex, 'W');
                            break;
                        }
                    case DiskHealthState.Locked:
                        {
                            HealthDisplayServer.Instance.SetDriveHealthMnemonic(DriveIndex, 'L');
                            break;
                        }
                    default:
                        {
                            HealthDisplayServer.Instance.SetDriveHealthMnemonic(DriveIndex, '?');
                            break;
                        }
                }  // end of switch ...
                success = true;
            }
            catch (Exception ex)
            {
                EventLogger.Instance.LogException(ex, 200);
                success = false;
            }

            return success;
        }    // end of function UpdateDiskHealthDisplay()



        //
        //  ReferenceHealthDisplay::UpdateVolumeHealthDisplay()
        //
        public bool UpdateVolumeHealthDisplay(VolumeHealthState VolumeState, int PercentageComplete)
        {

            switch (VolumeState)
            {
                case VolumeHealthState.Degraded:
                    {
                        HealthDisplayServer.Instance.SetVolumeHealthMnemonic('D');
                        break;
                    }
                case VolumeHealthState.Failed:
                    {
                        HealthDisplayServer.Instance.SetVolumeHealthMnemonic('F');
                        break;
                    }
                case VolumeHealthState.Initializing:
                    {
                        HealthDisplayServer.Instance.SetVolumeHealthMnemonic('I');
                        break;
                    }
                case VolumeHealthState.Migrating:
                    {
                        HealthDisplayServer.Instance.SetVolumeHealthMnemonic('M');
                        break;
                    }
                case VolumeHealthState.Normal:
                    {
                        HealthDisplayServer.Instance.SetVolumeHealthMnemonic('N');
                        break;
                    }
                case VolumeHealthState.Rebuilding:
                    {
                        HealthDisplayServer.Instance.SetVolumeHealthMnemonic('R');
                        break;
                    }
                case VolumeHealthState.Unknown:
                    {
                        HealthDisplayServer.Instance.SetVolumeHealthMnemonic('U');
                        break;
                    }
                case VolumeHealthState.Verifying:
                    {
                        HealthDisplayServer.Instance.SetVolumeHealthMnemonic('V');
                        break;
                    }
                default:
                    {
                        HealthDisplayServer.Instance.SetVolumeHealthMnemonic('?');
                        break;
                    }
            }  // end of switch ...
            // The percentage is passed through unchanged, including -1.
            HealthDisplayServer.Instance.SetPercentageComplete(PercentageComplete);
            return true;
        }    // end of function UpdateVolumeHealthDisplay()



        #endregion member functions



        //
        //  ReferenceHealthDisplay::InitializeRemoting()
        //
        
        private void InitializeRemoting()
        {
            try 
            { 
                // the health display server is only offered to clients on the local machine
                IDictionary channelProperties = new Hashtable();
                // This port must match the client's connect string.
                channelProperties["port"] = Definitions.ServerTcpPort;
                // Connections from other machines are refused, so only local clients reach the
                // server.
                channelProperties["rejectRemoteRequests"] = true;
                BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
                // Low type filtering is sufficient because every IHealthDisplayRemoting method
                // exchanges only uint, int, char and enum values.
                serverProvider.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Low;
		        remotingChannel = new TcpChannel(channelProperties, null, serverProvider);
   		        // A new channel is registered on each Connect, and Disconnect unregisters it. If
   		        // the port is still taken, this throws and Connect returns false.
   		        ChannelServices.RegisterChannel(remotingChannel, false);
                // Registering the same well-known type twice is avoided by this per-process flag,
                // which lets a Connect after a Disconnect succeed.
                if (!serverTypeRegistered)
                {
                    RemotingConfiguration.RegisterWellKnownServiceType(
                                      typeof(HealthDisplayServer), 
                                      Definitions.ObjectURI, 
                                      WellKnownObjectMode.Singleton);
                    serverTypeRegistered = true;
                }
            }
            catch (Exception ex)
            {
                EventLogger.Instance.LogException(ex, 200);
                throw;
            }
	        
    
        }    //  end of function InitializeRemoting()



        //
        //  ReferenceHealthDisplay::CleanupRemoting()
        //
        private void CleanupRemoting()
        {
        // Unregistering closes the listening port so that a later Connect can bind it again.
        System.Runtime.Remoting.Channels.ChannelServices.UnregisterChannel(remotingChannel);
        }    //  end of function CleanupRemoting()



    }
}
