/*
 * Named numeric codes for packet fields: command types, device types, programmer operations,
 * booster settings, update and configuration commands, Wi-Fi settings and loco control values.
 * Most enums use byte as the base type, so a member fits in one byte. Three of them (config
 * command, ack type and update skip) use int. Explicit values leave gaps and restart numbering, so
 * a member's number often cannot be inferred from its position.
 */
namespace EvneVia.V3
{
    /// <summary>
    /// Values mix decimal and hex, but no two members are equal. For example, 20, 21 and 130 are
    /// 0x14, 0x15 and 0x82, which makes PROGRAMMER, ACK, SLOW and VALUE the run 0x14–0x17.
    /// T_COMMAND_UNKNOWN takes 0xFF.
    /// </summary>
    public enum _DXDCNET_COMMAND_TYPE : byte
    {
        T_COMMAND_NETID_ASSIGN = 3,
        T_COMMAND_MAC_REQUEST = 0xB,
        T_COMMAND_MAC_ADDRESS = 0xC,
        T_COMMAND_RAILCOM_DATA = 0xE,
        T_COMMAND_PROGRAMMER = 20,
        T_COMMAND_PROGRAMMER_SLOW = 0x16,
        T_COMMAND_PROGRAMMER_ACK = 21,
        T_COMMAND_PROGRAMMER_VALUE = 0x17,
        T_COMMAND_BOOSTERPOWER = 0x20,
        T_COMMAND_BOOSTERPOWER_DC = 0x21,
        T_COMMAND_BOOSTERALARM = 0x24,
        T_COMMAND_SIGNAL = 0x30,
        T_COMMAND_SWITCH = 0x31,
        T_COMMAND_FEEDBACK = 0x70,
        T_COMMAND_UPDATE_REQUEST = 0x80,
        T_COMMAND_UPDATE_DATA = 0x81,
        T_COMMAND_UPDATE_RESET_NET_DEVICE = 130,
        T_COMMAND_UPDATE_RESET_DEVICE = 0x83,
        T_COMMAND_VERSION_REQUEST = 0x84,
        T_COMMAND_VERSION_DATA = 0x85,
        T_COMMAND_STATUS_REQUEST = 0x22,
        T_COMMAND_NETDEVICE_STATUS = 0x23,
        T_COMMAND_PARAMETER_CONFIG = 0x40,
        T_COMMAND_PARAMETER_READ = 0x41,
        T_COMMAND_PARAMETER_VALUE = 0x42,
        T_COMMAND_ACCESSORY_CONTROL = 0x12,
        T_COMMAND_SWITCH_CONTROL = 0x13,
        T_COMMAND_LOCO_BLOCK = 0x1b,
        T_COMMAND_LOCO_CONTROL_STATUS = 0x2a,
        T_COMMAND_LOCO_CONTROL_STATUS_ACK = 0x2b,
        T_COMMAND_LOCO_CONTROL_REQUEST = 4,
        T_COMMAND_LOCO_CONTROL_REQUEST_FORCE = 5,
        T_COMMAND_LOCO_CONTROL_REQUEST_ACK = 7,
        T_COMMAND_LOCO_CONTROL_RELEASE = 8,
        T_COMMAND_LOCO_CONTROL_SPEED = 0x10,
        T_COMMAND_LOCO_CONTROL_FUNCTION = 0x11,
        T_COMMAND_LOCO_CONTROL_SPEED_ACK = 0x18,
        T_COMMAND_LOCO_CONTROL_FUNCTION_ACK = 0x19,
        T_COMMAND_DCC_PACKET = 0x8A,
        T_COMMAND_DEVICE_CONFIG = 0xE0,
        T_COMMAND_DEVICE_CONFIG_DATA = 0xE1,
        T_COMMAND_DEVICE_DOWNLOAD = 0xE3,
        T_COMMAND_DEVICE_CONFIG_ACK = 0xEA,
        T_COMMAND_UNKNOWN = 0xFF
    }

    public enum _DXDCNET_MAC_ADDRESS_TYPE : byte
    {
        T_MAC_ADDRESS_LOW,
        T_MAC_ADDRESS_HIGH
    }

    /// <summary>
    /// Members up to T_WIRELESS count 0 to 8. The explicit 12 then skips 9–11, and the last three
    /// members become 13, 14 and 15.
    /// </summary>
    public enum _DXDCNET_DEVICE_TYPE : byte
    {
        T_COMMAND_STATION,
        T_THROTTLE,
        T_SINGAL_CONTROL,
        T_FEEDBACK,
        T_RELAY_XPRESSNET,
        T_RELAY_LOCONET,
        T_SWITCH_CONTROL,
        T_BOOSTER,
        T_WIRELESS,
        T_CAR_SIGNAL = 12,
        T_POWER_COMMUNICATION,
        T_IR_SEND,
        T_SPECIAL
    }

