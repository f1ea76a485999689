/*
 * Packet types for the command protocol, most of them subclasses of GaltalixNet_Packet that read
 * and write named fields at fixed positions in the inherited Data byte array, plus a Formula
 * helper that turns raw booster readings into voltage, current and temperature. Building
 * constructors fill the header (Device_Type, Device_Address, Command_Type), then the payload
 * fields, and call VerifyData only after every field is written. Wrapping constructors take a
 * received packet, either through the base packet constructor or by assigning its Data, and the
 * getters then decode that buffer. Several setters read other fields of the same buffer first, so
 * the order of assignments inside a constructor matters.
 */
using System;
using System.Net.Sockets;
namespace EvneVia
{
    namespace V3
    {
        /// <summary>
        ///基本封包解析類別
        /// </summary>
        public class enpkgLocoFunction : GaltalixNet_Packet
        {
            /// <summary>
            /// 控制指定的火車頭的功能
            /// </summary>
            /// <param name="source_address">指令來源設備的Address, 手持為MacToId, Station為0</param>
            /// <param name="long_address">設定是否為長位址</param>
            /// <param name="address">火車頭位址, 短位址為0 - 127, 長位址為128 - 10239</param>
            /// <param name="group">功能群組</param>
            /// <param name="function">功能數值p</param>
            public enpkgLocoFunction(byte source_address, bool long_address, ushort address, _DXDCNET_FUNCTION_GROUP group, bool[] function)
                : base(10)
            {
                // Header fields come first; every payload property of this class works on Data[5]
                // to Data[8].
                Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
                Device_Address = source_address;
                Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_CONTROL_FUNCTION;
                // Is_Long_Address must be set before Loco_Address, because the address setter
                // branches on the flag it reads back from Data[6]; the address setter then
                // rewrites Data[6] itself, keeping the flag only on the long branch.
                Is_Long_Address = long_address;
                Loco_Address = address;
                // Function_Group is assigned before Function because the Function setter writes
                // the F8 to F12 bits only when the group already stored in Data[7] is 2 or less.
                Function_Group = group;
                Function = function;
                // VerifyData is called after every field is in place, so it sees the final payload
                // bytes.
                VerifyData();
            }
            /// <summary>
            /// 控制指定的火車頭的功能
            /// </summary>
            public enpkgLocoFunction() : base(10) { }
            /// <summary>
            /// 控制指定的火車頭的功能
            /// </summary>
            /// <param name="packet">GaltalixNet_Packet的類型封包</param>
            public enpkgLocoFunction(GaltalixNet_Packet packet) : base(packet) { }

            /// <summary>
            /// 設定火車頭位址類型
            /// </summary>
            public bool Is_Long_Address
            {
                get
                {
                    // The long-address flag is bit 7 of Data[6]; the same byte carries the high
                    // part of a long address.
                    return Convert.ToBoolean(Data[6] & 0x80);
                }
                set
                {
                    // Only bit 7 changes; the low seven bits of Data[6] are kept.
                    if (value) Data[6] |= 0x80;
                    else Data[6] &= 0x7f;
                }
            }

            /// <summary>
            /// 設定火車頭位址
            /// </summary>
            public ushort Loco_Address
            {
                get
                {
                    // Long form takes the low seven bits of Data[6] as the high byte and Data[5]
                    // as the low byte, so 0x83 and 0xE8 give 3 * 256 + 232 = 1000; short form uses
                    // Data[5] alone.
                    if (Is_Long_Address) return Convert.ToUInt16((Data[6] & 0x7F) * 0x100 + Data[5]);
                    else return Convert.ToUInt16(Data[5]);
                }
                set
                {
                    // The form is read from the buffer, so the flag must already be set; assigning
                    // an address never changes which form is used.
                    if (!Is_Long_Address)
                    {
                        // Short form keeps only the low byte, so 300 becomes 44, and Data[6] is
                        // zeroed, which also leaves the long flag clear.
                        Data[5] = Convert.ToByte(value % 0x100 & 0xff);
                        Data[6] = 0;
                    }
                    else
                    {
                        // Long form splits the value: 1000 gives Data[5] = 232 and Data[6] = 3 |
                        // 0x80 = 0x83, setting the flag bit again.
                        Data[5] = Convert.ToByte(value % 0x100);
                        Data[6] = Convert.ToByte(value / 0x100 | 0x80);
                    }
                }
            }

            /// <summary>
            /// 設定F0-F12功能群組
            /// </summary>
            public _DXDCNET_FUNCTION_GROUP Function_Group
            {
                get
                {
                    // A raw Data[7] above 0x80 is returned as the group itself; otherwise the
                    // group sits in bits 6 and 7, so 0x45 reads as (0x40 >> 6) = 1 and exactly
                    // 0x80 reads as 2.
                    if (Data[7] > 0x80) return (_DXDCNET_FUNCTION_GROUP)Data[7];
                    else return (_DXDCNET_FUNCTION_GROUP)((Data[7] & 0xC0) >> 6);
                }
                set
                {
                    // Groups 0 to 2 are packed into bits 6 and 7 while the low six bits, which
                    // hold F8 to F12, are kept: group 1 over 0x15 gives 0x55. Any larger group
                    // replaces the whole byte.
                    if ((byte)value <= 2)
                    {
                        Data[7] &= 0x3f;
                        Data[7] |= Convert.ToByte((Convert.ToByte(value) << 6));
                    }
                    else
                    {
                        byte data = Convert.ToByte(value);
                        Data[7] = data;
                    }
                }
            }

