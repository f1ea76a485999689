/*
 * Declares the numeric codes for a device network protocol. They cover booster output levels and
 * power, command type bytes, configuration acknowledgement sources and kinds, configuration
 * commands and data tags, Wi-Fi encryption, device kinds, locomotive speed, direction and function
 * groups, programmer modes and replies, and update modes. The file holds only enums and no logic,
 * so each member's meaning is just the number a cast between the enum and its value gives. All
 * enums except _DXDCNET_CONFIG_ACKTYPE and _DXDCNET_CONFIG_COMMAND are byte-backed. Those two
 * default to int and need an explicit cast to byte, which keeps their values because all of them
 * fit in 0–255.
 */
namespace EvneVia.V3
{
    /// <summary>
    /// V1 and V2 members share one enum, so a raw byte does not tell the two sets apart. 0x00 is
    /// both V1_NORMAL and V2_OFF, and the enum's default value is that same 0. The V1 set uses
    /// 0x00–0x03 and 0x07, while the V2 set uses unrelated byte values.
    /// </summary>
    public enum _DXDCNET_BOOSTER_OUTPUT_V : byte
    {
        //-------------------------------------------------
        // V1.0
        //-------------------------------------------------
        V1_NORMAL	= 0x00,
        V1_12		= 0x01,
        V1_16		= 0x02,
        V1_18		= 0x03,
        V1_OFF		= 0x07,
        //-------------------------------------------------
        // V2.0
        //-------------------------------------------------
        V2_NORMAL   = 0xF3,//ver3.0=0xF3 
        V2_12       = 0xE8,
        V2_16       = 0xF3,//ver3.0=0xF3 
        V2_18       = 0xF9,
        V2_OFF      = 0x00
    }

    /// <summary>
    /// ON is 1 and OFF is 0, the same pair of values as _DXDCNET_CONFIG_DATA_FIREWALL and
    /// _DXDCNET_CONFIG_DATA_STA. The enums are still distinct types, so moving a value between them
    /// needs a cast.
    /// </summary>
    public enum _DXDCNET_BOOSTER_POWER : byte 
    {
        ON      =   1,
        OFF     =   0
    }

    /// <summary>
    /// Values are grouped by topic, not sorted. The status pair 0x22–0x23 falls numerically between
    /// the booster codes 0x21 and 0x24, and the loco entries mix 0x04–0x19 with 0x2A–0x2B. Casting
    /// a byte that no member holds still yields an enum value, and Enum.IsDefined returns false for
    /// it.
    /// </summary>
    public enum _DXDCNET_COMMAND_TYPE : byte
    {
        //---------------------------------------------------
        // System parameter
        //---------------------------------------------------       
        T_COMMAND_NETID_ASSIGN                  = 0X03, //NetID分配
        T_COMMAND_MAC_REQUEST                   = 0X0B, //请求设备的MAC地址
        T_COMMAND_MAC_ADDRESS                   = 0X0C, //设备的MAC地址数据

        //---------------------------------------------------
        // Programmer control
        //---------------------------------------------------
        T_COMMAND_PROGRAMMER                    = 0x14,
        T_COMMAND_PROGRAMMER_ACK                = 0x15,
        T_COMMAND_PROGRAMMER_VALUE              = 0x17,

        //---------------------------------------------------
        // Booster status control
        //---------------------------------------------------
        T_COMMAND_BOOSTERPOWER                  = 0x20,
        T_COMMAND_BOOSTERPOWER_DC               = 0x21,
        T_COMMAND_BOOSTERALARM                  = 0x24,

        //---------------------------------------------------
        // Signal mechine control
        //---------------------------------------------------
        T_COMMAND_SIGNAL                        = 0x30,
        T_COMMAND_SWITCH                        = 0x31,

        //---------------------------------------------------
        // Feedback
        //---------------------------------------------------
        T_COMMAND_FEEDBACK                      = 0x70,

        //---------------------------------------------------
        // System status
        //---------------------------------------------------
        T_COMMAND_STATUS_REQUEST                = 0x22,
        T_COMMAND_NETDEVICE_STATUS              = 0x23,

        //---------------------------------------------------
        // Remote Control
        //---------------------------------------------------
        T_COMMAND_PARAMETER_CONFIG              = 0x40,
        T_COMMAND_PARAMETER_READ                = 0x41,
        T_COMMAND_PARAMETER_VALUE               = 0x42,

        T_COMMAND_ACCESSORY_CONTROL             = 0x12,
        T_COMMAND_SWITCH_CONTROL                = 0x13,

        T_COMMAND_LOCO_BLOCK                    = 0x1B,

