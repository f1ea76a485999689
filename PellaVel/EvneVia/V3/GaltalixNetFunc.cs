/*
 * Builds and reads fixed-layout communication packets. Every packet starts with two 0xFF header
 * bytes. Byte 2 packs a device type in its high nibble and a length in its low nibble, byte 3
 * holds a device address and byte 4 a command code, and VerifyData puts an XOR checksum in the
 * last byte. GaltalixNet_Packet owns the Data array and these header fields, while each derived
 * class fixes a total size through a base constructor and maps its own bit fields onto bytes 5
 * onward. Building constructors set the header and payload fields first and call VerifyData last,
 * so the checksum covers the final bytes. Constructors that take an existing packet reuse that
 * packet's array, so a generic received packet can be re-read through a typed view.
 */
using System;
using System.Text;

namespace EvneVia.V3
{
    #region 通讯包结构
    /// <summary>
    /// Holds the raw packet bytes and the header fields shared by every derived packet; derived
    /// classes only add accessors for bytes 5 and up.
    /// </summary>
    public class GaltalixNet_Packet
    {
        /// <summary>
        /// The whole packet, header and checksum included. All properties read and write this array
        /// directly, so replacing it, as the wrapping constructors do, changes what every accessor
        /// sees. Accessors are not checked against the array's length, so one that reaches past the
        /// end throws IndexOutOfRangeException.
        /// </summary>
        public byte[] Data;
        /// <summary>
        /// 定义空白数据包
        /// </summary>
        /// <param name="size">空数据包总长度</param>
        public GaltalixNet_Packet(int size)
        {
            Data = new byte[size];
            Data[0] = 0xFF;
            Data[1] = 0xFF;
            // The length nibble counts every byte after the two header bytes, checksum included,
            // so a 9-byte packet stores 7. Packet_Length rejects values of 16 or more, so a size
            // above 17 throws here, and sizes below 5 leave the nibble at zero.
            if (size >= 5) Packet_Length = size - 2;//len计数除去header(FFFF),除去所有 XOR
        }
        /// <summary>
        /// 定义参考数据包
        /// </summary>
        public GaltalixNet_Packet()
        {
            // Gives the same bytes as the sized constructor called with 16: the header is set, the
            // length nibble is 14 and everything else is zero.
            Data = new byte[16];
            Data[0] = 0xFF;
            Data[1] = 0xFF;//长度字节置默认值
            Packet_Length = 14;
        }
        /// <summary>
        /// 包含数据包
        /// </summary>
        /// <param name="packet"></param>
        public GaltalixNet_Packet(GaltalixNet_Packet packet)
        {
            // Shares the other packet's array instead of copying it, so writes through either
            // object are visible in both.
            Data = packet.Data;
        }
        /// <summary>
        /// 获取设备类型
        /// </summary>
        public _DXDCNET_DEVICE_TYPE Device_Type
        {
            // Takes the high nibble of byte 2, so 0x97 gives device type 9.
            get { return (_DXDCNET_DEVICE_TYPE)(byte)((Data[2] & 0xF0) >> 4); }
            set
            {
                // Clears the high nibble while keeping the length nibble, then ORs in the new
                // type, so length 7 with type 3 gives 0x37. A type of 16 or more shifts past eight
                // bits and Convert.ToByte throws OverflowException.
                Data[2] = (Convert.ToByte(Data[2] & 0x0F));
                Data[2] = Convert.ToByte(Data[2] | (Convert.ToByte(value) << 4));
            }
        }
        /// <summary>
        /// 获取数据包命令
        /// </summary>
        public _DXDCNET_COMMAND_TYPE Command_Type
        {
            // Byte 4 is cast straight to the enum without validation, so undefined codes come
            // through as plain numbers.
            get { return (_DXDCNET_COMMAND_TYPE)(Data[4]); }
            set { Data[4] = (byte)(value); }
        }
        /// <summary>
        /// 获取设备地址
        /// </summary>
        public byte Device_Address { get => Data[3]; set => Data[3] = value; }
        /// <summary>
        /// 获取包长度
        /// </summary>
        public int Packet_Length
        {
            // Low nibble of byte 2, in the range 0..15.
            get { return Data[2] & 0x0F; }
            set {
                // Values from 16 up throw ArgumentOutOfRangeException, and negative values make
                // Convert.ToByte throw OverflowException. Because the device-type nibble is kept,
                // type and length can be set in either order.
                if (value < 16)
                {
                    Data[2] = Convert.ToByte(Data[2] & 0xF0);
                    Data[2] = Convert.ToByte(Data[2] | Convert.ToByte(value));
                }
                else
                    throw new ArgumentOutOfRangeException("value");
            }
        }
        /// <summary>
        /// 数据包包含数据CRC
        /// </summary>
        public void VerifyData()
        {
            // Writes the checksum rather than checking it. The XOR of every byte from index 0 up
            // to the one before the last goes into the last byte, and packets of five bytes or
            // fewer are left untouched. The two 0xFF header bytes cancel, so FF FF 14 01 02 xx
            // gets 0x14^0x01^0x02 = 0x17 in its last byte. Any field change after this call leaves
            // the checksum stale.
            if (Data.Length <= 5) return;
            byte xor = Data[0];
            for (int n = 1; n < Data.Length - 1; n++)
            {
                xor ^= Data[n];
            }
            Data[Data.Length - 1] = xor;
        }
        public override string ToString()
        {
            string str = "";
            // Only accessory control and booster power commands get a readable prefix, built by
            // re-reading this same array through the typed wrappers. Every command ends with the
            // bracketed hex dump.
            switch (Command_Type)
            {
                case _DXDCNET_COMMAND_TYPE.T_COMMAND_ACCESSORY_CONTROL:
                    enpkgAccessoryControl accessory = new enpkgAccessoryControl(this);
                    str += "附件控制-模块：" + accessory.Device_Address.ToString() + "-端口：" + accessory.Target_Address.ToString() + "-状态：" + accessory.Is_Open.ToString() + "-方向：" + accessory.Is_Left.ToString();
                    break;
                case _DXDCNET_COMMAND_TYPE.T_COMMAND_BOOSTERPOWER:
                    // Reads the address and OUTPUT_V through an enpkgTrackPower object constructed
                    // from this packet.
                    enpkgTrackPower power = new enpkgTrackPower(this);
                    str += "电源控制-模块：" + power.Device_Address.ToString() + "-状态" + power.OUTPUT_V.ToString();
                    break;
            }
            str += "[";
            str += ToDataString();

            return str + "]";
        }
        /// <summary>
        /// Writes two uppercase hex digits per byte, with single spaces between them and none at
        /// either end, so bytes 0xFF and 0x0A give "FF 0A".
        /// </summary>
        public string ToDataString()
        {
            string str = "";
            for (int n = 0; n < Data.Length; n++)
            {
                // The separator is added only once the string already holds a byte, so the first
                // byte has no leading space.
                str += (str != "" ? " " : "") + Data[n].ToString("X2");
            }
            return str;
        }
    }
    #endregion
    #region 通讯包类-附件控制器
    //附件控制器控制数据包
    public class enpkgAccessoryControl : GaltalixNet_Packet
    {
        /// <summary>
        /// Builds a 9-byte command with length nibble 7. The address goes in byte 3, the target in
        /// bytes 5–6, the flags in byte 7 and the checksum in byte 8. Every field is set before
        /// VerifyData so the checksum covers all of them.
        /// </summary>
        public enpkgAccessoryControl(byte address, ushort target_address, bool isopen, bool isleft) : base(9)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_ACCESSORY_CONTROL;
            Device_Address = address;
            //byte 5~6   Accessory Decoder Address  Accessor 通道地址
            //byte 7 ?7   Accessory flag  附件控制开关 ON/OFF
            //6:0  Index of Cantrol part  控制通道的方向
            Target_Address = target_address;
            Is_Open = isopen;
            Is_Left = isleft;
            VerifyData();
        }
        /// <summary>
        /// Empty 9-byte packet with only the header and length set. Type, command and fields stay
        /// zero until assigned, and VerifyData has to run after they are.
        /// </summary>
        public enpkgAccessoryControl() : base(9) { }
        /// <summary>
        /// View over a received packet that shares its array.
        /// </summary>
        public enpkgAccessoryControl(GaltalixNet_Packet packet) : base(packet) { }