            /// <summary>
            /// 設定功能值, 使用true或false設定功能開,關
            /// </summary>
            public bool[] Function
            {
                get
                {
                    // Thirteen flags, index n standing for function Fn.
                    bool[] val = new bool[13];
                    // F0 to F7 come from bits 0 to 7 of Data[8].
                    val[0] = ((Data[8] & 0x01) > 0);
                    val[1] = ((Data[8] & 0x02) > 0);
                    val[2] = ((Data[8] & 0x04) > 0);
                    val[3] = ((Data[8] & 0x08) > 0);
                    val[4] = ((Data[8] & 0x10) > 0);
                    val[5] = ((Data[8] & 0x20) > 0);
                    val[6] = ((Data[8] & 0x40) > 0);
                    val[7] = ((Data[8] & 0x80) > 0);
                    // F8 to F12 are decoded from the low five bits of Data[7] only when its top
                    // two bits are zero, which is group 0; for any other packing they read as
                    // false.
                    if ((Data[7] & 0xc0) == 0)
                    {
                        val[8] = ((Data[7] & 0x01) > 0);
                        val[9] = ((Data[7] & 0x02) > 0);
                        val[10] = ((Data[7] & 0x04) > 0);
                        val[11] = ((Data[7] & 0x08) > 0);
                        val[12] = ((Data[7] & 0x10) > 0);
                    }
                    else
                    {
                        val[8] = false;
                        val[9] = false;
                        val[10] = false;
                        val[11] = false;
                        val[12] = false;
                    }
                    return val;
                }
                set
                {
                    // Arrays shorter than 13 leave the remaining bits untouched; a null array
                    // throws when Length is read.
                    for (int i = 0; i < value.Length; i++)
                    {
                        // Indexes 0 to 7 set or clear bit i of Data[8] directly.
                        if (i < 8)
                        {
                            if (value[i])
                                Data[8] |= Convert.ToByte((1 << i));
                            else
                            {
                                // ~(1 << i) & 0xff is the byte mask with only bit i clear, e.g.
                                // 0xFB for i = 2, so Convert.ToByte never sees a negative number.
                                Data[8] &= Convert.ToByte(~(1 << i) & 0xff);
                            }
                        }
                        else
                        {
                            // The group is read back from Data[7] on every pass, so it must have
                            // been set earlier; for groups above 2 the entries from index 8 on are
                            // skipped.
                            byte group = (byte)Function_Group;
                            if (group <= 2)
                            {
                                // Index 8 maps to bit 0 of Data[7] and index 12 to bit 4, below
                                // the group bits 6 and 7.
                                if (value[i]) Data[7] |= Convert.ToByte(1 << (i - 8));
                                else Data[7] &= Convert.ToByte(~(1 << (i - 8)) & 0xff);
                            }
                        }
                    }
                }
            }

        }
        /// <summary>
        ///基本封包解析類別
        /// </summary>
        public class enpkgLocoFunctionAck : GaltalixNet_Packet
        {


            /// <summary>
            /// 控制指定的火車頭的功能的回應
            /// </summary>
            public enpkgLocoFunctionAck() : base(10) { }
            /// <summary>
            /// 控制指定的火車頭的功能的回應
            /// </summary>
            /// <param name="packet">GaltalixNet_Packet的類型封包</param>
            public enpkgLocoFunctionAck(GaltalixNet_Packet packet) : base(10)
            {
                // Assigns the received packet's Data to this packet instead of going through the
                // base packet constructor; the getters below decode that buffer.
                Data = packet.Data;
            }

            /// <summary>
            /// 取得火車頭位址類型
            /// </summary>
            public bool Is_Long_Address
            {
                get
                {
                    // Same layout as the request: bit 7 of Data[6].
                    return Convert.ToBoolean(Data[6] & 0x80);
                }
            }

            /// <summary>
            /// 取得火車頭位址
            /// </summary>
            public ushort Loco_Address
            {
                get
                {
                    // Decoded as in enpkgLocoFunction: long form is (Data[6] & 0x7F) * 256 +
                    // Data[5], short form is Data[5].
                    if (Is_Long_Address) return Convert.ToUInt16((Data[6] & 0x7F) * 0x100 + Data[5]);
                    else return Convert.ToUInt16(Data[5]);
                }
            }

            /// <summary>
            /// 取得F0-F12功能群組
            /// </summary>
            public _DXDCNET_FUNCTION_GROUP Function_Group
            {
                get
                {
                    // Same rule as the request's getter: a raw value above 0x80 is the group,
                    // otherwise bits 6 and 7 hold it.
                    if (Data[7] > 0x80) return (_DXDCNET_FUNCTION_GROUP)Data[7];
                    else return (_DXDCNET_FUNCTION_GROUP)((Data[7] & 0xC0) >> 6);
                }
            }

            /// <summary>
            /// 取得功能原始數值
            /// </summary>
            public Int16 FunctionValue
            {
                get
                {
                    // Data[7] is the high byte and Data[8] the low byte, so 0x01 and 0x05 give
                    // 261; the Int16 cast is unchecked by default, so a high byte of 0x80 or more
                    // gives a negative number, 0x80 0x00 becoming -32768.
                    return (Int16)((Data[7] * 0x100) + Data[8]);
                }
            }