        T_COMMAND_LOCO_CONTROL_STATUS           = 0x2A,
        T_COMMAND_LOCO_CONTROL_STATUS_ACK       = 0x2B,
        T_COMMAND_LOCO_CONTROL_REQUEST          = 0x04,
        T_COMMAND_LOCO_CONTROL_REQUEST_FORCE    = 0x05,
        T_COMMAND_LOCO_CONTROL_REQUEST_ACK      = 0x07,
        T_COMMAND_LOCO_CONTROL_RELEASE          = 0x08,
        T_COMMAND_LOCO_CONTROL_SPEED            = 0x10,
        T_COMMAND_LOCO_CONTROL_FUNCTION         = 0x11,
        T_COMMAND_LOCO_CONTROL_SPEED_ACK        = 0x18,
        T_COMMAND_LOCO_CONTROL_FUNCTION_ACK     = 0x19,

        T_COMMAND_DCC_PACKET                    = 0x8A,

        //---------------------------------------------------
        // Programmer
        //---------------------------------------------------
        T_COMMAND_DEVICE_CONFIG                 = 0xE0,
        T_COMMAND_DEVICE_CONFIG_DATA            = 0xE1,
        T_COMMAND_DEVICE_DOWNLOAD               = 0xE3,

        //---------------------------------------------------
        // Device config ACK
        //---------------------------------------------------
        T_COMMAND_DEVICE_CONFIG_ACK             = 0xEA,

        //---------------------------------------------------
        // Updata process
        //---------------------------------------------------
        T_COMMAND_UPDATE_REQUEST                = 0x80,
        T_COMMAND_UPDATE_DATA                   = 0x81,
        T_COMMAND_UPDATE_RESET_NET_DEVICE       = 0x82,
        T_COMMAND_UPDATE_RESET_DEVICE           = 0x83,
        T_COMMAND_VERSION_REQUEST               = 0x84,
        T_COMMAND_VERSION_DATA                  = 0x85,

    }

    /// <summary>
    /// PROCESS_DOWNLOAD is declared last, but its value 0x02 sits numerically right after
    /// CONFIG_READ.
    /// </summary>
    public enum _DXDCNET_CONFIG_ACKSOURCE : byte
    {
        CONFIG                  = 0x00,
        CONFIG_READ             = 0x01,
        /// <summary>
        /// The five update sources run from 0x10 to 0x14 in the same order as CORE to ROUTE in
        /// _DXDCNET_CONFIG_FILE (0 to 4). Each is therefore 0x10 plus that file value; for example,
        /// CHIP 2 gives 0x12.
        /// </summary>
        PROCESS_UPDATE_CORE     = 0x10,
        PROCESS_UPDATE_MAIN     = 0x11,
        PROCESS_UPDATE_CHIP     = 0x12,
        PROCESS_UPDATE_SOUND    = 0x13,
        PROCESS_UPDATE_ROUTE    = 0x14,
        PROCESS_DOWNLOAD        = 0x02,
    }

    /// <summary>
    /// No underlying type is given, so this enum is int-backed. The values 0, 1, 14 and 15 all fit
    /// in four bits, and 2 to 13 have no member.
    /// </summary>
    public enum _DXDCNET_CONFIG_ACKTYPE
    {
        PROCESS     = 0,
        RESULT      = 1,
        NETCHECK    = 14,
        HBEAT       = 15
    }

    /// <summary>
    /// Also int-backed. The high nibble groups the entries: 0x0_ for reset, normal, update and
    /// reboot, 0x1_ for the AP and STA entries, 0x20 for the firewall, and 0xA0/0xA1 for a start
    /// and end pair.
    /// </summary>
    public enum _DXDCNET_CONFIG_COMMAND
    {
        DEVICE_RESET        = 0x00,
        DEVICE_NORMAL       = 0x01,
        DEVICE_UPDATE       = 0x02,
        DEVICE_REBOOT       = 0x0F,
        DEVICE_WIFI_AP      = 0x10,
        DEVICE_WIFI_STA     = 0x11,
        DEVICE_READ_AP      = 0x12,
        DEVICE_READ_STA     = 0x13,
        DEVICE_FIREWALL     = 0x20,    
        DEVICE_TRANS_START  = 0xA0,
        DEVICE_TRANS_END    = 0xA1
    }

    public enum _DXDCNET_CONFIG_DATA_FIREWALL : byte
    {
        ON      =   0x01,
        OFF     =   0
    }

    public enum _DXDCNET_CONFIG_DATA_STA : byte
    {
        ON      =  0x01,
        OFF     =  0
    }

    /// <summary>
    /// The high nibble groups the tags: 0x00 for the download URL, 0x10–0x13 for the Wi-Fi entries
    /// and 0x14–0x17 for the STA entries. Both Wi-Fi sets begin with SSID and then password, but
    /// their third and fourth entries differ.
    /// </summary>
    public enum _DXDCNET_CONFIG_DATA_TYPE : byte
    {
        DOWNLOAD_URL        = 0x00,
        WIFI_SSID           = 0x10,
        WIFI_PASSWORD       = 0x11,
        WIFI_ENCRYPTION     = 0x12,
        WIFI_CHANNEL        = 0x13,
        STA_SSID            = 0x14,
        STA_PASSWORD        = 0x15,
        STA_BSSID           = 0x16,
        STA_ENCRYPTION      = 0x17
    }

