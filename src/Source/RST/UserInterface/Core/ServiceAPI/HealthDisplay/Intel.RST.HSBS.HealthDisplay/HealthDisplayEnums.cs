namespace Intel.RST.HSBS.HealthDisplay
{
    /// <summary> RAID volume health state </summary>
    public enum VolumeHealthState
    {

        /// <summary> Could not obtain volume health state Information </summary>
        Unknown,

        /// <summary> RAID Volume is in a degraded fault tolerant state because a member is missing </summary>
        Degraded,

        /// <summary> RAID Volume is not operational </summary>
        Failed,

        /// <summary> RAID Volume is in the process of migration operation </summary>
        Migrating,

        /// <summary> RAID Volume is in the process of initialization operation </summary>
        Initializing,

        /// <summary> RAID Volume is in normal state with no faults and no migration/rebuild operations </summary>
        Normal,

        /// <summary> RAID Volume is in the process of rebuild operation </summary>
        Rebuilding,

        /// <summary> RAID Volume is in the process of verify operation </summary>
        Verifying
    }



    /// <summary> Physical drive health state </summary>
    public enum DiskHealthState
    {

        /// <summary> Could not obtain physical drive health state information </summary>
        Unknown,

        /// <summary> Physical drive is disabled as a result of critical fault conditions </summary>
        Failed,

        /// <summary> Physical drive is in normal operational state </summary>
        Normal,

        /// <summary> Physical drive reports SMART failure condition </summary>
        SmartEvent,

        /// <summary> Physical drive is locked and not available for operation </summary>
        Locked,

        /// <summary> Physical drive is not whitelisted from member of multi-volume arrays </summary>
        WhitelistFail

    }


    /// <summary> Health display device gives an indication of whether to use LED or mnemonic interface </summary>
    public enum HealthDisplayMode
    {
        /// <summary>
        /// LED is the first member, so it is the default value of any HealthDisplayMode field.
        /// ReferenceHealthDisplay switches the server to Mnemonic in its constructor.
        /// </summary>
        LED,            // health display hardware device uses LEDs, buttons, switches, LCDs, or other
                        // electro-mechanical display mechanism

        Mnemonic        // health display mechanism uses mnemonic characters such as F, N, D, etc. for 
                        // hardware devices that use numypad LEDs or other hexadecimal display mechanisms
    }


    /// <summary> Generalized LED States </summary>
    /// <remarks> Indicates the current state of the LED action mechanism </remarks>
    public enum LEDState
    {
        /// <summary>
        /// Member order fixes the values (On is 0), so a new LEDState array holds On until it is
        /// written. The reference server sets every entry to Off in its static constructor for this
        /// reason.
        /// </summary>
        On,         // LED is always on
        Blink,      // LED is blinking on and off
        Off,        // LED is off
        Disabled
    }
}