            /// <summary>
            /// 取得功能值, F0=0, F1=1.....F12=12
            /// </summary>
            public bool[] Function
            {
                get
                {
                    bool[] val = new bool[13];
                    val[0] = ((Data[8] & 0x01) > 0);
                    val[1] = ((Data[8] & 0x02) > 0);
                    val[2] = ((Data[8] & 0x04) > 0);
                    val[3] = ((Data[8] & 0x08) > 0);
                    val[4] = ((Data[8] & 0x10) > 0);
                    val[5] = ((Data[8] & 0x20) > 0);
                    val[6] = ((Data[8] & 0x40) > 0);
                    val[7] = ((Data[8] & 0x80) > 0);
                    // Unlike the request's getter, F8 to F12 are read from Data[7] whatever its
                    // group bits hold.
                    val[8] = ((Data[7] & 0x01) > 0);
                    val[9] = ((Data[7] & 0x02) > 0);
                    val[10] = ((Data[7] & 0x04) > 0);
                    val[11] = ((Data[7] & 0x08) > 0);
                    val[12] = ((Data[7] & 0x10) > 0);
                    return val;
                }
            }
        }
        /// <summary>
        ///基本封包解析類別
        /// </summary>
        public class enpkgLocoSpeed : GaltalixNet_Packet
        {
            /// <summary>
            /// 控制指定的火車頭的速度, 方向
            /// </summary>
            /// <param name="source_address">指令來源設備的Address, 手持為MacToId, Station為0</param>
            /// <param name="long_address">設定是否為長位址</param>
            /// <param name="address">火車頭位址, 短位址為0 - 127, 長位址為128 - 10239</param>
            /// <param name="dir">火車頭方向</param>
            /// <param name="speed">火車頭速度, 0-127</param>
            /// <param name="mode">火車頭DCC行進等級</param>
            public enpkgLocoSpeed(byte source_address, bool long_address, ushort address,
                  _DXDCNET_LOCO_DIRECTION dir, byte speed,
                  _DXDCNET_SPEED_MODE mode) : base(10)
            {
                // Same fixed sequence as the function packet: long-address flag, then address,
                // then direction and speed in Data[7], then the mode in Data[8].
                Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
                Device_Address = source_address;
                Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_CONTROL_SPEED;
                // Flag before address, because the address setter reads the flag back from
                // Data[6].
                Is_Long_Address = long_address;
                Loco_Address = address;
                // Direction and speed share Data[7]; each setter keeps the other's bits, so their
                // relative order does not matter.
                Loco_Direction = dir;
                Loco_Speed = speed;
                Speed_Mode = mode;
                VerifyData();

            }
            /// <summary>
            /// 控制指定的火車頭的速度, 方向
            /// </summary>
            public enpkgLocoSpeed() : base(10) { }
            /// <summary>
            /// 控制指定的火車頭的速度, 方向
            /// </summary>
            /// <param name="packet">GaltalixNet_Packet的類型封包</param>
            public enpkgLocoSpeed(GaltalixNet_Packet packet) : base(packet) { }

            /// <summary>
            /// 設定火車頭位址類型
            /// </summary>
            public bool Is_Long_Address
            {
                get
                {
                    return Convert.ToBoolean(Data[6] & 0x80);
                }
                set
                {
                    if (value) Data[6] |= 0x80;
                    else Data[6] &= 0x7f;
                }
            }

            /// <summary>
            /// 設定火車頭位址
            /// </summary>
            public ushort Loco_Address
            {
                get
                {
                    if (Is_Long_Address) return Convert.ToUInt16((Data[6] & 0x7F) * 0x100 + Data[5]);
                    else return Convert.ToUInt16(Data[5]);
                }
                set
                {
                    if (!Is_Long_Address)
                    {
                        Data[5] = Convert.ToByte(value % 0x100 & 0xff);
                        Data[6] = 0;
                    }
                    else
                    {
                        Data[5] = Convert.ToByte(value % 0x100);
                        Data[6] = Convert.ToByte(value / 0x100 | 0x80);
                    }
                }
            }
            /// <summary>
            /// 設定火車頭方向
            /// </summary>
            public _DXDCNET_LOCO_DIRECTION Loco_Direction
            {
                get
                {
                    // Bit 7 of Data[7] set reads as T_LOCO_DIRECTION_F, clear as
                    // T_LOCO_DIRECTION_R.
                    return ((Data[7] & 0x80) > 0) ? _DXDCNET_LOCO_DIRECTION.T_LOCO_DIRECTION_F
                                                            : _DXDCNET_LOCO_DIRECTION.T_LOCO_DIRECTION_R;
                }
                set
                {
                    // Convert.ToBoolean on the enum tests its underlying number, so any nonzero
                    // direction value sets bit 7 and zero clears it; the speed bits stay as they
                    // were.
                    if (Convert.ToBoolean(value)) Data[7] |= 0x80;
                    else Data[7] &= 0x7f;
                }
            }
            /// <summary>
            /// 設定火車頭速度
            /// </summary>
            public byte Loco_Speed
            {
                get
                {
                    // Speed is the low seven bits, 0 to 127.
                    return Convert.ToByte(Data[7] & 0x7f);
                }
                set
                {
                    // Keeps the direction bit and stores only the low seven bits of the value, so
                    // 200 is stored as 72.
                    Data[7] = Convert.ToByte((Data[7] & 0x80) | (value & 0x7f));
                }
            }
            /// <summary>
            /// 設定火車頭DCC行進等級
            /// </summary>
            public _DXDCNET_SPEED_MODE Speed_Mode
            {
                get
                {
                    // Raw byte cast with no masking; the ack reads only the low three bits of the
                    // same byte.
                    return (_DXDCNET_SPEED_MODE)Data[8];
                }
                set
                {
                    Data[8] = Convert.ToByte(value);
                }
            }
        }
        /// <summary>
        ///基本封包解析類別
        /// </summary>
        public class enpkgLocoSpeedAck : GaltalixNet_Packet
        {
            /// <summary>
            /// 控制指定的火車頭的速度, 方向的回應
            /// </summary>
            public enpkgLocoSpeedAck() : base(10) { }
            /// <summary>
            /// 控制指定的火車頭的速度, 方向的回應
            /// </summary>
            /// <param name="packet">GaltalixNet_Packet的類型封包</param>
            public enpkgLocoSpeedAck(GaltalixNet_Packet packet) : base(10)
            {
                // Takes the received packet's Data as its buffer; every property of the ack is
                // read-only.
                Data = packet.Data;
            }

