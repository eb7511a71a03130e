using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Lifetime;

namespace Intel.RST.HSBS.HealthDisplay
{
    //
    //  This module defines constants used to implement the Intel Rapid Storage Technology
    //  health display functionality.
    //
    //  This class consists of constant values only and no member or static data.
    //

    public class Definitions
    {

        // Maximum number of drives supported
        public const int MAXIMUM_NUMBER_OF_DRIVES = 6;
        
        // HealthDisplay assembly file name pattern that is used for the Search() function 
        // on the file system to locate health display mechanism DLLs provided by OEM 
        // customers.
        internal const string HealthDisplayFilePattern = "*.HealthDisplay.dll";

        // File name for the health display reference implementation DLL that is supplied
        // by Intel with the SDK
        internal const string ReferenceHealthDisplayFileName = "Intel.RST.HSBS.HealthDisplay.dll";

        // object URI to obtain a reference of the object
        internal const string ObjectURI = "HealthDisplayServer"; 

        // TCP port number to use for the server object and client object communication
        internal const int ServerTcpPort = 8086;


        // default constructor
        public Definitions()
        {
        }
    }
}