        public ushort Target_Address
        {
            // Reads a little-endian value with byte 5 low and byte 6 high, bit 7 of byte 6 masked
            // off. For example, 300 is stored as 0x2C, 0x01 and reads back as 1*256+44 = 300.
            get { return Convert.ToUInt16((Data[6] & 0x7F) * 256 + Data[5]); }
            set
            {
                // The setter writes all eight bits of the high byte while the getter reads only
                // seven, so only values up to 0x7FFF read back unchanged.
                Data[5] = Convert.ToByte(value % 256);
                Data[6] = Convert.ToByte(value / 256);
            }
        }
        public bool Is_Open {
            // Uses bit 7 of byte 7. The setter touches only that bit, so Is_Left keeps its value.
            get { return ((Data[7] & 0x80) > 0); }
            set {
                if (value) Data[7] |= 0x80;
                else Data[7] &= 0x7F;
            }
        }
        public bool Is_Left {
            // Uses bit 6 of byte 7, cleared with mask 0xBF so that bit 7 survives.
            get { return ((Data[7] & 0x40) > 0); }
            set
            {
                if (value) Data[7] |= 0x40;
                else Data[7] &= 0xBF;
            }
        }
    }


    #endregion
    #region 通讯包类-dccBooster
    /// <summary>
    /// 7-byte packet with length nibble 5, one alarm byte at index 5 and the checksum at index 6.
    /// </summary>
    public class enpkgBoosterAlarm : GaltalixNet_Packet
    {
        public enpkgBoosterAlarm(byte address, byte alarm) : base(7)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_BOOSTER;
            Device_Address = address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_BOOSTERALARM;
            Alarm = alarm;
            VerifyData();
        }
        public enpkgBoosterAlarm() : base(7) { }
        /// <summary>
        /// base(7) allocates a fresh array that is then replaced by the received packet's array.
        /// The view therefore takes the received packet's size and shares its bytes.
        /// </summary>
        public enpkgBoosterAlarm(GaltalixNet_Packet packet) : base(7)
        {
            Data = packet.Data;
        }
        public byte Alarm
        {
            get { return Data[5]; }
            set { Data[5] = value; }
        }
    }
    public class enpkgBoosterPowerDC : GaltalixNet_Packet
    {
        /// <summary>
        /// Forces OUTPUT_MODE to DC whatever the inputs are. The flag setters share byte 6 but each
        /// changes only its own bit, so their order does not matter. The voltage goes raw into byte
        /// 7 and the checksum into byte 8.
        /// </summary>
        public enpkgBoosterPowerDC(byte address, byte target_address, _DXDCNET_BOOSTER_POWER power, _DXDCNET_BOOSTER_DC_DIRECTION direction, _DXDCNET_BOOSTER_AUTO_REPORT report, byte voltage) : base(9)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_BOOSTERPOWER_DC;
            Target_Address = target_address;
            POWER = power;
            OUTPUT_MODE = _DXDCNET_BOOSTER_OUTPUT_MODE.V_DC;
            DC_DIRECTION = direction;
            AUTO_REPORT = report;
            VOLTAGE = voltage;
            VerifyData();
        }
        public enpkgBoosterPowerDC() : base(9) { }
        public enpkgBoosterPowerDC(GaltalixNet_Packet pkg) : base(9)
        {
            Data = pkg.Data;
        }
        public byte Target_Address
        {
            // Only the low seven bits of byte 5 hold the target. The setter keeps bit 7 of the
            // byte and drops bit 7 of the value, so 0x85 is stored as 5.
            get { return (byte)(Data[5] & 0x7F); }
            set
            {
                Data[5] = (byte)(Data[5] & 0x80);
                Data[5] = (byte)(Data[5] | value & 0x7F);
            }
        }
        /// <summary>
        /// 供电开关状态字节 0：关闭 1：开启
        /// </summary>
        public _DXDCNET_BOOSTER_POWER POWER
        {
            // Byte 6 flag layout: bit 7 is power, bit 6 is output mode (set for DC), bit 5 is DC
            // direction (set for positive) and bit 4 is auto report. This class never touches bits
            // 3..0.
            get { return (Data[6] & 0x80) == 0x80 ? _DXDCNET_BOOSTER_POWER.ON : _DXDCNET_BOOSTER_POWER.OFF; }
            set { if (value == _DXDCNET_BOOSTER_POWER.ON) Data[6] |= 0x80; else Data[6] &= 0x7F; }
        }
        /// <summary>
        /// 输出模式设置字节 0：DCC 1：DC
        /// </summary>
        public _DXDCNET_BOOSTER_OUTPUT_MODE OUTPUT_MODE
        {
            get { return (Data[6] & 0x40) == 0x40 ? _DXDCNET_BOOSTER_OUTPUT_MODE.V_DC : _DXDCNET_BOOSTER_OUTPUT_MODE.V_DCC; }
            set
            {
                // Mask 0xBF clears only bit 6, and any value other than V_DCC sets it.
                if (value == _DXDCNET_BOOSTER_OUTPUT_MODE.V_DCC) Data[6] &= 0xBF;
                else Data[6] |= 0x40;
            }
        }
        /// <summary>
        /// 输出根据DC时的规定码 0：负 1：正
        /// </summary>
        public _DXDCNET_BOOSTER_DC_DIRECTION DC_DIRECTION
        {
            get { return (Data[6] & 0x20) == 0x20 ? _DXDCNET_BOOSTER_DC_DIRECTION.POSITIVE : _DXDCNET_BOOSTER_DC_DIRECTION.NEGATIVE; }
            set { if (value == _DXDCNET_BOOSTER_DC_DIRECTION.POSITIVE) Data[6] |= 0x20; else Data[6] &= 0xDF; }

        }
        /// <summary>
        /// 自动回报字节 0 ：关闭 1：开启
        /// </summary>
        public _DXDCNET_BOOSTER_AUTO_REPORT AUTO_REPORT
        {
            get { return (Data[6] & 0x10) == 0x10 ? _DXDCNET_BOOSTER_AUTO_REPORT.ON : _DXDCNET_BOOSTER_AUTO_REPORT.OFF; }
            set { if (value == _DXDCNET_BOOSTER_AUTO_REPORT.ON) Data[6] |= 0x10; else Data[6] &= 0xEF; }
        }
        public byte VOLTAGE
        {
            // Raw voltage byte, with no scaling applied here.
            get { return Data[7]; }
            set { Data[7] = value; }
        }
    }

    public class enpkgBoosterPowerDCC:GaltalixNet_Packet
    {
        /// <summary>
        /// Uses the same layout as the DC power packet, except that bit 5 of byte 6 is not set and
        /// OUTPUT_MODE is forced to DCC. This overload writes an _DXDCNET_BOOSTER_OUTPUT_V value
        /// into byte 7.
        /// </summary>
        public enpkgBoosterPowerDCC(byte address, byte target_address, _DXDCNET_BOOSTER_POWER power, _DXDCNET_BOOSTER_AUTO_REPORT report, _DXDCNET_BOOSTER_OUTPUT_V output) : base(9)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_BOOSTERPOWER;
            Target_Address = target_address;
            POWER = power;
            OUTPUT_MODE = _DXDCNET_BOOSTER_OUTPUT_MODE.V_DCC;
            AUTO_REPORT = report;
            OUTPUT_V = output;
            VerifyData();
        }
        /// <summary>
        /// Differs from the previous constructor only in writing byte 7 through OutVoltage, so any
        /// raw byte can be sent.
        /// </summary>
        public enpkgBoosterPowerDCC(byte address, byte target_address, _DXDCNET_BOOSTER_POWER power, _DXDCNET_BOOSTER_AUTO_REPORT report, byte output) : base(9)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_BOOSTERPOWER;
            Target_Address = target_address;
            POWER = power;
            OUTPUT_MODE = _DXDCNET_BOOSTER_OUTPUT_MODE.V_DCC;
            AUTO_REPORT = report;
            OutVoltage = output;
            VerifyData();
        }
        public enpkgBoosterPowerDCC() : base(9) { }
        /// <summary>
        /// As in the alarm view, the fresh 9-byte array from base is replaced by the received
        /// array.
        /// </summary>
        public enpkgBoosterPowerDCC(GaltalixNet_Packet pkg) : base(9)
        {
            Data = pkg.Data;
        }
        public byte Target_Address
        {
            get { return (byte)(Data[5] & 0x7F); }
            set
            {
                Data[5] = (byte)(Data[5] & 0x80);
                Data[5] = (byte)(Data[5] | value & 0x7F);
            }
        }
        /// <summary>
        /// 供电开关状态字节 0：关闭 1：开启
        /// </summary>
        public _DXDCNET_BOOSTER_POWER POWER
        {
            get
            {
                if ((Data[6] & 0x80) == 0x80)
                {
                    return _DXDCNET_BOOSTER_POWER.ON;
                }
                else
                {
                    return _DXDCNET_BOOSTER_POWER.OFF;
                }
            }
            set { if (value == _DXDCNET_BOOSTER_POWER.ON) Data[6] |= 0x80; else Data[6] &= 0x7F; }
        }
        /// <summary>
        /// 输出模式设置字节 0：DCC 1：DC
        /// </summary>
        public _DXDCNET_BOOSTER_OUTPUT_MODE OUTPUT_MODE
        {
            get { if ((Data[6] & 0x40) == 0x40) { return _DXDCNET_BOOSTER_OUTPUT_MODE.V_DC; } else { return _DXDCNET_BOOSTER_OUTPUT_MODE.V_DCC; } }
            set
            {
                if (value == _DXDCNET_BOOSTER_OUTPUT_MODE.V_DCC) Data[6] &= 0xBF;
                else Data[6] |= 0x40;
            }
        }
        /// <summary>
        /// 自动回报字节 0 ：关闭 1：开启
        /// </summary>
        public _DXDCNET_BOOSTER_AUTO_REPORT AUTO_REPORT
        {
            get { if ((Data[6] & 0x10) == 0x10) { return _DXDCNET_BOOSTER_AUTO_REPORT.ON; } else { return _DXDCNET_BOOSTER_AUTO_REPORT.OFF; } }
            set { if (value == _DXDCNET_BOOSTER_AUTO_REPORT.ON) Data[6] |= 0x10; else Data[6] &= 0xEF; }
        }
        /// <summary>
        /// DCC输出电压为12V/24V档位 2： 12V 3：24V 5：不变
        /// </summary>

        public _DXDCNET_BOOSTER_OUTPUT_V OUTPUT_V
        {
            // OUTPUT_V and OutVoltage are two views of byte 7, so writing one changes what the
            // other returns. The enum cast accepts any byte, whether or not it matches a defined
            // member.
            get { return (_DXDCNET_BOOSTER_OUTPUT_V)Data[7]; }
            set
            {
                Data[7] = (byte)value;
            }
        }
        public byte OutVoltage
        {
            get
            {
                return Data[7];
            }
            set { Data[7] = value; }
        }
    }
    #endregion
    #region 通讯包类-dccConfigRegulator
    public class enpkgDccPacket : GaltalixNet_Packet
    {
        /// <summary>
        /// Passes no size to the base, so the parameterless base constructor first builds a 16-byte
        /// array that is then replaced. The new array holds header, type, address and command in
        /// bytes 0–4, the payload in bytes 5..length+4 and the checksum last. For example, length 3
        /// gives a 9-byte array, length nibble 7, payload in bytes 5–7 and checksum in byte 8.
        /// </summary>
        public enpkgDccPacket(byte device_address, int length, byte[] packet)
        {
            Data = new byte[length + 6];
            Data[0] = 0xFF;
            Data[1] = 0xFF;//长度字节置默认值
            // The nibble stores length+4. It is capped at 15, so a length above 11 throws
            // ArgumentOutOfRangeException, and a length of 0 leaves the nibble at zero.
            if (length > 0) Packet_Length = length + 6 - 2;//len计数除去header(FFFF),除去所有 XOR
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = device_address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_DCC_PACKET;
            // Must come after Packet_Length is set, because the DCCPacket setter sizes its copy
            // from that nibble.
            DCCPacket = packet;
            VerifyData();
        }
        public byte[] DCCPacket {
            get
            {
                // Derives the payload size back from the nibble as Packet_Length - 4, then copies
                // bytes 5 up to Packet_Length inclusive. Length nibble 7 returns bytes 5, 6 and 7.
                byte[] result = new byte[Packet_Length + 2 - 6];
                for (int n = 5; n < Packet_Length + 1; n++)
                {
                    result[n - 5] = Data[n];
                }
                return result;
            }
            set
            {
                // Arrays whose length differs from Packet_Length - 4 are ignored without error,
                // which leaves the payload bytes as they were.
                if (value.Length == Packet_Length + 2 -6)
                {

                    for (int n = 5; n < Packet_Length + 1; n++)
                    {
                        Data[n] = value[n - 5];
                    }
                }
            }
        }
    }
    #endregion
    #region 通讯包类-DccConfigMonitor 数据包
    public class enpkgDeviceDownload : GaltalixNet_Packet
    {
        /// <summary>
        /// Builds a 16-byte request with length nibble 14. Byte 5 is shared by AutoUpdate (bit 7),
        /// DownloadType (bits 6..4) and the top four bits of UserID (bits 3..0). Bytes 6–8 hold the
        /// rest of UserID, bytes 9–14 the six key characters and byte 15 the checksum.
        /// </summary>
        public enpkgDeviceDownload(byte address, _DXDCNET_CONFIG_FILE download_type, uint userid,string key) : base(16)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_DEVICE_DOWNLOAD;
            Device_Address = address;
            DownloadType = download_type;
            UserID = userid;
            Key = key;
            VerifyData();
        }
        /// <summary>
        /// Each byte-5 setter masks out only its own bits, so setting AutoUpdate before
        /// DownloadType and UserID loses nothing.
        /// </summary>
        public enpkgDeviceDownload(byte address, _DXDCNET_CONFIG_FILE download_type, uint userid,string key,bool update) : base(16)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_DEVICE_DOWNLOAD;
            Device_Address = address;
            AutoUpdate = update;
            DownloadType = download_type;
           
            UserID = userid;
            Key = key;
            VerifyData();
        }
        public enpkgDeviceDownload() : base(16) { }
        public _DXDCNET_CONFIG_FILE DownloadType
        {
            // Reads bits 6..4 of byte 5, in the range 0..7.
            get { return (_DXDCNET_CONFIG_FILE)(byte)((Data[5] & 0x70) >> 4); }
            set
            {
                Data[5] &= 0x8f;
                // Mask 0x8F keeps bit 7 and the low nibble. The value is shifted and masked to
                // three bits, so 9 is stored as 1.
                Data[5] |= (byte)(((byte)value << 4) & 0x70);
            }
        }
        public bool AutoUpdate
        {
            get { return ((Data[5] & 0x80) == 0x80); }
            set
            {
                if (value) Data[5] |=  0x80;
                else Data[5] &= 0x7F;
            }
        }
        public uint UserID
        {
            // Reads a big-endian 28-bit number from the low nibble of byte 5 and bytes 6–8. For
            // example, 0x01234567 is stored as nibble 0x1 and bytes 0x23, 0x45, 0x67, and it reads
            // back unchanged.
            get { return ((uint)(Data[5] & 0x0F) * (uint)16777216) + (uint)(Data[6] * 65536) + (uint)(Data[7] * 256) + (uint)(Data[8]); }
            set
            {
                // Clearing only the low nibble keeps AutoUpdate and DownloadType.
                Data[5] &= 0xF0;
                // Bits above the 28th are dropped by the 0x0F mask, so 0x11234567 reads back as
                // 0x01234567.
                Data[5] |= (byte)(value / 16777216 & 0x0F);
                Data[6] = (byte)(value % 16777216 / 65536);
                Data[7] = (byte)(value % 65536 / 256);
                Data[8] = (byte)(value % 256);
            }
        }
        /// <summary>
        /// KEY属性用于6个字符下载验证,字符范围0~9和A~Z
        /// </summary>
        public string Key
        {
            get {
                // Decodes bytes 9–14 as ASCII, one character per byte.
                byte[] keys = new byte[6];
                keys[0] = Data[9];
                keys[1] = Data[10];
                keys[2] = Data[11];
                keys[3] = Data[12];
                keys[4] = Data[13];
                keys[5] = Data[14];
                return Encoding.ASCII.GetString(keys);
            }
            set {
                //取得字符串的byte[]表示
                byte[] keys = Encoding.ASCII.GetBytes(value);
                // Writes only input that encodes to exactly six ASCII bytes. Any other length
                // leaves bytes 9–14 unchanged.
                if (keys.Length == 6)
                {
                    Data[9] = keys[0];
                    Data[10] = keys[1];
                    Data[11] = keys[2];
                    Data[12] = keys[3];
                    Data[13] = keys[4];
                    Data[14] = keys[5];
                }
            }
        }
    }
    #endregion
    #region 通讯包类-设备反馈 数据包 备用
    /// <summary>
    /// Read-only decoder for status reports. Bytes 5–11 mean different things depending on the
    /// reporting device, so several property groups read the same bytes with different conversions,
    /// and the caller has to pick the group that fits the sender.
    /// </summary>
    public class enpkgDeviceFeedback : GaltalixNet_Packet
    {
        /// <summary>
        /// Fills only the header fields and the checksum of a 13-byte packet, leaving bytes 5–11 at
        /// zero.
        /// </summary>
        public enpkgDeviceFeedback(_DXDCNET_DEVICE_TYPE source_type, byte source_address, byte car_address, ushort car_position, byte car_charge) : base(13)
        {
            //文档未进行规定
            Device_Type = source_type;
            Device_Address = source_address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_NETDEVICE_STATUS;
            VerifyData();
        }
        public enpkgDeviceFeedback() : base(13) { }
        /// <summary>
        /// Replaces the fresh 13-byte array with the received one, so the properties read whatever
        /// length that packet has. On a shorter packet, the properties that reach past its end
        /// throw IndexOutOfRangeException.
        /// </summary>
        public enpkgDeviceFeedback(GaltalixNet_Packet packet) : base(13)
        {
            Data = packet.Data;
        }
        /// <summary>
        /// 忙碌状态 0：空闲 1：忙碌
        /// </summary>
        public bool IsBusy
        {
            get
            {
                // Tests bit 0 of byte 5 only; ControllerVoltageSet returns the same byte whole.
                return (Data[5] & 0x01) == 0x01;
            }
        }
        public byte ControllerVoltageSet
        {
            get { return Data[5]; }
        }
        public double ControllerVoltageOut
        {
            // Formula turns the raw bytes into the returned numbers; this class does no scaling
            // itself.
            get { return Formula.DataToVoltage(Data[6]); }
        }
        public double ControllerVoltageIn
        {
            get { return Formula.DataToVoltage(Data[7]); }
        }
        public double ControllerCurrentOut
        {
            get { return Formula.DataToAmp(Data[8]); }
        }
        public double ControllerTemperature
        {
            get { return Formula.DataToTemperature(Data[9]); }
        }
        public byte ControllerAlarm
        {
            get { return Data[10]; }
        }

        #region V2 DCC1003 都是只读;
        /// <summary>
        /// The V2 groups below reuse bytes 5–8 with the V2 conversions, so the same byte can be
        /// read as voltage or as current depending on the property chosen.
        /// </summary>
        public double DCC1003V12
        {
            get {
                //WORD 5 5：电压档位 (当前设置的输出档位VOp)。 6~0：控制器输出电压。
                return Formula.DataToVoltageV2(Data[5]);
            }
        }
        public double DCC1003A12
        {
            get {
                //WORD 6 7：电流保护状态。 6~0：当前输出电流（Aop）。
                return Formula.DataToAmpV2(Data[6]);
            }
        }
        public double DCC1003V24
        {
            get {
                //WORD 7 7：G.L.I 状态 6~0：控制器输入电压
                return Formula.DataToVoltageV2(Data[7]);
            }
        }
        public double DCC1003A24
        {
            get {
                //WORD 8 7：轨道上是否有停车（10Kohm） 6~0：控制器温度（℃）
                return Formula.DataToAmpV2(Data[8]);
            }
        }
        #endregion

        #region V2 DXDCNET PowerDC
        public double DXDCNET_V
        {
            get {
                //WORD 5 3~0：设置输出电压
                return Formula.DataToVoltageV2(Data[5]);
            }
        }
        public double DXDCNET_A
        {
            get {
                //WORD 6 7：报警状态(过压) 6~0：当前输出电流（Aop）
                return Formula.DataToAmpV2(Data[6]);
            }
        }
        public double TRACK_V
        {
            get {
                //WORD 7 7：G.L.I 状态 (轨道存在车辆) 6~0：控制器输入电压。
                return Formula.DataToVoltageV2(Data[7]);
            }
        }
        public double TRACK_A
        {
            get {
                //WORD 8 7：控制器电源开关状态 6~0：控制器温度（℃）
                return Formula.DataToAmpV2(Data[8]);
            }
        }
        #endregion

        #region V2 SUB BOOSTER
        public double BOOSTER_SET_V
        {
            get {
                //WORD 5 3~0：设置输出电压
                return Formula.DataToVoltageV2(Data[5]);
            }
        }
        public double BOOSTER_OUT_V
        {
            get {
                //WORD 6 6~0：当前输出电压（Vop）
                return Formula.DataToVoltageV2(Data[6]);
            }
        }
        public double BOOSTER_OUT_A
        {
            get {
                //WORD 7 7：G.L.I 状态 (轨道存在车辆) 6~0：控制器输入电压。
                return Formula.DataToAmpV2(Data[7]);
            }
        }
        public double BOOSTER_TEMP
        {
            get {
                //WORD 8 7：控制器电源开关状态 6~0：控制器温度（℃）
                return Formula.DataToTemperature(Data[8]);
            }
        }

        public _DXDCNET_BOOSTER_POWER BOOSTER_ON
        {
            get {
                //WORD 11 7：电源开关 
                return ((Data[11] & 0x80) == 0x80 ? _DXDCNET_BOOSTER_POWER.ON : _DXDCNET_BOOSTER_POWER.OFF);
            }
        }
        public _DXDCNET_BOOSTER_OUTPUT_MODE BOOSTER_MODE
        {
            get {
                //WORD 11 6:输出模式
                return ((Data[11] & 0x40) == 0x40 ? _DXDCNET_BOOSTER_OUTPUT_MODE.V_DC : _DXDCNET_BOOSTER_OUTPUT_MODE.V_DCC);
            }
        }
        public _DXDCNET_BOOSTER_DC_DIRECTION BOOSTER_DC_DIR
        {
            get {
                //WORD 11 5：DC方向
                return ((Data[11] & 0x20) == 0x20 ? _DXDCNET_BOOSTER_DC_DIRECTION.POSITIVE : _DXDCNET_BOOSTER_DC_DIRECTION.NEGATIVE);
            }
        }
        public _DXDCNET_BOOSTER_AUTO_REPORT BOOSTER_AUTO_REPORT
        {
            get {
                //WORD 11 4：自动回报
                return ((Data[11] & 0x10) == 0x10 ? _DXDCNET_BOOSTER_AUTO_REPORT.ON : _DXDCNET_BOOSTER_AUTO_REPORT.OFF);
            }
        }

        public bool BOOSTER_V_ALARM
        {
            get {
                //WORD 11 2：电压报警点1I 
                return (Data[11] & 0x04) == 0x04;
            }
        }
        public bool BOOSTER_T_ALARM
        {
            get {
                //WORD 11 1：温度报警点2I
                return (Data[11] & 0x02) == 0x02;
            }
        }
        public bool BOOSTER_A_ALARM
        {
            get {
                //WORD 11 0：电流报警点0I 
                return (Data[11] & 0x01) == 0x01;
            }
        }
        #endregion

        #region V2 Singal IR
        public double SIGNAL_SET_V {
            get {
                //WORD 5 3~0：设置输出电压
                return Formula.DataToVoltageV2(Data[5]);
            }
        }
        public double SIGNAL_OUT_V {
            get {
                //WORD 6 6~0：当前输出电压（Vop）
                return Formula.DataToVoltageV2(Data[6]);
            }
        }
        public double SIGNAL_OUT_A {
            get {
                //WORD 7 7：G.L.I 状态 (轨道存在车辆) 6~0：控制器输入电压。
                return Formula.DataToAmpV2(Data[7]);
            }
        }
        public string SINGAL_STATUS {
            get {
                //WORD 8~11 32位
                return Convert.ToString((Data[8] & 0xf0) >> 4, 2).PadLeft(4, '0') + "_" +
                        Convert.ToString(Data[8] & 0x0f, 2).PadLeft(4, '0') + "_" +
                        Convert.ToString((Data[9] & 0xf0) >> 4, 2).PadLeft(4, '0') + "_" +
                        Convert.ToString(Data[9] & 0x0f, 2).PadLeft(4, '0') + "_" +
                        Convert.ToString((Data[10] & 0xf0) >> 4, 2).PadLeft(4, '0') + "_" +
                        Convert.ToString(Data[10] & 0x0f, 2).PadLeft(4, '0') + "_" +
                        Convert.ToString((Data[11] & 0xf0) >> 4, 2).PadLeft(4, '0') + "_" +
                        Convert.ToString(Data[11] & 0x0f, 2).PadLeft(4, '0') + "(1)";

            }
        }
        #endregion

        #region V2 Switch
        public double SWITCH_SET_V {
            get {
                //WORD 5 3~0：设置输出电压
                return Formula.DataToVoltageV2(Data[5]);
            }
        }
        public double SWITCH_OUT_V {
            get {
                //WORD 6 6~0：当前输出电压（Vop）
                return Formula.DataToVoltageV2(Data[6]);
            }
        }
        public double SWITCH_OUT_A {
            get {
                //WORD 7 7：G.L.I 状态 (轨道存在车辆) 6~0：控制器输入电压。
                return Formula.DataToAmpV2(Data[7]);
            }
        }

        /// <summary>
        /// Overlaps BLOCK_STATUS: byte 8 is returned alone here and as the high byte there.
        /// </summary>
        public byte SWITCH_STATUS{
            get
            {
                //WORD 8
                return Data[8];
            }
        }
        public ushort BLOCK_STATUS { 
            get
            {
                //WORD 8.9
                return (ushort)((Data[8] << 8) + Data[9]);
            }
        }

        #endregion

        #region V2 IR 4

        public double IR_SET_V {
            get {
                //WORD 5 3~0：设置输出电压
                return Formula.DataToVoltageV2(Data[5]);
            }
        }
        public double IR_OUT_V {
            get {
                //WORD 6 6~0：当前输出电压（Vop）
                return Formula.DataToVoltageV2(Data[6]);
            }
        }
        public double IR_OUT_A {
            get {
                //WORD 7 7：G.L.I 状态 (轨道存在车辆) 6~0：控制器输入电压。
                return Formula.DataToAmpV2(Data[7]);
            }
        }

        public uint IR_STATUS {
            get
            {
                //WORD 8~11
                return ((uint)Data[8] << 24) + ((uint)Data[9] << 16) + ((uint)Data[10] << 8) + Data[11];
            }
        }

        #endregion
    }
    #endregion

    #region 通讯包类-LocoBlock
    public class enpkgLocoBlock : GaltalixNet_Packet
    {
        /// <summary>
        /// Fills only the 13-byte header and the checksum. The properties of this class have no
        /// setters, so the content bytes of a packet built this way stay zero.
        /// </summary>
        public enpkgLocoBlock(byte source_address, byte car_address, ushort car_position, byte car_charge) : base(13)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_FEEDBACK;
            Device_Address = source_address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_BLOCK;
            VerifyData();
        }
        public enpkgLocoBlock() : base(13) { }
        /// <summary>
        /// Shares the received array without resizing it, so properties that reach byte 11 need a
        /// packet at least 12 bytes long.
        /// </summary>
        public enpkgLocoBlock(GaltalixNet_Packet packet) : base(packet) { }
        public byte Port_Index
        {
            // In byte 5, the low nibble is the port index and bits 7..4 are the four flags below.
            get { return Convert.ToByte(Data[5] & 0xF); }
        }
        public bool Is_Engross
        {
            get { return ((Data[5] & 0x80) > 0); }
        }
        public bool Is_Short
        {
            get { return ((Data[5] & 0x40) > 0); }
        }
        public bool Is_Direction_Flag
        {
            get { return ((Data[5] & 0x20) > 0); }
        }
        public bool Is_Speed_Flag
        {
            get { return ((Data[5] & 0x10) > 0); }
        }
        public _DXDCNET_LOCO_DIRECTION Loco_Direction
        {
            get {
                // In byte 8, bit 7 set means direction F and clear means R; bits 6..0 are
                // Loco_Speed.
                return (Data[8] & 0x80) > 0 ? _DXDCNET_LOCO_DIRECTION.T_LOCO_DIRECTION_F : _DXDCNET_LOCO_DIRECTION.T_LOCO_DIRECTION_R;
            }
        }
        public byte Loco_Speed
        {
            get { return Convert.ToByte(Data[8] & 0x7F); }
        }
        public byte Loco_Temperature
        {
            get { return Data[9]; }
        }
        public bool Is_LongAddress
        {
            get {
                // Bit 7 of byte 7 flags a long address, and Loco_Address ignores this bit.
                return ((Data[7] & 0x80) > 0);
            }
        }
        public UInt16 Loco_Address
        {
            // Reads a little-endian 15-bit address: Data[6] = 0x10 and Data[7] = 0x83 give the
            // long flag set and 3*256+16 = 784.
            get { return Convert.ToUInt16((Data[7] & 0x7F) * 256 + Data[6]); }
        }

        public UInt16 Loco_Ack_Address
        {
            // Same layout as Loco_Address, taken from bytes 10 and 11.
            get { return Convert.ToUInt16((Data[11] & 0x7F) * 256 + Data[10]); }
        }
    }
    #endregion

    #region 通讯包类-LocoControl
    public class enpkgLocoControlAck : GaltalixNet_Packet
    {
        /// <summary>
        /// 9-byte reply from the command station with address 0. It uses the same command code as
        /// enpkgLocoControlRequestAck, but the length nibble (7 here, 8 there) and the field
        /// positions differ.
        /// </summary>
        public enpkgLocoControlAck(bool long_address, ushort address, byte throttle) : base(9)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_COMMAND_STATION;
            Device_Address = 0;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_CONTROL_REQUEST_ACK;
            Is_Long_Address = long_address;
            Loco_Address = address;
            Throttle_Address = throttle;
            VerifyData();
        }
        public enpkgLocoControlAck() : base(9) { }
        public enpkgLocoControlAck(GaltalixNet_Packet packet) : base(packet) { }
        /// <summary>
        /// Unlike the request packets, the long-address flag is bit 7 of byte 5, the byte that also
        /// holds the high part of the address.
        /// </summary>
        public bool Is_Long_Address
        {
            get { return ((Data[5] & 0x80) > 0); }
            set
            {
                if (value) Data[5] |= 0x80;
                else Data[5] &= 0x7F;
            }
        }
        public UInt16 Loco_Address
        {
            get
            {
                // The long form puts bits 5..0 of byte 5 above byte 6, giving 14 bits; the short
                // form is bits 6..0 of byte 6. For example, 1000 is stored long as 0x83, 0xE8 and
                // reads back as 3*256+232 = 1000.
                return Is_Long_Address == true ? Convert.ToUInt16((Data[5] & 0x3F) * 256 + Data[6]) : Convert.ToUInt16((Data[6] & 0x7F));
            }
            set
            {
                // Branches on the flag already stored, so Is_Long_Address has to be set first, as
                // the constructor does. A short address keeps only seven bits, so 200 becomes 72.
                // The long branch rewrites byte 5 whole and sets bit 7 again.
                if (!Is_Long_Address)
                    Data[6] = Convert.ToByte(value % 256 & 0x7F);
                else
                {
                    Data[6] = Convert.ToByte(value % 256);
                    Data[5] = Convert.ToByte(value / 256 & 0x3F | 0x80);
                }
            }
        }
        public byte Throttle_Address
        {
            get { return Convert.ToByte(Data[7] & 0x7F); }
            // The setter writes all eight bits, but the getter returns only bits 6..0.
            set { Data[7] = value; }
        }
    }
    public class enpkgLocoControlRelease : GaltalixNet_Packet
    {
        /// <summary>
        /// 8-byte packet with the locomotive address in bytes 5–6 and the checksum in byte 7. The
        /// request and forced request packets use the same address layout.
        /// </summary>
        public enpkgLocoControlRelease(byte source_address, bool long_address, ushort address) : base(8)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = source_address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_CONTROL_RELEASE;
            Is_Long_Address = long_address;
            Loco_Address = address;
            VerifyData();
        }
        public enpkgLocoControlRelease() : base(8) { }
        public enpkgLocoControlRelease(GaltalixNet_Packet packet) : base(packet) { }
        public bool Is_Long_Address
        {
            // The long-address flag is bit 7 of byte 6, the byte that also holds the high part of
            // a long address.
            get { return ((Data[6] & 0x80) > 0); }
            set
            {
                if (value) Data[6] |= 0x80;
                else Data[6] &= 0x7F;
            }
        }
        public UInt16 Loco_Address
        {
            // The long form is byte 5 low plus bits 6..0 of byte 6 high; the short form is byte 5
            // alone. For example, long 1000 is stored as 0xE8, 0x83.
            get { return Is_Long_Address == true ? Convert.ToUInt16((Data[6] & 0x7F) * 256 + Data[5]) : Convert.ToUInt16(Data[5]); }
            set
            {
                // Depends on Is_Long_Address being set beforehand. The short branch keeps only the
                // low byte, so 300 becomes 44, and zeroes byte 6, which leaves the flag clear. The
                // long branch ORs 0x80 back into the high byte.
                if (!Is_Long_Address)
                {
                    Data[5] = Convert.ToByte(value % 256 & 0xFF);
                    Data[6] = 0;
                }
                else
                {
                    Data[5] = Convert.ToByte(value % 256);
                    Data[6] = Convert.ToByte(value / 256 | 0x80);
                }
            }
        }

    }
    public class enpkgLocoControlRequest : GaltalixNet_Packet
    {
        /// <summary>
        /// Uses the same 8-byte layout and address encoding as the release packet, with a different
        /// command code.
        /// </summary>
        public enpkgLocoControlRequest(byte source_address, bool long_address, ushort address) : base(8)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = source_address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_CONTROL_REQUEST;
            Is_Long_Address = long_address;
            Loco_Address = address;
            VerifyData();
        }
        public enpkgLocoControlRequest() : base(8) { }
        public enpkgLocoControlRequest(GaltalixNet_Packet packet) : base(packet) { }
        public bool Is_Long_Address
        {
            get { return ((Data[6] & 0x80) > 0); }
            set
            {
                if (value) Data[6] |= 0x80;
                else Data[6] &= 0x7F;
            }
        }
        public UInt16 Loco_Address
        {
            get { return Is_Long_Address == true ? Convert.ToUInt16((Data[6] & 0x7F) * 256 + Data[5]) : Convert.ToUInt16(Data[5]); }
            set
            {
                // Is_Long_Address has to be set first, since this setter branches on the stored
                // flag.
                if (!Is_Long_Address)
                {
                    Data[5] = Convert.ToByte(value % 256 & 0xFF);
                    Data[6] = 0;
                }
                else
                {
                    Data[5] = Convert.ToByte(value % 256);
                    Data[6] = Convert.ToByte(value / 256 | 0x80);
                }
            }
        }
    }
    public class enpkgLocoControlRequestAck : GaltalixNet_Packet
    {
        /// <summary>
        /// 10-byte reply with length nibble 8. The address sits in bytes 5–6, encoded as in the
        /// request packets; the target device type is in byte 7, the throttle address in byte 8 and
        /// the checksum in byte 9.
        /// </summary>
        public enpkgLocoControlRequestAck(bool long_address, ushort address, byte throttle) : base(10)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_COMMAND_STATION;
            Device_Address = 0;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_CONTROL_REQUEST_ACK;
            Is_Long_Address = long_address;
            Loco_Address = address;
            Throttle_Address = throttle;
            VerifyData();
        }
        public enpkgLocoControlRequestAck() : base(10) { }
        /// <summary>
        /// Replaces the fresh 10-byte array with the received one.
        /// </summary>
        public enpkgLocoControlRequestAck(GaltalixNet_Packet packet) : base(10)
        {
            Data = packet.Data;
        }
        public bool Is_Long_Address
        {
            get { return ((Data[6] & 0x80) > 0); }
            set
            {
                if (value) Data[6] |= 0x80;
                else Data[6] &= 0x7F;
            }
        }
        public UInt16 Loco_Address
        {
            get { return Is_Long_Address == true ? Convert.ToUInt16((Data[6] & 0x7F) * 256 + Data[5]) : Convert.ToUInt16(Data[5]); }
            set
            {
                if (!Is_Long_Address)
                {
                    Data[5] = Convert.ToByte(value % 256 & 0xFF);
                    Data[6] = 0;
                }
                else
                {
                    Data[5] = Convert.ToByte(value % 256);
                    Data[6] = Convert.ToByte(value / 256 | 0x80);
                }
            }
        }
        public _DXDCNET_DEVICE_TYPE Target_Device
        {
            // Reads the low nibble of byte 7; bits 7..4 are not read.
            get { return (_DXDCNET_DEVICE_TYPE)(Convert.ToByte(Data[7] & 0x0F)); }
        }
        public byte Throttle_Address
        {
            get { return Convert.ToByte(Data[8] & 0x7F); }
            set
            {
                // Keeps bit 7 of byte 8 and stores only seven bits of the value, so 0x85 becomes
                // 5.
                Data[8] = (byte)(Data[8] & 0x80);
                Data[8] = (byte)(Data[8] | value & 0x7F);
            }
        }
    }
    public class enpkgLocoControlRequestForce : GaltalixNet_Packet
    {
        /// <summary>
        /// Uses the same layout as the request packet with its own command code; this class has no
        /// constructor that wraps a received packet.
        /// </summary>
        public enpkgLocoControlRequestForce(byte source_address, bool long_address, ushort address) : base(8)
        {
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = source_address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_CONTROL_REQUEST_FORCE;
            Is_Long_Address = long_address;
            Loco_Address = address;
            VerifyData();
        }
        public enpkgLocoControlRequestForce() : base(8) { }
        public bool Is_Long_Address
        {
            get { return ((Data[6] & 0x80) > 0); }
            set
            {
                if (value) Data[6] |= 0x80;
                else Data[6] &= 0x7F;
            }
        }
        public UInt16 Loco_Address
        {
            get { return Is_Long_Address == true ? Convert.ToUInt16((Data[6] & 0x7F) * 256 + Data[5]) : Convert.ToUInt16(Data[5]); }
            set
            {
                // Same ordering rule as the other address setters: set Is_Long_Address first.
                if (!Is_Long_Address)
                {
                    Data[5] = Convert.ToByte(value % 256 & 0xFF);
                    Data[6] = 0;
                }
                else
                {
                    Data[5] = Convert.ToByte(value % 256);
                    Data[6] = Convert.ToByte(value / 256 | 0x80);
                }
            }
        }

    }
    #endregion
}