            /// <summary>
            /// 取得火車頭位址類型
            /// </summary>
            public bool Is_Long_Address
            {
                get
                {
                    return Convert.ToBoolean(Data[6] & 0x80);
                }
            }

            /// <summary>
            /// 取得火車頭位址
            /// </summary>
            public ushort Loco_Address
            {
                get
                {
                    if (Is_Long_Address) return Convert.ToUInt16((Data[6] & 0x7F) * 0x100 + Data[5]);
                    else return Convert.ToUInt16(Data[5]);
                }
            }
            /// <summary>
            /// 取得火車頭方向
            /// </summary>
            public _DXDCNET_LOCO_DIRECTION Loco_Direction
            {
                get
                {
                    return ((Data[7] & 0x80) > 0) ? _DXDCNET_LOCO_DIRECTION.T_LOCO_DIRECTION_F
                                                            : _DXDCNET_LOCO_DIRECTION.T_LOCO_DIRECTION_R;
                }
            }
            /// <summary>
            /// 取得火車頭速度
            /// </summary>
            public byte Loco_Speed
            {
                get
                {
                    return Convert.ToByte(Data[7] & 0x7f);
                }
            }
            /// <summary>
            /// 取得火車頭DCC行進等級
            /// </summary>
            public _DXDCNET_SPEED_MODE Speed_Mode
            {
                get
                {
                    // Only bits 0 to 2 of Data[8] form the mode here, so 0x0B reads as 3.
                    return (_DXDCNET_SPEED_MODE)(Data[8] & 0x07);
                }
            }
        }
        /// <summary>
        ///基本封包解析類別
        /// </summary>
        public class enpkgMacAddress : GaltalixNet_Packet
        {
            /// <summary>
            /// 設備MAC回應與請求
            /// </summary>
            /// <param name="address_type">設備MAC的類型</param>
            /// <param name="address">設備的Address</param>
            public enpkgMacAddress(byte address, _DXDCNET_MAC_ADDRESS_TYPE address_type) : base(13)
            {
                // Only the address type is written into the payload; the MAC bytes at Data[6] to
                // Data[11] are not written by this constructor.
                Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
                Device_Address = address;
                Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_MAC_ADDRESS;
                Address_Type = address_type;

                VerifyData();

            }

            /// <summary>
            /// 設備MAC回應與請求
            /// </summary>
            public enpkgMacAddress() : base(13) { }
            /// <summary>
            /// 設備MAC回應與請求
            /// </summary>
            /// <param name="packet">GaltalixNet_Packet的類型封包</param>
            public enpkgMacAddress(GaltalixNet_Packet packet) : base(packet) { }

            /// <summary>
            /// 設備MAC的類型
            /// </summary>
            public _DXDCNET_MAC_ADDRESS_TYPE Address_Type
            {
                get
                {
                    // Raw byte cast; a byte with no matching enum member still comes back as that
                    // number.
                    return (_DXDCNET_MAC_ADDRESS_TYPE)Data[5];
                }
                set
                {
                    Data[5] = (byte)value;
                }
            }

            /// <summary>
            ///  取得MAC位址(完整6位元組組成的MAC位址)
            /// </summary>
            public byte[] MAC
            {
                get
                {
                    // The six MAC bytes are stored in reverse: Data[11] becomes mac[0] and Data[6]
                    // becomes mac[5], so the returned array is the buffer range read backwards.
                    byte[] mac = new byte[6];
                    mac[5] = Data[6];
                    mac[4] = Data[7];
                    mac[3] = Data[8];
                    mac[2] = Data[9];
                    mac[1] = Data[10];
                    mac[0] = Data[11];
                    return mac;
                }
            }
        }

        /// <summary>
        ///基本封包解析類別
        /// </summary>
        public class enpkgMacRequest : GaltalixNet_Packet
        {
            /// <summary>
            /// 設備Mac請求與回應
            /// </summary>
            /// <param name="target_type">要求的設備的型態</param>
            /// <param name="target_address">要求的設備的Address</param>
            public enpkgMacRequest(byte address, _DXDCNET_DEVICE_TYPE target_type, byte target_address) : base(8)
            {
                // Requester header, then the target type into the low nibble of Data[5] and the
                // target address into Data[6].
                Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
                Device_Address = address;
                Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_MAC_REQUEST;
                Target_Device_Type = target_type;
                Target_Address = target_address;

                VerifyData();
            }
            /// <summary>
            /// 設備Mac請求與回應
            /// </summary>
            public enpkgMacRequest() : base(8)
            { }
            /// <summary>
            /// 要求的設備的型態
            /// </summary>
            public _DXDCNET_DEVICE_TYPE Target_Device_Type
            {
                get
                {
                    // Only the low four bits are the device type; the high four are ignored on
                    // read.
                    return (_DXDCNET_DEVICE_TYPE)(Data[5] & 0x0F);
                }
                set
                {
                    // The value is ORed in while the high four bits of Data[5] are kept, so a type
                    // must fit in four bits to read back unchanged.
                    Data[5] = (byte)((byte)value | (Data[5] & 0xf0));
                }
            }