    /// <summary>
    /// Only 0, 1, 3, 6 and 7 are defined; 2, 4 and 5 have no name.
    /// </summary>
    public enum _DXDCNET_PROGRAMMER_OP : byte
    {
        T_PROGRAM_TRACK_LOCO,
        T_PROGRAM_TRACK_ACCESSORY,
        T_DECODER_MAC = 3,
        T_MAIN_TRACK_LOCO = 6,
        T_MAIN_TRACK_ACCESSORY,
    }

    /// <summary>
    /// Page modes are 0 and 1, and the direct modes are 4 to 7 in the listed order.
    /// </summary>
    public enum _DXDCNET_PROGRAMMER_MODE : byte
    {
        T_PAGE_CHECK_MODE,
        T_PAGE_WRITE_MODE,
        T_DIRECT_READ_MODE = 4,
        T_DIRECT_CHECK_MODE,
        T_DIRECT_BIT_MODE,
        T_DIRECT_WRITE_MODE
    }

    public enum _DXDCNET_PROGRAMMER_BIT_MODE : byte
    {
        T_BIT_CHECK_MODE,
        T_BIT_WRITE_MODE
    }

    /// <summary>
    /// Values 0 to 3 follow the listed order, and T_PROGRAMMER_NOLOC jumps to 7.
    /// </summary>
    public enum _DXDCNET_PROGRAMMER_ACK_MODE : byte
    {
        T_PROGRAMMER_BUSY,
        T_PROGRAMMER_OVERLOAD,
        T_PROGRAMMER_NOACK,
        T_PROGRAMMER_ACK,
        T_PROGRAMMER_NOLOC = 7
    }

    public enum _DXDCNET_BOOSTER_OUTPUT_MODE : byte
    {
        V_DCC,
        V_DC
    }

    /// <summary>
    /// Several names share a value: 0 belongs to V1_NORMAL, V2_OFF and V3_OFF, and 243 to both
    /// V2_NORMAL and V2_16. A value of this type cannot tell those names apart, and comparing
    /// against one of them also matches the others.
    /// </summary>
    public enum _DXDCNET_BOOSTER_OUTPUT_V : byte
    {
        V1_NORMAL = 0,
        V1_12 = 1,
        V1_16 = 2,
        V1_18 = 3,
        V1_OFF = 7,
        V2_NORMAL = 243,
        V2_12 = 232,
        V2_16 = 243,
        V2_18 = 249,
        V2_OFF = 0,
        V3_N = 120,
        V3_HO = 160,
        V3_G = 180,
        V3_OFF = 0,
    }

    /// <summary>
    /// POSITIVE is 1 and NEGATIVE is 0, even though POSITIVE is listed first.
    /// </summary>
    public enum _DXDCNET_BOOSTER_DC_DIRECTION : byte
    {
        POSITIVE = 1,
        NEGATIVE = 0
    }

    /// <summary>
    /// OFF is 0 and ON is 1, as in the power and configuration switch enums below.
    /// </summary>
    public enum _DXDCNET_BOOSTER_AUTO_REPORT : byte
    {
        OFF,
        ON
    }

    public enum _DXDCNET_BOOSTER_POWER : byte
    {
        OFF,
        ON
    }

    /// <summary>
    /// Self updates are 0 and 1, and decoder updates are 4 to 7; 2 and 3 are unnamed.
    /// </summary>
    public enum _DXDCNET_UPDATE_MODE : byte
    {
        T_UPDATE_SELF,
        T_UPDATE_SELF_BOOT,
        T_UPDATE_DECODER_MCU_PART = 4,
        T_UPDATE_DECODER_MCU_MAIN,
        T_UPDATE_DECODER_FLASH,
        T_UPDATE_DECODER_FLASH_ERASE
    }

    /// <summary>
    /// DEVICE_RESET (0x00) and DEVICE_REBOOT (0x0F) are separate codes, even though both comments
    /// say reset.
    /// </summary>
    public enum _DXDCNET_CONFIG_COMMAND : int
    {
        DEVICE_RESET = 0x00,                //装置：复位
        DEVICE_NORMAL = 0x01,               //装置：常规
        DEVICE_UPDATE = 0x02,               //装置：升级
        DEVICE_UPDATE_SKIP = 0x03,          //装置：升级-跳过部分升级文件
        DEVICE_RESET_MCU = 0x09,            //装置：复位 MCU
        DEVICE_REBOOT = 0x0F,               //装置：复位
        DEVICE_WIFI_AP = 0x10,              //装置：AP 配置
        DEVICE_WIFI_STA = 0x11,             //装置：STA 配置
        DEVICE_READ_AP = 0x12,              //装置：AP 读取
        DEVICE_READ_STA = 0x13,             //装置：STA 读取
        DEVICE_FIREWALL = 0x20,             //装置：防火墙（只对指定 IP 开放）
        DEVICE_TRANS_START = 0xA0,          //装置：透传（开）
        DEVICE_TRANS_END = 0xA1             //装置：透传（关）
    }