    public enum _DXDCNET_CONFIG_DATA_WIFI : byte
    {
        SSID    = 0,
        PASS    = 1,
        ALL     = 2
    }

    /// <summary>
    /// CORE to ROUTE form a dense range from 0 to 4. XML (0x0F) and RESET (0x7F) lie outside it, so
    /// a range check of 0–4 excludes them.
    /// </summary>
    public enum _DXDCNET_CONFIG_FILE : byte
    {
        CORE    = 0,
        MAIN    = 1,
        CHIP    = 2,
        SOUND   = 3,
        ROUTE   = 4,
        XML     = 0x0F,
        RESET   = 0x7F
    }

    public enum _DXDCNET_CONFIG_WIFIENCRYPT : byte
    {
        NONE        =   0,
        WEP_OPEN    =   1,
        WEP_SHARED  =   2,
        PSK         =   3,
        PSK2        =   4,
        PSK_MIXED   =   5
    }
 
    /// <summary>
    /// Values 9, 10 and 11 have no member. Every value is at most 15, so each fits in four bits.
    /// </summary>
    public enum _DXDCNET_DEVICE_TYPE : byte
    {
        T_COMMAND_STATION           =   0,
        T_THROTTLE                  =   1,
        T_SINGAL_CONTROL            =   2,
        T_FEEDBACK                  =   3,
        T_RELAY_XPRESSNET           =   4,
        T_RELAY_LOCONET             =   5,
        T_SWITCH_CONTROL            =   6,
        T_BOOSTER                   =   7,
        T_WIRELESS                  =   8,
        T_CAR_SIGNAL                =   12,
        T_POWER_COMMUNICATION       =   13,
        T_IR_SEND                   =   14,
        T_SPECIAL                   =   15
    }

    public enum _DXDCNET_FUNCTION_GROUP : byte
    {
        T_FUNCTION_GROUP_1 = 0,
        T_FUNCTION_GROUP_2 = 1,
        T_FUNCTION_GROUP_3 = 2
    }

    public enum _DXDCNET_LOCO_DIRECTION : byte
    {
        T_LOCO_DIRECTION_R = 0,
        T_LOCO_DIRECTION_F = 1
    }

    public enum _DXDCNET_MAC_ADDRESS_TYPE : byte
    {
        T_MAC_ADDRESS_LOW       = 0,
        T_MAC_ADDRESS_HIGH      = 1
    }

    /// <summary>
    /// Values 4 to 6 have no member, and NOLOC is 7.
    /// </summary>
    public enum _DXDCNET_PROGRAMMER_ACK_MODE : byte
    {
        T_PROGRAMMER_BUSY       = 0,
        T_PROGRAMMER_OVERLOAD   = 1,
        T_PROGRAMMER_NOACK      = 2,
        T_PROGRAMMER_ACK        = 3,
        T_PROGRAMMER_NOLOC      = 7
    }

    public enum _DXDCNET_PROGRAMMER_BIT_MODE : byte
    {
        T_BIT_CHECK_MODE    = 0,
        T_BIT_WRITE_MODE    = 1
    }

    /// <summary>
    /// Page modes use 0 and 1 and direct modes use 4 to 7, while 2 and 3 have no member.
    /// </summary>
    public enum _DXDCNET_PROGRAMMER_MODE : byte
    {
        T_PAGE_CHECK_MODE       = 0,
        T_PAGE_WRITE_MODE       = 1,
        T_DIRECT_READ_MODE      = 4,
        T_DIRECT_CHECK_MODE     = 5,
        T_DIRECT_BIT_MODE       = 6,
        T_DIRECT_WRITE_MODE     = 7
    }

    /// <summary>
    /// The member value is an index from 0 to 2, not the step count in its name; for example,
    /// T_SPEED_MODE_128 is 2.
    /// </summary>
    public enum _DXDCNET_SPEED_MODE : byte
    {
        T_SPEED_MODE_14 = 0,
        T_SPEED_MODE_28 = 1,
        T_SPEED_MODE_128 = 2
    }

    /// <summary>
    /// Values 2 and 3 have no member, and the four decoder modes run from 4 to 7.
    /// </summary>
    public enum _DXDCNET_UPDATE_MODE :byte
    {
        T_UPDATE_SELF               = 0,
        T_UPDATE_SELF_BOOT          = 1,
        T_UPDATE_DECODER_MCU_PART   = 4,
        T_UPDATE_DECODER_MCU_MAIN   = 5,
        T_UPDATE_DECODER_FLASH      = 6,
        T_UPDATE_DECODER_FLASH_ERASE = 7
    }

}