            /// <summary>
            /// 要求的設備的Address
            /// </summary>
            public byte Target_Address
            {
                get
                {
                    return Data[6];
                }
                set
                {
                    Data[6] = value;
                }
            }
        }

        /// <summary>
        ///基本封包解析類別
        /// </summary>
        public class enpkgNetDeviceStatus : GaltalixNet_Packet
        {
            /// <summary>
            /// 設備狀態回應
            /// </summary>
            public enpkgNetDeviceStatus(_DXDCNET_DEVICE_TYPE source_type, byte source_address,
                        byte car_address, ushort car_position, byte car_charge) : base(13)
            {
                // Device type and address come from the caller rather than being fixed to
                // T_THROTTLE as in the request packets.
                Device_Type = source_type;
                Device_Address = source_address;
                Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_NETDEVICE_STATUS;
                VerifyData();
            }
            /// <summary>
            /// 設備狀態回應
            /// </summary>
            public enpkgNetDeviceStatus() : base(13) { }
            /// <summary>
            /// 設備狀態回應
            /// </summary>
            /// <param name="packet">GaltalixNet_Packet的類型封包</param>
            public enpkgNetDeviceStatus(GaltalixNet_Packet packet) : base(0x0D)
            {
                // Takes the received packet's Data; the getters then pick fields according to
                // Device_Type.
                Data = packet.Data;
            }

            /// <summary>
            /// 最新切換的開關方向
            /// 當設備類型為T_SINGAL_CONTROL時有效
            /// </summary>
            public byte AccessorySwitchStatus
            {
                get
                {
                    // Data[5] and Data[6] mean different things per device type, so each getter
                    // checks Device_Type and returns 0 for a type it does not describe.
                    if (Device_Type == _DXDCNET_DEVICE_TYPE.T_SINGAL_CONTROL) return Data[5];
                    else return 0;
                }
            }


            /// <summary>
            /// 最新的短路開關
            /// 當設備類型為T_SINGAL_CONTROL時有效
            /// </summary>
            public byte AccessoryShortStatus
            {
                get
                {
                    // Data[6] is the short status only for T_SINGAL_CONTROL; for T_FEEDBACK the
                    // same byte is the low half of FeedbackBlock.
                    if (Device_Type == _DXDCNET_DEVICE_TYPE.T_SINGAL_CONTROL) return Data[6];
                    else return 0;
                }
            }


            /// <summary>
            /// 最新的事件區段名稱
            /// 當設備類型為T_FEEDBACK時有效
            /// </summary>
            public Int16 FeedbackBlock
            {
                get
                {
                    if (Device_Type == _DXDCNET_DEVICE_TYPE.T_FEEDBACK)
                    {

                        // Big-endian pair with Data[5] high and Data[6] low, so 0x01 and 0x2C give
                        // 300; the Int16 cast makes a high byte of 0x80 or more negative.
                        return (Int16)((Data[5] << 8) + Data[6]);
                    }
                    else return 0;
                }
            }

            /// <summary>
            /// 最新的短路區段名稱
            /// 當設備類型為T_FEEDBACK時有效
            /// </summary>
            public Int16 FeedbackShort
            {
                get
                {

                    if (Device_Type == _DXDCNET_DEVICE_TYPE.T_FEEDBACK)
                    {
                        // Same big-endian decoding, from Data[9] and Data[10].
                        return (Int16)((Data[9] << 8) + Data[10]);
                    }
                    else return 0;
                }
            }

            /// <summary>
            /// 設定輸出電壓
            /// 當設備類型為T_BOOSTER時有效
            /// </summary>
            public byte BoosterVoltageSet
            {
                get
                {
                    // Unlike the other booster getters, this one returns Data[5] without checking
                    // Device_Type.
                    return Data[5];
                }
            }

            /// <summary>
            /// 實際輸出電壓
            /// 當設備類型為T_BOOSTER時有效
            /// </summary>
            public double BoosterVoltageOut
            {
                get
                {
                    if (Device_Type == _DXDCNET_DEVICE_TYPE.T_BOOSTER)
                    {
                        // Raw step times 0.1185 through Formula.DataToVoltage, so a raw 100 reads
                        // as 11.85.
                        return Formula.DataToVoltage(Data[6]);
                    }
                    else return 0;
                }
            }

            /// <summary>
            /// 輸入電壓
            /// 當設備類型為T_BOOSTER時有效
            /// </summary>
            public double BoosterVoltageIn
            {
                get
                {
                    if (Device_Type == _DXDCNET_DEVICE_TYPE.T_BOOSTER)
                    {
                        // Same scale as the output voltage, read from Data[7].
                        return Formula.DataToVoltage(Data[7]);
                    }
                    else return 0;
                }
            }

            /// <summary>
            /// 輸出電流
            /// 當設備類型為T_BOOSTER時有效
            /// </summary>
            public double BoosterCurrentOut
            {
                get
                {
                    if (Device_Type == _DXDCNET_DEVICE_TYPE.T_BOOSTER)
                    {
                        // Raw step times 0.0111 through Formula.DataToAmp, so a raw 90 reads as
                        // 0.999.
                        return Formula.DataToAmp(Data[8]);
                    }
                    else return 0;
                }
            }