    /// <summary>
    /// PROCESS and RESULT are 0 and 1, and NETCHECK and HBEAT are 14 and 15.
    /// </summary>
    public enum _DXDCNET_CONFIG_ACKTYPE : int
    {
        PROCESS = 0,
        RESULT,
        NETCHECK = 14,
        HBEAT = 0x0F
    }

    /// <summary>
    /// The update sources for CORE, MAIN, CHIP and SOUND equal 0x10 plus the matching
    /// _DXDCNET_CONFIG_FILE value (SOUND: 0x10+3 = 19). ROUTE breaks this pattern: it is 20 here
    /// but 7 as a file value.
    /// </summary>
    public enum _DXDCNET_CONFIG_ACKSOURCE : byte
    {
        CONFIG = 0,
        CONFIG_READ = 1,
        PROCESS_DOWNLOAD = 2,
        PROCESS_UPDATE_CORE = 16,     // 0x10
        PROCESS_UPDATE_MAIN = 17,     // 0x11
        PROCESS_UPDATE_CHIP = 18,     // 0x12
        PROCESS_UPDATE_SOUND = 19,    // 0x13
        PROCESS_UPDATE_ROUTE = 20     // 0x14
    }

    /// <summary>
    /// Values run 0 to 4 in order, and CORE_UNLOCK is 7.
    /// </summary>
    public enum _DXDCNET_CONFIG_UPDATE_SKIP : int
    {
        DECODER_BOOTLOADER,
        DECODER_MAIN,
        SOUND_CONFIG,
        SOUND_TABLE,
        SOUND_FILEDATA,
        CORE_UNLOCK = 7
    }

    public enum _DXDCNET_CONFIG_FILE : byte
    {
        CORE = 0,
        MAIN = 1,
        CHIP = 2,
        SOUND = 3,
        ROUTE = 7,
        XML = 15,          // 0x0F
        RESET = 0x7F
    }

    /// <summary>
    /// The Wi-Fi access-point fields occupy 0x10–0x13 and the station fields 0x14–0x17, with each
    /// group in the same order: SSID, password, then the rest.
    /// </summary>
    public enum _DXDCNET_CONFIG_DATA_TYPE : byte
    {
        DOWNLOAD_URL = 0,
        WIFI_SSID = 0x10,       // 16
        WIFI_PASSWORD = 0x11,   // 17
        WIFI_ENCRYPTION = 0x12, // 18
        WIFI_CHANNEL = 0x13,    // 19
        STA_SSID = 20,          // 0x14
        STA_PASSWORD = 0x15,    // 21
        STA_BSSID = 0x16,       // 22
        STA_ENCRYPTION = 0x17,  // 23
    }

    public enum _DXDCNET_CONFIG_WIFIENCRYPT : byte
    {
        NONE,
        WEP_OPEN,
        WEP_SHARED,
        PSK,
        PSK2,
        PSK_MIXED
    }

    public enum _DXDCNET_CONFIG_DATA_WIFI : byte
    {
        SSID,
        PASS,
        ALL
    }

    public enum _DXDCNET_CONFIG_DATA_STA : byte
    {
        OFF,
        ON
    }

    public enum _DXDCNET_CONFIG_DATA_FIREWALL : byte
    {
        OFF,
        ON
    }

    public enum _DXDCNET_LOCO_DIRECTION : byte
    {
        T_LOCO_DIRECTION_R,
        T_LOCO_DIRECTION_F
    }

    public enum _DXDCNET_SPEED_MODE : byte
    {
        T_SPEED_MODE_14,
        T_SPEED_MODE_28,
        T_SPEED_MODE_128
    }

    /// <summary>
    /// The first three groups are 0 to 2. T_FUNCTION_GROUP_4 restarts at 152, so groups 5 to 8 are
    /// 153 to 156.
    /// </summary>
    public enum _DXDCNET_FUNCTION_GROUP : byte
    {
        T_FUNCTION_GROUP_1,
        T_FUNCTION_GROUP_2,
        T_FUNCTION_GROUP_3,
        T_FUNCTION_GROUP_4 = 152,
        T_FUNCTION_GROUP_5,
        T_FUNCTION_GROUP_6,
        T_FUNCTION_GROUP_7,
        T_FUNCTION_GROUP_8
    }
}