            /// <summary>
            /// 輸出溫度
            /// 當設備類型為T_BOOSTER時有效
            /// </summary>
            public double BoosterTemperature
            {
                get
                {
                    if (Device_Type == _DXDCNET_DEVICE_TYPE.T_BOOSTER)
                    {
                        // Formula.DataToTemperature returns the raw byte unchanged.
                        return Formula.DataToTemperature(Data[9]);
                    }
                    else return 0;
                }
            }

            /// <summary>
            /// 最新的警告代碼
            /// 當設備類型為T_BOOSTER時有效
            /// </summary>
            public byte BoosterAlarm
            {
                get
                {
                    if (Device_Type == _DXDCNET_DEVICE_TYPE.T_BOOSTER)
                    {
                        // Alarm code byte, returned undecoded.
                        return (byte)Data[10];
                    }
                    else return 0;
                }
            }



        }

        /// <summary>
        /// 設備重啟
        /// </summary>
        public class enpkgResetDevice
        {
            /// <summary>
            /// 設備重啟
            /// </summary>
            public enpkgResetDevice()
            {

            }
        }
        /// <summary>
        /// 設備重啟, 更新要求和回應
        /// </summary>
        public class enpkgResetNetDevice : GaltalixNet_Packet
        {
            /// <summary>
            /// 指定設備更新固件
            /// </summary>
            /// <param name="target_type">更新的設備的型態</param>
            /// <param name="target_address">更新的設備的Address</param>
            public enpkgResetNetDevice(byte address,_DXDCNET_DEVICE_TYPE target_type, byte target_address) : base(8)
            {
                // Throttle-sourced command: target type in Data[5], target address in Data[6].
                Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
                Device_Address = address;
                Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_UPDATE_RESET_NET_DEVICE;
                Target_Type = target_type;
                Target_Address = target_address;
                VerifyData();
            }
            /// <summary>
            /// 設備重啟, 更新要求和回應
            /// </summary>
            public enpkgResetNetDevice() : base(8) { }

            /// <summary>
            /// 更新的設備的型態
            /// </summary>
            public _DXDCNET_DEVICE_TYPE Target_Type
            {
                get
                {
                    // Whole byte, unlike the status and version requests, which keep the type in
                    // the low nibble only.
                    return (_DXDCNET_DEVICE_TYPE)(Data[5]);
                }
                set
                {
                    Data[5] = Convert.ToByte(value);
                }
            }

            /// <summary>
            /// 更新的設備的Address
            /// </summary>
            public byte Target_Address
            {
                get
                {
                    return Data[6];
                }
                set
                {
                    Data[6] = value;
                }
            }

        }
        /// <summary>
        ///基本封包解析類別
        /// </summary>
        public class enpkgStatusRequest : GaltalixNet_Packet
        {
            /// <summary>
            /// 設備狀態請求
            /// </summary>
            /// <param name="target_type">要求的設備的型態</param>
            /// <param name="target_address">要求的設備的Address</param>
            public enpkgStatusRequest(byte address, _DXDCNET_DEVICE_TYPE target_type, byte target_address) : base(8)
            {
                // Same layout as enpkgMacRequest: type in the low nibble of Data[5], address in
                // Data[6]. RemoteUDP.Connect sends one of these right after opening the
                // connection.
                Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
                Device_Address = address;
                Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_STATUS_REQUEST;
                Target_Device_Type = target_type;
                Target_Address = target_address;

                VerifyData();
            }
            /// <summary>
            /// 設備狀態請求
            /// </summary>
            public enpkgStatusRequest() : base(8)
            { }
            /// <summary>
            /// 要求的設備的型態
            /// </summary>
            public _DXDCNET_DEVICE_TYPE Target_Device_Type
            {
                get
                {
                    // Low nibble only, as in enpkgMacRequest.
                    return (_DXDCNET_DEVICE_TYPE)(Data[5] & 0x0F);
                }
                set
                {
                    // ORs the value in and keeps the high nibble of Data[5].
                    Data[5] = (byte)((byte)value | (Data[5] & 0xf0));
                }
            }

            /// <summary>
            /// 要求的設備的Address
            /// </summary>
            public byte Target_Address
            {
                get
                {
                    return Data[6];
                }
                set
                {
                    Data[6] = value;
                }
            }
        }

        /// <summary>
        ///基本封包解析類別
        /// </summary>
        public class enpkgSwitchControl : GaltalixNet_Packet
        {
            /// <summary>
            /// 設定轉轍器狀態
            /// </summary>
            /// <param name="address">控制設備的Address</param>
            /// <param name="target_address">要設定轉轍器的Address</param>
            /// <param name="isleft">是否為左開關</param>
            public enpkgSwitchControl(byte address, UInt16 target_address, bool isleft) : base(9)
            {
                // Is_Open is always set true here; only Is_Left comes from the caller.
                Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
                Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_SWITCH_CONTROL;
                Device_Address = address;
                // Address and flags sit in separate bytes, Data[5] and Data[6] against Data[7], so
                // their order is free.
                Target_Address = target_address;
                Is_Open = true;
                Is_Left = isleft;
                VerifyData();
            }


            /// <summary>
            /// 設定轉轍器狀態
            /// </summary>
            public enpkgSwitchControl() : base(9) { }
            /// <summary>
            /// 設定轉轍器狀態
            /// </summary>
            /// <param name="packet">GaltalixNet_Packet的類型封包</param>
            public enpkgSwitchControl(GaltalixNet_Packet packet) : base(packet)
            {

            }
            /// <summary>
            /// 要設定轉轍器的Address
            /// </summary>
            public UInt16 Target_Address
            {
                get
                {
                    // The high seven bits come from Data[5], with its bit 7 dropped, and the low
                    // byte from Data[6]: the reverse byte order of the loco address fields.
                    return Convert.ToUInt16((Data[5] & 0x7f) * 0x100 + Data[6]);
                }
                set
                {
                    // 1000 gives Data[6] = 232 and Data[5] = 3 | 0x80 = 0x83; this setter always
                    // sets bit 7 of Data[5].
                    Data[6] = Convert.ToByte(value % 0x100);
                    Data[5] = Convert.ToByte(value / 0x100 | 0x80);
                }
            }

            /// <summary>
            /// 是否為進入開關
            /// </summary>
            public bool Is_Open
            {
                get
                {
                    // Bit 7 of Data[7].
                    return Convert.ToBoolean(Data[7] & 0x80);
                }
                set
                {
                    if (value) Data[7] |= 0x80;
                    else Data[7] &= 0x7f;
                }
            }

            /// <summary>
            /// 是否為左開關
            /// </summary>
            public bool Is_Left
            {
                get
                {
                    // Bit 6 of Data[7]; the setter's 0xbf mask clears only that bit.
                    return Convert.ToBoolean(Data[7] & 0x40);
                }
                set
                {
                    if (value) Data[7] |= 0x40;
                    else Data[7] &= 0xbf;
                }
            }
        }
        /// <summary>
        ///基本封包解析類別
        /// </summary>
        public class enpkgThrottleIDAssign : GaltalixNet_Packet
        {
            /// <summary>
            /// 分配手持ID給Throttle
            /// </summary>
            /// <param name="address_type">mac位址的型態</param>
            /// <param name="mac_head">mac位址的4個位元組的前綴</param>
            /// <param name="id">擁有者ID,ThrottleId, MasterID=0</param>
            public enpkgThrottleIDAssign(_DXDCNET_MAC_ADDRESS_TYPE address_type, byte[] mac_head, byte id) : base(11)
            {
                // Sent from the command station at address 0, the reverse direction of the
                // throttle-built requests.
                Device_Type = _DXDCNET_DEVICE_TYPE.T_COMMAND_STATION;
                Device_Address = 0;
                Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_NETID_ASSIGN;
                // The Mac_Head setter ignores arrays whose length is not 4, leaving Data[5] to
                // Data[8] unchanged; a null array throws.
                Mac_Head = mac_head;
                Throttle_ID = id;
                VerifyData();
            }
            /// <summary>
            /// 分配手持ID給Throttle
            /// </summary>
            public enpkgThrottleIDAssign() : base(11) { }
            /// <summary>
            /// 分配手持ID給Throttle
            /// </summary>
            /// <param name="packet">GaltalixNet_Packet的類型封包</param>
            public enpkgThrottleIDAssign(GaltalixNet_Packet packet) : base(packet)
            {
            }
            /// <summary>
            /// mac位址的4個位元組的前綴
            /// </summary>
            public byte[] Mac_Head
            {
                get
                {
                    // Returns a new four-byte array, so changing it does not change the packet.
                    byte[] val = new byte[4];
                    val[0] = Data[5];
                    val[1] = Data[6];
                    val[2] = Data[7];
                    val[3] = Data[8];
                    return val;
                }
                set
                {
                    if (value.Length == 4)
                    {
                        Data[5] = value[0];
                        Data[6] = value[1];
                        Data[7] = value[2];
                        Data[8] = value[3];
                    }
                }
            }
            /// <summary>
            /// 擁有者ID,ThrottleId, MasterID=0
            /// </summary>
            public byte Throttle_ID
            {
                get
                {
                    return Convert.ToByte(Data[9] & 0x7f);
                }
                set
                {
                    // Only seven bits are kept, so 130 is stored as 2.
                    Data[9] = Convert.ToByte(value & 0x7f);
                }
            }
        }
        /// <summary>
        ///基本封包解析類別
        /// </summary>
        public class enpkgThrottleIDRequest : GaltalixNet_Packet
        {
            /// <summary>
            /// 手持地址請求
            /// </summary>
            public enpkgThrottleIDRequest(byte[] mac) : base(16)
            {
                // Only Device_Type is assigned before the copy, which writes mac[0] to mac[11]
                // into Data[3] to Data[14]; the array needs at least 12 entries or the loop throws
                // IndexOutOfRangeException.
                Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
                for (int i = 0; i < 12; i++)
                {
                    Data[i + 3] = mac[i];
                }
                VerifyData();
            }
        }
        /// <summary>
        ///基本封包解析類別
        /// </summary>
        public class enpkgTrackPower : GaltalixNet_Packet
        {
            /// <summary>
            /// 控制booster的輸出
            /// </summary>
            /// <param name="target_address">要設定輸出的Booster的Address</param>
            /// <param name="output">Booster輸出狀態</param>
            /// <param name="address">設備的Address</param>
            public enpkgTrackPower(byte address, byte target_address, _DXDCNET_BOOSTER_OUTPUT_V output) : base(8)
            {
                // Target booster address into Data[5], output state into Data[6] as a raw byte.
                Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
                Device_Address = address;
                Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_BOOSTERPOWER;
                Target_Address = target_address;
                OUTPUT_V = output;
                VerifyData();
            }
            /// <summary>
            /// 控制booster的輸出
            /// </summary>
            public enpkgTrackPower() : base(8) { }
            /// <summary>
            /// 控制booster的輸出
            /// </summary>
            /// <param name="packet">GaltalixNet_Packet的類型封包</param>
            public enpkgTrackPower(GaltalixNet_Packet packet) : base(packet)
            {

            }

            /// <summary>
            /// 要設定輸出的Booster的Address
            /// </summary>
            public byte Target_Address
            {
                get
                {
                    return Data[5];
                }
                set
                {
                    Data[5] = value;
                }
            }
            /// <summary>
            /// Booster輸出狀態
            /// </summary>
            public _DXDCNET_BOOSTER_OUTPUT_V OUTPUT_V
            {
                get
                {
                    // Raw byte cast to the enum, with no range check.
                    return (_DXDCNET_BOOSTER_OUTPUT_V)Data[6];
                }
                set
                {
                    Data[6] = (byte)value;
                }
            }
        }

        /// <summary>
        ///基本封包解析類別
        /// </summary>
        public class enpkgVersionData : GaltalixNet_Packet
        {
            /// <summary>
            /// 設備版本資料
            /// </summary>
            /// <param name="packet">GaltalixNet_Packet的類型封包</param>
            public enpkgVersionData(GaltalixNet_Packet packet) : base(packet)
            {
            }
            /// <summary>
            /// 設備硬體版本號
            /// </summary>
            public byte Hardware_Version
            {
                get
                {
                    // Hardware version in Data[5], software version in Data[6], both raw bytes.
                    return Data[5];
                }
            }
            /// <summary>
            /// 設備軟體版本號
            /// </summary>
            public byte SoftWare_Version
            {
                get
                {
                    return Data[6];
                }
            }

        }
        /// <summary>
        ///基本封包解析類別
        /// </summary>
        public class enpkgVersionRequest : GaltalixNet_Packet
        {
            /// <summary>
            /// 設備版本查詢
            /// </summary>
            /// <param name="target_type">要求的設備的型態</param>
            /// <param name="target_address">要求的設備的Address</param>
            public enpkgVersionRequest(byte address, _DXDCNET_DEVICE_TYPE target_type, byte target_address) : base(8)
            {
                // Same layout as the status and MAC requests: type in the low nibble of Data[5],
                // address in Data[6].
                Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
                Device_Address = address;
                Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_VERSION_REQUEST;
                Target_Device_Type = target_type;
                Target_Address = target_address;

                VerifyData();
            }
            /// <summary>
            /// 設備版本查詢
            /// </summary>
            public enpkgVersionRequest() : base(8)
            { }
            /// <summary>
            /// 要求的設備的型態
            /// </summary>
            public _DXDCNET_DEVICE_TYPE Target_Device_Type
            {
                get
                {
                    return (_DXDCNET_DEVICE_TYPE)(Data[5] & 0x0F);
                }
                set
                {
                    Data[5] = (byte)((byte)value | (Data[5] & 0xf0));
                }
            }

            /// <summary>
            /// 要求的設備的Address
            /// </summary>
            public byte Target_Address
            {
                get
                {
                    return Data[6];
                }
                set
                {
                    Data[6] = value;
                }
            }
        }
        /// <summary>
        ///數值換算類別
        /// </summary>
        public class Formula
        {
            /// <summary>
            /// 轉換Data為實際電壓
            /// </summary>
            /// <param name="data">原始數據</param>
            public static double DataToVoltage(byte data)
            {
                // Each raw step is 0.1185, so 101 gives 11.9685.
                return data * 0.1185;
            }
            /// <summary>
            /// 轉換實際電壓為Data
            /// </summary>
            /// <param name="data">實際電壓數值</param>
            public static byte VoltageToData(double data)
            {
                // Inverse of DataToVoltage: 12.0 / 0.1185 is about 101.27 and the cast truncates
                // to 101. The modulo wraps large inputs, so 40.0 gives 337.55 % 256 = 81.55,
                // stored as 81.
                return (byte)((data / 0.1185) % 0x100);
            }
            /// <summary>
            /// 轉換Data為實際電流
            /// </summary>
            /// <param name="data">原始數據</param>
            public static double DataToAmp(byte data)
            {
                // Each raw step is 0.0111, so 255, the largest byte, gives 2.8305.
                return data * 0.0111;
            }
            /// <summary>
            /// 轉換實際電流為Data
            /// </summary>
            /// <param name="data">實際電流數值</param>
            public static byte AmpToData(double data)
            {
                // 1.0 / 0.0111 is about 90.09, truncated to 90; results of 256 steps or more wrap
                // through the modulo.
                return (byte)((data / 0.0111) % 0x100);
            }
            /// <summary>
            /// 轉換Data為實際溫度
            /// </summary>
            /// <param name="data">原始數據</param>
            public static double DataToTemperature(byte data)
            {
                // Identity mapping: one raw step per unit.
                return data;
            }
            /// <summary>
            /// 轉換實際溫度為Data
            /// </summary>
            /// <param name="data">實際溫度數值</param>
            public static byte TemperatureToData(double data)
            {
                // Truncates and wraps, so 25.7 becomes 25 and 300 becomes 44.
                return (byte)(data % 0x100);
            }

            /// <summary>
            /// 轉換Data為實際電壓,第二版計算
            /// </summary>
            /// <param name="data">原始數據</param>
            public static double DataToVoltageV2(byte data)
            {
                // Second scale at 0.1 per step, so 120 gives 12.0 where DataToVoltage gives 14.22.
                return data * 0.1;
            }
            /// <summary>
            /// 轉換Data為實際電流,第二版計算
            /// </summary>
            /// <param name="data">原始數據</param>
            public static double DataToAmpV2(byte data)
            {
                // Same 0.1 step for current, so 25 gives 2.5 where DataToAmp gives 0.2775.
                return data * 0.1;
            }
        }
    }
}
