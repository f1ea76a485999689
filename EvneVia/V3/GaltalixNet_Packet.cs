/*
 * Builds and reads fixed-layout byte frames for a device network. Each object wraps a Byte[] whose
 * first two bytes are 0xFF, whose third byte packs a 4-bit device type over a 4-bit length, whose
 * fourth and fifth bytes hold the device address and command type, and whose last byte is an XOR
 * checksum. The base class owns the header accessors, the checksum and the hex dump, and each
 * derived class maps named properties onto the payload bytes from index 5 onward. The
 * parameterized constructors size the buffer, fill the header and payload through the property
 * setters, and call VerifyData last so the checksum covers the final bytes. The constructors that
 * take an existing packet share its array instead of copying it, so one frame can be re-read
 * through whichever derived view matches its command type.
 */
using System;
using System.Text;

namespace EvneVia.V3
{
    /// <summary>
    /// 系统指令格式定义
    /// Address域定义的作用为标记指令的执行目标设备
    /// CommandType域定义的作用为设备标记当前指令的类型，
    /// 接收设备可以根据设备自身状态，结合指令类型对数据域做出相应的响应动作
    /// </summary>
    public class GaltalixNet_Packet
    {
        /// <summary>
        /// Whole frame, header through checksum. Every accessor indexes into it directly, so a
        /// buffer shorter than the highest index a property uses throws IndexOutOfRangeException.
        /// </summary>
        public Byte[] Data;

        /// <summary>
        /// 以默认长度为数据包分配内存空间，通过对应转换类将数据包转换
        /// </summary>
        ///  <param name="size">封包大小,不含设备标识所占空间</param>
        public GaltalixNet_Packet(int size)
        {
            // size is the full frame length including the two 0xFF bytes; a size below 2 makes the
            // next line throw IndexOutOfRangeException.
            Data = new Byte[size];
            Data[0] = Data[1] = 0XFF;
            // The length nibble counts everything after the two 0xFF bytes, e.g. size 9 gives 7.
            // Sizes under 5 leave it 0, and sizes over 17 make the setter throw because the nibble
            // only holds 0–15.
            if (size >= 5)
                Packet_Length = size - 2;
        }

        /// <summary>
        /// 以默认长度为数据包分配内存空间，通过对应转换类将数据包转换
        /// </summary>
        public GaltalixNet_Packet()
        {
            // Default frame is 16 bytes, so the length nibble is 16 - 2 = 14, the same value the
            // sized constructor would compute.
            Data = new Byte[16];
            Data[0] = Data[1] = 0XFF;
            Packet_Length = 14;
        }

        /// <summary>
        /// 由已经分配内存的DxdcNet_Packet引用给DxdcNet_Packet分配内存空间
        /// </summary>
        /// <param name="packet">已分配内存空间的数据包引用对象</param>
        public GaltalixNet_Packet(GaltalixNet_Packet packet)
        {
            // The array reference is shared, not copied: writes through either object, VerifyData
            // included, show up in both.
            Data = packet.Data;
        }

        /// <summary>
        /// 设备设备类型，对应DXDCNET_DEVICE_TYPE
        /// </summary>
        public _DXDCNET_DEVICE_TYPE Device_Type
        {
            get
            {
                // Upper nibble of byte 2, e.g. 0x37 gives type 3, while the low 7 is the length.
                return (_DXDCNET_DEVICE_TYPE)((Data[2] & 0xF0) >> 4);
            }
            set
            {
                // Clear the type nibble first so the OR below does not merge with the old type;
                // the length in the low nibble is kept.
                Data[2] = Convert.ToByte(Data[2] & 0x0F);
                // A type value above 15 shifts past eight bits and Convert.ToByte throws
                // OverflowException, so only types 0–15 fit.
                Data[2] = Convert.ToByte(Data[2] | (Convert.ToByte(value) << 4));
            }
        }

        /// <summary>
        /// 指令类型，对应DXDCNET_COMMAND_TYPE
        /// </summary>
        public _DXDCNET_COMMAND_TYPE Command_Type
        {
            get
            {
                // Byte 4 is cast straight to the enum; an undefined code still yields an enum
                // value, which ToString's switch simply does not match.
                return (_DXDCNET_COMMAND_TYPE)Data[4];
            }
            set
            {
                Data[4] = (Byte)value;
            }
        }

        /// <summary>
        /// 设备编号范围0~255
        /// </summary>
        public byte Device_Address
        {
            get
            {
                // Byte 3 is used whole, so the full 0–255 range round-trips.
                return Data[3];
            }
            set
            {
                Data[3] = value;
            }
        }

        /// <summary>
        /// 指令包数据域长度
        /// </summary>
        public int Packet_Length
        {
            get
            {
                // Low nibble of byte 2. It is the frame size minus 2, not the payload size:
                // payload bytes = Packet_Length - 4, once type/length, address, command and
                // checksum are excluded.
                return Data[2] & 0x0F;
            }
            set
            {
                // Values of 16 and up throw ArgumentOutOfRangeException; negative values pass this
                // test, but Convert.ToByte then throws OverflowException.
                if (value < 16)
                {
                    // Keep the device type nibble and clear only the old length.
                    Data[2] = Convert.ToByte(Data[2] & 0xF0);
                    Data[2] = Convert.ToByte(Data[2] | Convert.ToByte(value));
                }
                else
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// 校验指令包数据
        /// </summary>
        public void VerifyData()
        {
            // Frames of five bytes or fewer get no checksum written, so the smallest checksummed
            // frame is six bytes.
            if (Data.Length <= 5)
                return;
            // The XOR of bytes 0 through Length-2 goes into the last byte. The two 0xFF bytes
            // cancel each other, so the result equals the XOR of bytes 2 onward, e.g. FF FF 14 07
            // 20 plus a checksum slot gives 0x14^0x07^0x20 = 0x33.
            Byte V = Data[0];
            
            for (int i = 1; i < Data.Length - 1; i++)
            {
                V = (Byte)(V ^ Data[i]);
            }
            // The checksum is written last and covers every earlier byte, so any property set
            // after this call leaves it stale until VerifyData runs again.
            Data[Data.Length - 1] = V;
        }

        /// <summary>
        /// 将数据包中各数据放转化为字符串
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string packet = "";

            // Only two command types get a readable prefix; every other command produces just the
            // bracketed hex dump.
            switch (Command_Type)
            {
                case _DXDCNET_COMMAND_TYPE.T_COMMAND_ACCESSORY_CONTROL:
                    //附件控制报文
                    enpkgAccessoryControl pkgAccessoryControl = new enpkgAccessoryControl(this);
                    packet += "附件控制" +
                        "-" + "模块" + "：" + pkgAccessoryControl.Device_Address +
                        "-" + "端口" + "：" + pkgAccessoryControl.Target_Address +
                        "-" + "状态" + "：" + pkgAccessoryControl.Is_Open +
                        "-" + "方向" + "：" + pkgAccessoryControl.Is_Left;
                    break;
                case _DXDCNET_COMMAND_TYPE.T_COMMAND_BOOSTERPOWER:
                    //电源控制指令
                    enpkgTrackPower pkgTrackPower = new enpkgTrackPower(this);
                    packet += "电源控制" +
                        "-" + "模块" + "：" + pkgTrackPower.Device_Address +
                        "-" + "状态" + pkgTrackPower.OUTPUT_V;
                    break;
              
            }
            // The raw bytes always follow in brackets, checksum included, even for commands
            // decoded above.
            packet += "[";
            packet += ToDataString();
            packet += "]";
            return packet;
        }

        /// <summary>
        /// 封包数据向字符串转换，方便打印数据
        /// </summary>
        /// <returns>数据包数据区的所有数据打印字符串</returns>
        public string ToDataString()
        {
            string str = "";
            // Each byte becomes two upper-case hex digits separated by single spaces, e.g. {0xFF,
            // 0xFF, 0x17} gives "FF FF 17"; an empty array gives an empty string.
            for (int i = 0; i < Data.Length; i++)
            {
                // The space is added only when str is already non-empty, so there is no leading or
                // trailing separator.
                str = str + (str == "" ? "" : " ") + Data[i].ToString("X2");
            }
            return str;
        }
    }

    /// <summary>
    /// 附件控制指令包
    /// </summary>
    public class enpkgAccessoryControl : GaltalixNet_Packet
    {
        /// <summary>
        /// 初始化附件控制指令对象
        /// </summary>
        /// <param name="address">目标设备编号(0~250)</param>
        /// <param name="target_address">待控制附件设备的编号(0~32767)</param>
        /// <param name="isopen">附件动作控制，true为全部动作</param>
        /// <param name="isleft">附件方向控制，true为左</param>
        public enpkgAccessoryControl(byte address,
            UInt16 target_address,
            bool isopen,
            bool isleft) : base(9)
        {
            // base(9) gives a 9-byte frame with length nibble 7: payload in bytes 5–7, checksum in
            // byte 8. Every property is set before VerifyData so the checksum covers them.
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_ACCESSORY_CONTROL;
            Device_Address = address;
            Target_Address = target_address;
            Is_Open = isopen;
            Is_Left = isleft;
            VerifyData();
        }

        /// <summary>
        /// Leaves the payload zero and the checksum unset; a caller filling fields itself has to
        /// call VerifyData afterwards.
        /// </summary>
        public enpkgAccessoryControl() : base(9)
        {

        }

        /// <summary>
        /// Reuses the given packet's array, so the properties below decode that frame in place.
        /// </summary>
        public enpkgAccessoryControl(GaltalixNet_Packet packet) : base(packet)
        {
        }

        /// <summary>
        /// 设置附件设备编号，最大支持32767
        /// </summary>
        public UInt16 Target_Address
        {
            get
            {
                // A little-endian 15-bit number: byte 5 is the low part and bits 0–6 of byte 6 the
                // high part. E.g. byte 6 = 0x01 and byte 5 = 0x2C give 1*256 + 44 = 300.
                return Convert.ToUInt16((Data[6] & 0x7f) * 256 + Data[5]);
            }
            set
            {
                // The setter writes value / 256 whole into byte 6, but the getter masks bit 7, so
                // only 0–32767 read back unchanged.
                Data[5] = Convert.ToByte(value % 256);
                Data[6] = Convert.ToByte(value / 256);
            }
        }

        /// <summary>
        /// 设置附件动作表示，true则按照指定方向执行动作
        /// </summary>
        public Boolean Is_Open
        {
            get
            {
                // Bit 7 of byte 7; bit 6 (Is_Left) shares the byte, so each setter changes only
                // its own bit.
                return (Data[7] & 0x80) > 0;
            }
            set
            {
                // OR sets bit 7 and AND with 0x7F clears it alone, leaving Is_Left intact.
                if (value)
                    Data[7] |= 0x80;
                else
                    Data[7] &= 0x7f;
            }
        }

        /// <summary>
        /// 指令方向standard(0):直 反(1):弯
        /// </summary>
        public Boolean Is_Left
        {
            get
            {
                // Bit 6 of byte 7.
                return (Data[7] & 0x40) > 0;
            }
            set
            {
                // Setting ORs in 0x40 and clearing ANDs with 0xBF; both touch only bit 6, so
                // Is_Open is preserved.
                if (value)
                    Data[7] |= 0x40;
                else
                    Data[7] &= 0xbf;
            }
        }
    }

    /// <summary>
    /// 嵌套模块告警数据
    /// </summary>
    public class enpkgBoosterAlarm : GaltalixNet_Packet
    {
        /// <summary>
        /// 嵌套模块告警数据封包构造函数
        /// </summary>
        /// <param name="address">由嵌套模块分配的唯一逻辑地址，建议范围 0 ~ 255</param>
        /// <param name="alarm">嵌套模块的告警状态</param>
        public enpkgBoosterAlarm(byte address,
            byte alarm) : base(7)
        {
            // base(7) makes a 7-byte frame with length nibble 5: the alarm byte at index 5 and the
            // checksum at index 6.
            Device_Type = _DXDCNET_DEVICE_TYPE.T_BOOSTER;
            Device_Address = address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_BOOSTERALARM;
            Alarm = alarm;
            VerifyData();
        }

        /// <summary>
        /// Payload and checksum stay zero until fields are set and VerifyData is called.
        /// </summary>
        public enpkgBoosterAlarm() : base(7)
        {

        }

        /// <summary>
        /// base(7) first allocates its own array, which is then replaced by the given packet's
        /// array. The result shares storage with packet and has whatever length that frame has.
        /// </summary>
        public enpkgBoosterAlarm(GaltalixNet_Packet packet) : base(7)
        {
            Data = packet.Data;
        }

        /// <summary>
        /// 嵌套模块的告警状态
        /// </summary>
        public byte Alarm
        {
            get
            {
                // Byte 5 as a whole; no bits are interpreted here.
                return Data[5];
            }
            set
            {
                Data[5] = value;
            }
        }
    }

    /// <summary>
    /// 以Booster作为采样终端的模块供电控制
    /// </summary>
    public class enpkgBoosterPowerDC : GaltalixNet_Packet
    {
        /// <summary>
        /// 初始化电源控制对象
        /// </summary>
        public enpkgBoosterPowerDC(byte address,
            byte target_address,
            _DXDCNET_BOOSTER_POWER power,
            _DXDCNET_BOOSTER_DC_DIRECTION direction,
            _DXDCNET_BOOSTER_AUTO_REPORT report,
            byte voltage) : base(9)
        {
            // 9-byte frame: target address in byte 5, flag bits in byte 6, voltage in byte 7,
            // checksum in byte 8. This constructor always sets OUTPUT_MODE to V_DC, which sets bit
            // 6.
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

        /// <summary>
        /// Zero payload and no checksum; the caller sets fields, then calls VerifyData.
        /// </summary>
        public enpkgBoosterPowerDC() : base(9)
        {

        }


        /// <summary>
        /// The array allocated by base(9) is discarded and the given packet's array is shared.
        /// </summary>
        public enpkgBoosterPowerDC(GaltalixNet_Packet pkg) : base(9)
        {
            Data = pkg.Data;
        }

        /// <summary>
        /// 模块地址，范围为0~127，最大支持128个功能模块
        /// </summary>
        public Byte Target_Address
        {
            get
            {
                // Low seven bits of byte 5, so 0–127; e.g. setting 200 stores 200 & 0x7F = 72.
                return (Byte)(Data[5] & 0x7F);
            }
            set
            {
                // Bit 7 of byte 5 is preserved across writes; only the address bits are replaced.
                Data[5] = (Byte)(Data[5] & 0x80);
                Data[5] = (Byte)(Data[5] | (value & 0x7F));
            }
        }

        /// <summary>
        /// 电源开关：ON or OFF
        /// </summary>
        public _DXDCNET_BOOSTER_POWER POWER
        {
            get
            {
                // Byte 6 holds four independent flags: 0x80 power on, 0x40 DC mode (clear means
                // DCC), 0x20 positive polarity, 0x10 auto report. Each setter touches only its own
                // bit, so the order they are set in does not matter.
                return ((Data[6] & 0x80) == 0x80) ? _DXDCNET_BOOSTER_POWER.ON : _DXDCNET_BOOSTER_POWER.OFF;
            }
            set
            {
                // Any value other than ON clears the bit and reads back as OFF.
                if (value == _DXDCNET_BOOSTER_POWER.ON)
                    Data[6] |= 0x80;
                else
                    Data[6] &= 0x7F;
            }
        }

        /// <summary>
        /// 输出电平类型：DC电压输出
        /// </summary>
        public _DXDCNET_BOOSTER_OUTPUT_MODE OUTPUT_MODE
        {
            get
            {
                return ((Data[6] & 0x40) == 0x40) ? _DXDCNET_BOOSTER_OUTPUT_MODE.V_DC : _DXDCNET_BOOSTER_OUTPUT_MODE.V_DCC;
            }
            set
            {
                // Only V_DCC clears bit 6; every other mode value sets it and reads back as V_DC.
                if (value == _DXDCNET_BOOSTER_OUTPUT_MODE.V_DCC)
                {
                    Data[6] &= 0xBF;
                }
                else
                {
                    Data[6] |= 0x40;
                }
            }
        }

        /// <summary>
        /// 设置轨道电能极性：POSITIVE 或 NEGTIVE
        /// </summary>
        public _DXDCNET_BOOSTER_DC_DIRECTION DC_DIRECTION
        {
            get
            {
                // A clear bit 5 reads as NEGATIVE.
                return ((Data[6] & 0x20) == 0x20) ? _DXDCNET_BOOSTER_DC_DIRECTION.POSITIVE : _DXDCNET_BOOSTER_DC_DIRECTION.NEGATIVE;
            }
            set
            {
                if (value == _DXDCNET_BOOSTER_DC_DIRECTION.POSITIVE)
                    Data[6] |= 0x20;
                else
                    Data[6] &= 0xDF;
            }
        }

        /// <summary>
        /// 开启或关闭自动告警信息：ON or OFF
        /// </summary>
        public _DXDCNET_BOOSTER_AUTO_REPORT AUTO_REPORT
        {
            get
            {
                // Bit 4 of byte 6.
                return ((Data[6] & 0x10) == 0x10) ? _DXDCNET_BOOSTER_AUTO_REPORT.ON : _DXDCNET_BOOSTER_AUTO_REPORT.OFF;
            }
            set
            {
                if (value == _DXDCNET_BOOSTER_AUTO_REPORT.ON)
                    Data[6] |= 0x10;
                else
                    Data[6] &= 0xEF;
            }
        }
        /// <summary>
        /// 设置输出电压
        /// </summary>
        public Byte VOLTAGE
        {
            get
            {
                // Byte 7 is stored and returned as given; no scaling is applied here.
                return Data[7];
            }
            set
            {
                Data[7] = value;
            }
        }
    }

    /// <summary>
    /// 以Booster作为采样终端的模块供电控制
    /// </summary>
    public class enpkgBoosterPowerDCC : GaltalixNet_Packet
    {
        /// <summary>
        /// 初始化电源控制对象
        /// </summary>
        public enpkgBoosterPowerDCC(byte address,
            byte target_address,
            _DXDCNET_BOOSTER_POWER power,
            _DXDCNET_BOOSTER_AUTO_REPORT report,
            _DXDCNET_BOOSTER_OUTPUT_V output
            ) : base(9)
        {
            // Same 9-byte layout as the DC variant, but the command is T_COMMAND_BOOSTERPOWER and
            // OUTPUT_MODE is forced to V_DCC, clearing bit 6. The polarity bit 0x20 stays zero and
            // has no property on this class.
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
        /// Overload that takes a raw byte for byte 7 instead of an enum value; both overloads write
        /// the same byte through different properties.
        /// </summary>
        public enpkgBoosterPowerDCC(byte address,
            byte target_address,
            _DXDCNET_BOOSTER_POWER power,
            _DXDCNET_BOOSTER_AUTO_REPORT report,
            byte output
            ) : base(9)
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

        /// <summary>
        /// Zero payload and no checksum.
        /// </summary>
        public enpkgBoosterPowerDCC() : base(9)
        {

        }


        /// <summary>
        /// Shares the given packet's array after the buffer from base(9) is replaced.
        /// </summary>
        public enpkgBoosterPowerDCC(GaltalixNet_Packet pkg) : base(9)
        {
            Data = pkg.Data;
        }

        /// <summary>
        /// 模块地址，范围为0~127，最大支持128个功能模块
        /// </summary>
        public Byte Target_Address
        {
            get
            {
                // Same 7-bit rule as the DC variant: bit 7 of byte 5 is preserved on write, and
                // e.g. 130 stores 2.
                return (Byte)(Data[5] & 0x7F);
            }
            set
            {
                Data[5] = (Byte)(Data[5] & 0x80);
                Data[5] = (Byte)(Data[5] | (value & 0x7F));
            }
        }

        /// <summary>
        /// 电源开关：ON or OFF
        /// </summary>
        public _DXDCNET_BOOSTER_POWER POWER
        {
            get
            {
                // Bit 7 of byte 6.
                if ((Data[6] & 0x80) == 0x80)
                {
                    return _DXDCNET_BOOSTER_POWER.ON;
                }
                else
                {
                    return _DXDCNET_BOOSTER_POWER.OFF;
                }

            }
            set
            {
                if (value == _DXDCNET_BOOSTER_POWER.ON)
                    Data[6] |= 0x80;
                else
                    Data[6] &= 0x7F;
            }
        }

        /// <summary>
        /// 输出电平类型：DC电压输出
        /// </summary>
        public _DXDCNET_BOOSTER_OUTPUT_MODE OUTPUT_MODE
        {
            get
            {
                // A frame with bit 6 set reads as V_DC even through this class, so the mode comes
                // from the bytes rather than from the class used.
                if ((Data[6] & 0x40) == 0x40)
                {
                    return _DXDCNET_BOOSTER_OUTPUT_MODE.V_DC;
                }
                else
                {
                    return _DXDCNET_BOOSTER_OUTPUT_MODE.V_DCC;
                }
            }
            set
            {
                // Only V_DCC clears bit 6; other values set it.
                if (value == _DXDCNET_BOOSTER_OUTPUT_MODE.V_DCC)
                {
                    Data[6] &= 0xBF;
                }
                else
                {
                    Data[6] |= 0x40;
                }
            }
        }

        /// <summary>
        /// 开启或关闭自动告警信息：ON or OFF
        /// </summary>
        public _DXDCNET_BOOSTER_AUTO_REPORT AUTO_REPORT
        {
            get
            {
                // Bit 4 of byte 6; bits 7 and 6 hold power and mode.
                if ((Data[6] & 0x10) == 0x10)
                {
                    return _DXDCNET_BOOSTER_AUTO_REPORT.ON;
                }
                else
                {
                    return _DXDCNET_BOOSTER_AUTO_REPORT.OFF;
                }
            }
            set
            {
                if (value == _DXDCNET_BOOSTER_AUTO_REPORT.ON)
                    Data[6] |= 0x10;
                else
                    Data[6] &= 0xEF;
            }
        }
        /// <summary>
        /// OUTPUT_V and OutVoltage are two views of byte 7. One casts to the enum and the other is
        /// the raw number, so setting either changes both.
        /// </summary>
        public _DXDCNET_BOOSTER_OUTPUT_V OUTPUT_V
        {
            get
            {
                // A byte with no matching enum member still casts to an enum value without error.
                return (_DXDCNET_BOOSTER_OUTPUT_V)Data[7];
            }
            set
            {
                Data[7] = (Byte)value;
            }
        }
        /// <summary>
        /// 自定义数据输出电压
        /// </summary>
        public byte OutVoltage
        {
            get
            {
                // Raw byte 7, 0–255.
                return (byte)Data[7];
            }
            set
            {
                Data[7] = value;
            }
        }
    }

    /// <summary>
    /// DCC数据包透传指令
    /// </summary>
    public class enpkgDccPacket : GaltalixNet_Packet
    {
        /// <summary>
        /// 初始化DCC数据包指令
        /// </summary>
        /// <param name="device_address">设备地址</param>
        /// <param name="length">DCC数据包长度</param>
        /// <param name="packet">DCC数据包</param>
        public enpkgDccPacket(byte device_address,
                            int length,
                            Byte[] packet)
        {
            // No size is passed to base, so the parameterless base constructor first allocates a
            // 16-byte frame, which is replaced here. Six bytes of overhead (two 0xFF, type/length,
            // address, command, checksum) surround the DCC bytes, e.g. length 3 gives a 9-byte
            // frame.
            Data = new Byte[length + 6];
            Data[0] = Data[1] = 0XFF;
            // Packet_Length becomes length + 4. A length above 11 makes it 16 or more and the
            // setter throws; with length 0 the nibble stays 0.
            if (length > 0)
                Packet_Length = length + 6 - 2;
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Device_Address = device_address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_DCC_PACKET;
            // Has to follow the Packet_Length assignment, because the setter sizes its copy from
            // that nibble.
            DCCPacket = packet;
            // Runs last so the checksum at index length + 5 covers the copied DCC bytes.
            VerifyData();
        }

        public Byte[] DCCPacket
        {
            get
            {
                // The payload size is Packet_Length - 4; e.g. Packet_Length 7 copies bytes 5, 6
                // and 7 into a 3-byte array.
                Byte[] bytes = new Byte[Packet_Length + 2 - 6];
                // The last payload index is Packet_Length + 1, because the frame is Packet_Length
                // + 2 bytes long and its final byte is the checksum.
                for (int i = 5; i < Packet_Length + 1; i++)
                {
                    bytes[i - 5] = Data[i];
                }
                return bytes;
            }
            set
            {
                // An array of any other length is ignored without error and the payload keeps its
                // previous bytes, which are zero in a new frame; a null array throws
                // NullReferenceException at value.Length.
                if (value.Length == Packet_Length + 2 - 6)
                {
                    for (int i = 5; i < Packet_Length + 1; i++)
                    {
                        Data[i] = value[i - 5];
                    }
                }
            }
        }
    }

    /// <summary>
    /// 设备远程配置数据指令
    /// </summary>
    public class enpkgDeviceConfigData : GaltalixNet_Packet
    {
        /// <summary>
        /// 初始化设备配置数据指令
        /// </summary>
        /// <param name="address">设备地址</param>
        /// <param name="configDataType">设备数据配置数据类型</param>
        public enpkgDeviceConfigData(byte address,
            _DXDCNET_CONFIG_DATA_TYPE configDataType,
            byte start,
            byte datalength,
            byte[] configdata) : base(16)
        {
            // 16-byte frame with length nibble 14: type in byte 5, start/length nibbles in byte 6,
            // up to eight data bytes in 7–14, checksum in 15.
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_DEVICE_CONFIG_DATA;
            Device_Address = address;
            ConfigDataType = configDataType;
            StartPosition = start;
            // Has to come before ConfigData, because the ConfigData setter stops copying at
            // ConfigDataLength; with the nibble still zero it would copy nothing.
            ConfigDataLength = datalength;
            // A null array, or one longer than eight bytes, is skipped entirely. Bytes 7–14 then
            // stay zero while the length nibble still holds datalength.
            if (configdata != null && (configdata.Length <= 8))
                ConfigData = configdata;
            VerifyData();
        }

        /// <summary>
        /// Zero payload and no checksum.
        /// </summary>
        public enpkgDeviceConfigData() : base(16)
        {

        }

        /// <summary>
        /// Shares the given packet's array.
        /// </summary>
        public enpkgDeviceConfigData(GaltalixNet_Packet packet) : base(packet)
        {
        }

        /// <summary>
        /// 数据类型
        /// </summary>
        public _DXDCNET_CONFIG_DATA_TYPE ConfigDataType
        {
            get
            {
                return (_DXDCNET_CONFIG_DATA_TYPE)Data[5];
            }
            set
            {
                // Convert.ToByte on the enum throws OverflowException if its underlying value is
                // outside 0–255.
                Data[5] = Convert.ToByte(value);
            }
        }

        /// <summary>
        /// 状态信息数据起始地址
        /// </summary>
        public Byte StartPosition
        {
            get
            {
                // High nibble of byte 6, so 0–15.
                return (Byte)((Data[6] & 0XF0) >> 4);
            }
            set
            {
                // Keep the length nibble. The 0xF0 mask after the shift keeps only the value's low
                // four bits, e.g. 18 stores 2.
                Data[6] &= 0X0F;
                Data[6] |= (Byte)((value << 4) & 0XF0);
            }
        }

        /// <summary>
        /// 状态信息数据长度
        /// </summary>
        public Byte ConfigDataLength
        {
            get
            {
                // Low nibble of byte 6, 0–15; ConfigData reads this many bytes starting at index
                // 7.
                return (Byte)(Data[6] & 0X0F);
            }
            set
            {
                // Keep the start nibble; e.g. 18 stores 18 & 0x0F = 2.
                Data[6] &= 0XF0;
                Data[6] |= (Byte)(value & 0X0F);
            }
        }

        /// <summary>
        /// 状态配置数据
        /// </summary>
        public Byte[] ConfigData
        {
            get
            {
                // Returns a new array copied from byte 7 onward, so changing the result does not
                // change the frame.
                Byte[] V = new Byte[ConfigDataLength];
                for (int i = 0; i < ConfigDataLength; i++)
                {
                    V[i] = Data[7 + i];
                }
                return V;
            }
            set
            {
                // Copies at most ConfigDataLength bytes: e.g. a length nibble of 3 with a 5-byte
                // array writes only bytes 7, 8 and 9. A shorter array writes just its own bytes
                // and leaves the rest as they were.
                for (int i = 0; i < value.Length; i++)
                {
                    if (i >= ConfigDataLength)
                        return;
                    Data[7 + i] = value[i];
                }
            }
        }

    }

    /// <summary>
    /// 设备远程配置指令
    /// </summary>
    public class enpkgDeviceConfig : GaltalixNet_Packet
    {

        /// <summary>
        /// 获取配置状态的构造函数
        /// </summary>
        /// <param name="address">设备地址</param>
        /// <param name="configType">配置类型</param>
        public enpkgDeviceConfig(byte address,
            _DXDCNET_CONFIG_COMMAND configType) : base(8)
        {

            // 8-byte frame with length nibble 6: config command in byte 5, one argument byte in 6,
            // checksum in 7. This overload leaves byte 6 zero.
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_DEVICE_CONFIG;
            Device_Address = address;
            ConfigCommandType = configType;
            VerifyData();

        }

        /// <summary>
        /// 固件更新指令
        /// </summary>
        /// <param name="address">设备地址</param>
        /// <param name="UpdateFile">待更新的固件文件类型</param>
        public enpkgDeviceConfig(byte address,
            _DXDCNET_CONFIG_FILE UpdateFile) : base(8)
        {
            // Always uses DEVICE_UPDATE and puts the file type in byte 6.
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_DEVICE_CONFIG;
            Device_Address = address;
            ConfigCommandType = _DXDCNET_CONFIG_COMMAND.DEVICE_UPDATE;
            UpdateType = UpdateFile;
            VerifyData();

        }

        /// <summary>
        /// 设置WIFI工作模式指令
        /// </summary>
        /// <param name="address">设备地址</param>
        public enpkgDeviceConfig(byte address,
                                _DXDCNET_CONFIG_DATA_STA setSTA) : base(8)
        {
            // Byte 6 becomes 1 only when setSTA equals ON; any other value writes 0.
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_DEVICE_CONFIG;
            Device_Address = address;
            ConfigCommandType = _DXDCNET_CONFIG_COMMAND.DEVICE_WIFI_STA;
            STAInstall = (setSTA == _DXDCNET_CONFIG_DATA_STA.ON);
            VerifyData();
        }

        /// <summary>
        /// 防火墙开启设置
        /// </summary>
        /// <param name="address">设备地址</param>
        /// <param name="setfirewall">防火墙开关</param>
        public enpkgDeviceConfig(byte address,
                                _DXDCNET_CONFIG_DATA_FIREWALL setfirewall) : base(8)
        {
            // Same 1/0 mapping as the STA overload, but under DEVICE_FIREWALL.
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_DEVICE_CONFIG;
            Device_Address = address;
            ConfigCommandType = _DXDCNET_CONFIG_COMMAND.DEVICE_FIREWALL;
            FirewallOpen = (setfirewall == _DXDCNET_CONFIG_DATA_FIREWALL.ON);
            VerifyData();
        }

        /// <summary>
        /// 设置WIFI工作模式指令
        /// </summary>
        /// <param name="address">设备地址</param>
        public enpkgDeviceConfig(byte address,
            _DXDCNET_CONFIG_DATA_WIFI setwifi) : base(8)
        {
            // Writes the WiFi enum value itself into byte 6 rather than a 1/0 flag.
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_DEVICE_CONFIG;
            Device_Address = address;
            ConfigCommandType = _DXDCNET_CONFIG_COMMAND.DEVICE_WIFI_AP;
            setWIFI = setwifi;
            VerifyData();
        }


        /// <summary>
        /// Zero payload and no checksum.
        /// </summary>
        public enpkgDeviceConfig() : base(8)
        {
        }

        /// <summary>
        /// Shares the given packet's array.
        /// </summary>
        public enpkgDeviceConfig(GaltalixNet_Packet packet) : base(packet)
        {
        }

        /// <summary>
        /// 设备操作指令
        /// </summary>
        public _DXDCNET_CONFIG_COMMAND ConfigCommandType
        {
            get
            {
                // Byte 5 read as the config command; the overload that built the frame decides how
                // byte 6 was filled.
                return (_DXDCNET_CONFIG_COMMAND)Data[5];
            }
            set
            {
                Data[5] = Convert.ToByte(value);
            }
        }

        /// <summary>
        /// 设置的固件文件名
        /// </summary>
        public _DXDCNET_CONFIG_FILE UpdateType
        {
            get
            {
                return (_DXDCNET_CONFIG_FILE)Data[6];
            }
            set
            {
                // Byte 6 is also written by STAInstall, FirewallOpen and setWIFI, none of which
                // has a getter.
                Data[6] = (byte)value;
            }
        }

        /// <summary>
        /// WIFI工作模式
        /// </summary>
        public bool STAInstall
        {
            set
            {
                // Writes exactly 1 or 0, replacing the whole byte.
                if (value)
                    Data[6] = 1;
                else
                    Data[6] = 0;
            }
        }

        /// <summary>
        /// firewall
        /// </summary>
        public bool FirewallOpen
        {
            set
            {
                if (value)
                    Data[6] = 1;
                else
                    Data[6] = 0;
            }
        }
        /// <summary>
        /// 设置WIFI工作模式
        /// </summary>
        public _DXDCNET_CONFIG_DATA_WIFI setWIFI
        {
            set
            {
                // Convert.ToByte throws OverflowException for enum values outside 0–255.
                Data[6] = Convert.ToByte(value);

            }
        }
    }


    /// <summary>
    /// 设备远程配置响应指令
    /// </summary>
    public class enpkgDeviceConfigAck : GaltalixNet_Packet
    {
        /// <summary>
        /// 设备远程配置响应指令
        /// </summary>
        /// <param name="address">设备地址</param>
        public enpkgDeviceConfigAck(byte address,
            _DXDCNET_CONFIG_ACKSOURCE processType,
            byte process) : base(9)
        {

            // 9-byte frame: ack type in byte 5, source in byte 6, a progress/result byte in 7,
            // checksum in 8. AckType is not set here, so byte 5 stays 0.
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_DEVICE_CONFIG_ACK;
            Device_Address = address;
            SourceType = processType;
            Process = process;
            VerifyData();

        }

        /// <summary>
        /// Zero payload and no checksum.
        /// </summary>
        public enpkgDeviceConfigAck() : base(9)
        {

        }

        /// <summary>
        /// Shares the given packet's array.
        /// </summary>
        public enpkgDeviceConfigAck(GaltalixNet_Packet packet) : base(packet)
        {
        }

        /// <summary>
        /// 响应类型
        /// </summary>
        public _DXDCNET_CONFIG_ACKTYPE AckType
        {
            get
            {
                // Byte 5 cast to the enum.
                return (_DXDCNET_CONFIG_ACKTYPE)Data[5];
            }
            set
            {
                Data[5] = Convert.ToByte(value);
            }
        }

        /// <summary>
        /// 响应源
        /// </summary>
        public _DXDCNET_CONFIG_ACKSOURCE SourceType
        {
            get
            {
                return (_DXDCNET_CONFIG_ACKSOURCE)Data[6];
            }
            set
            {
                Data[6] = Convert.ToByte(value);
            }
        }

        /// <summary>
        /// 响应结果
        /// </summary>
        public Boolean Result
        {
            get
            {
                // Bit 7 of byte 7. Result, code, reason and Process all read that same byte: e.g.
                // 0xA5 gives Result true, code 2, reason 5 and Process 165.
                return (Data[7] & 0x80) == 0x80;
            }
        }

        /// <summary>
        /// 进度原因
        /// </summary>
        public byte reason
        {
            get
            {
                // Low four bits of byte 7, 0–15.
                return (byte)(Data[7] & 0x0f);
            }
        }

        /// <summary>
        /// 进度代码
        /// </summary>
        public byte code
        {
            get
            {
                // Bits 4–6 of byte 7, 0–7.
                return (byte)((Data[7] & 0x70) >> 4);
            }
        }

        /// <summary>
        /// 进度百分比
        /// </summary>
        public int Process
        {
            get
            {
                // Whole byte 7, overlapping Result, code and reason.
                return Data[7];
            }
            set
            {
                // The cast keeps only the low eight bits, e.g. 300 stores 44 under default
                // unchecked arithmetic. This setter is the only way those bit fields get written.
                Data[7] = (byte)value;
            }
        }

    }

    /// <summary>
    /// 设备下载指令
    /// </summary>
    public class enpkgDeviceDownload : GaltalixNet_Packet
    {
        /// <summary>
        /// 设备下载类构造函数
        /// </summary>
        /// <param name="address">设备地址</param>
        /// <param name="download_type">设备下载类型</param>
        /// <param name="userid">用户ID，软件自动生成</param>
        /// <param name="key">下载密钥，客户携带</param>
        public enpkgDeviceDownload(
            byte address,
            _DXDCNET_CONFIG_FILE download_type,
            uint userid,
            String key
            ) : base(16)
        {

            // 16-byte frame: byte 5 packs the download type (high nibble) with UserID bits 24–27
            // (low nibble), bytes 6–8 hold the rest of UserID, bytes 9–14 the six-character key,
            // and byte 15 the checksum.
            Device_Type = _DXDCNET_DEVICE_TYPE.T_THROTTLE;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_DEVICE_DOWNLOAD;
            Device_Address = address;
            DownloadType = download_type;
            UserID = userid;
            Key = key;
            VerifyData();
        }

        /// <summary>
        /// Zero payload and no checksum; this class has no constructor that wraps an existing
        /// packet.
        /// </summary>
        public enpkgDeviceDownload() : base(16)
        {

        }

        /// <summary>
        /// 设备固件下载类型，见DXDCNET_CONFIG_FILE
        /// </summary>
        public _DXDCNET_CONFIG_FILE DownloadType
        {
            get
            {
                // High nibble of byte 5, so only enum values 0–15 survive a round trip.
                return (_DXDCNET_CONFIG_FILE)((Data[5] & 0XF0) >> 4);
            }
            set
            {
                // Clear only the type nibble so the UserID bits below it are kept; the mask drops
                // any bits above the fourth.
                Data[5] &= 0X0F;
                Data[5] |= (Byte)(((Byte)value << 4) & 0XF0);
            }
        }

        /// <summary>
        /// 用户ID,用户重新联网后仍不改变
        /// </summary>
        public uint UserID
        {
            get
            {
                // A big-endian 28-bit number: the low nibble of byte 5 is the top four bits,
                // followed by bytes 6, 7 and 8.
                return (UInt32)((Data[5] & 0X0F) * (0X1000000) +
                        Data[6] * (0X10000) +
                        Data[7] * (0X100) +
                        Data[8]);
            }
            set
            {
                // Bits above 27 are dropped: e.g. 0x12345678 stores nibble 2, then 0x34, 0x56 and
                // 0x78, and reads back as 0x02345678.
                Data[5] &= 0XF0;
                Data[5] |= (Byte)((value / 0X1000000) & 0X0F);
                Data[6] = (Byte)((value % 0X1000000) / 0X10000);
                Data[7] = (Byte)((value % 0X10000) / 0X100);
                Data[8] = (Byte)(value % 0X100);
            }
        }

        /// <summary>
        /// 下载密钥
        /// </summary>
        public String Key
        {
            get
            {
                // Bytes 9–14 decoded as ASCII; any byte above 0x7F decodes as '?'.
                Byte[] bs = new Byte[6];
                bs[0] = Data[9];
                bs[1] = Data[10];
                bs[2] = Data[11];
                bs[3] = Data[12];
                bs[4] = Data[13];
                bs[5] = Data[14];
                return Encoding.ASCII.GetString(bs);
            }
            set
            {
                // Encoding.ASCII maps each non-ASCII character to '?', so the byte count equals
                // the character count. A key that is not exactly six characters is ignored and
                // bytes 9–14 keep their previous values; a null key makes GetBytes throw
                // ArgumentNullException.
                Byte[] bs = Encoding.ASCII.GetBytes(value);
                if (bs.Length == 6)
                {
                    Data[9] = bs[0];
                    Data[10] = bs[1];
                    Data[11] = bs[2];
                    Data[12] = bs[3];
                    Data[13] = bs[4];
                    Data[14] = bs[5];
                }
            }
        }
    }

    /// <summary>
    /// 系统控制台反馈信息指令
    /// </summary>
    public class enpkgDeviceFeedback : GaltalixNet_Packet
    {
        /// <summary>
        /// 系统控制台返回信息
        /// </summary>
        /// <param name="source_type">设备类型</param>
        /// <param name="source_address">设备编号</param>
        /// <param name="car_address">控制器控制的机车编号</param>
        /// <param name="car_position">机车在RailWay上的位置，0xFFFF为移出控制范围，0~N为有效（N为属于RailWay上的ULocomotiveBlock数量）</param>
        /// <param name="car_charge">备用</param>
        public enpkgDeviceFeedback(
            _DXDCNET_DEVICE_TYPE source_type,
            byte source_address,
            byte car_address,
            UInt16 car_position,
            byte car_charge) : base(13)
        {
            // 13-byte frame with length nibble 11: status bytes 5–11 and checksum at 12. Only the
            // header fields are written here, so the payload stays zero.
            Device_Type = source_type;
            Device_Address = source_address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_NETDEVICE_STATUS;
            VerifyData();
        }

        /// <summary>
        /// Zero payload and no checksum.
        /// </summary>
        public enpkgDeviceFeedback() : base(13)
        {
        }

        /// <summary>
        /// The buffer from base(13) is replaced by the given packet's array, which is shared.
        /// </summary>
        public enpkgDeviceFeedback(GaltalixNet_Packet packet) : base(13)
        {
            Data = packet.Data;
        }

        /// <summary>
        /// Bit 0 of byte 5. The accessors below read bytes 5–11 with several different meanings;
        /// which set applies to a given frame is left to the caller.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return ((Data[5] & 0x01) == 0x01);
            }
        }

        /// <summary>
        /// 电压设置反馈
        /// 实际反馈值com07
        /// </summary>
        public byte ControllerVoltageSet
        {
            get
            {
                // The same byte 5 as IsBusy, read as a whole.
                return Data[5];
            }
        }

        /// <summary>
        /// 控制器供电电压输出反馈
        /// 实际反馈值com07
        /// </summary>
        public double ControllerVoltageOut
        {
            get
            {
                // Raw byte 6 passed through Formula.DataToVoltage; these getters only pick the
                // byte and the conversion.
                return Formula.DataToVoltage(Data[6]);
            }
        }

        /// <summary>
        /// 控制器供电电压输入反馈
        /// 实际反馈值com07
        /// </summary>
        public double ControllerVoltageIn
        {
            get
            {
                return Formula.DataToVoltage(Data[7]);
            }
        }

        /// <summary>
        /// 控制器供电电流输出反馈
        /// </summary>
        public double ControllerCurrentOut
        {
            get
            {
                return Formula.DataToAmp(Data[8]);
            }
        }

        /// <summary>
        /// 控制器温度反馈
        /// </summary>
        public double ControllerTemperature
        {
            get
            {
                return Formula.DataToTemperature(Data[9]);
            }
        }

        /// <summary>
        /// 控制器告警信息
        /// </summary>
        public byte ControllerAlarm
        {
            get
            {
                return Data[10];
            }
        }

        #region for v2021

        #region 电源状态反馈

        /// <summary>
        /// 1003P电源12V输出反馈
        /// </summary>
        public double DCC1003V12
        {
            get
            {
                // The accessors in this region use the V2 conversions. Byte 5 is also read by
                // DXDCNET_V, BOOSTER_SET_V, SIGNAL_SET_V, SWITCH_SET_V and IR_SET_V.
                return Formula.DataToVoltageV2(Data[5]);
            }
        }

        /// <summary>
        /// 1003P电源12A输出反馈
        /// </summary>
        public double DCC1003A12
        {
            get
            {
                return Formula.DataToAmpV2(Data[6]);
            }
        }

        /// <summary>
        /// 1003P电源24V输出反馈
        /// </summary>
        public double DCC1003V24
        {
            get
            {
                return Formula.DataToVoltageV2(Data[7]);
            }
        }

        /// <summary>
        /// 1003P电源24A输出反馈
        /// </summary>
        public double DCC1003A24
        {
            get
            {
                return Formula.DataToAmpV2(Data[8]);
            }
        }

        /// <summary>
        /// 控制器供电电压输出反馈
        /// </summary>
        public double DXDCNET_V
        {
            get
            {
                // Same bytes and conversions as the DCC1003 accessors above: bytes 5–8 alternate
                // voltage and current.
                return Formula.DataToVoltageV2(Data[5]);
            }
        }

        /// <summary>
        /// 控制器供电电流输出反馈
        /// </summary>
        public double DXDCNET_A
        {
            get
            {
                return Formula.DataToAmpV2(Data[6]);
            }
        }
        /// <summary>
        /// 控制器供电电压输入反馈
        /// </summary>
        public double TRACK_V
        {
            get
            {
                return Formula.DataToVoltageV2(Data[7]);
            }
        }

        /// <summary>
        /// 控制器供电电流输入反馈
        /// </summary>
        public double TRACK_A
        {
            get
            {
                return Formula.DataToAmpV2(Data[8]);
            }
        }
        #endregion
        #region 功率模块状态/告警反馈

        /// <summary>
        /// Booster供电设置反馈
        /// </summary>
        public double BOOSTER_SET_V
        {
            get
            {
                // Booster layout: set voltage, output voltage, current and temperature in bytes
                // 5–8, with flags in byte 11.
                return Formula.DataToVoltageV2(Data[5]);
            }
        }

        /// <summary>
        /// Booster供电电压输出反馈
        /// </summary>
        public double BOOSTER_OUT_V
        {
            get
            {
                return Formula.DataToVoltageV2(Data[6]);
            }
        }

        /// <summary>
        /// Booster供电电流输出反馈
        /// </summary>
        public double BOOSTER_OUT_A
        {
            get
            {
                return Formula.DataToAmpV2(Data[7]);
            }
        }

        /// <summary>
        /// Booster供电电压温度反馈
        /// </summary>
        public double BOOSTER_TEMP
        {
            get
            {
                return Formula.DataToTemperature(Data[8]);
            }
        }

        /// <summary>
        /// Booster电源开关状态反馈
        /// </summary>
        public _DXDCNET_BOOSTER_POWER BOOSTER_ON
        {
            get
            {
                // Byte 11 uses the same bit positions as byte 6 of the booster power commands:
                // 0x80 power, 0x40 DC, 0x20 positive polarity, 0x10 auto report.
                return ((Data[11] & 0x80) == 0x80) ? _DXDCNET_BOOSTER_POWER.ON : _DXDCNET_BOOSTER_POWER.OFF;
            }
        }

        /// <summary>
        /// Booster轨道输出模式
        /// </summary>
        public _DXDCNET_BOOSTER_OUTPUT_MODE BOOSTER_MODE
        {
            get
            {
                return ((Data[11] & 0x40) == 0x40) ? _DXDCNET_BOOSTER_OUTPUT_MODE.V_DC : _DXDCNET_BOOSTER_OUTPUT_MODE.V_DCC;
            }
        }

        /// <summary>
        /// Booster轨道输出电压极性，当且仅当输出V_DC时生效
        /// </summary>
        public _DXDCNET_BOOSTER_DC_DIRECTION BOOSTER_DC_DIR
        {
            get
            {
                return ((Data[11] & 0x20) == 0x20) ? _DXDCNET_BOOSTER_DC_DIRECTION.POSITIVE : _DXDCNET_BOOSTER_DC_DIRECTION.NEGATIVE;
            }
        }

        /// <summary>
        /// Booster自动上报告警状态
        /// </summary>
        public _DXDCNET_BOOSTER_AUTO_REPORT BOOSTER_AUTO_REPORT
        {
            get
            {
                return ((Data[11] & 0x10) == 0x10) ? _DXDCNET_BOOSTER_AUTO_REPORT.ON : _DXDCNET_BOOSTER_AUTO_REPORT.OFF;
            }
        }

        /// <summary>
        /// Booster电压反馈值超过或低于设置值导致告警状态
        /// </summary>
        public bool BOOSTER_V_ALARM
        {
            get
            {
                // Bits 2, 1 and 0 of byte 11 are the voltage, temperature and current alarms.
                return ((Data[11] & 0x04) == 0x04);
            }
        }

        /// <summary>
        /// Booster过温告警状态
        /// </summary>
        public bool BOOSTER_T_ALARM
        {
            get
            {
                return ((Data[11] & 0x02) == 0x02);
            }
        }

        /// <summary>
        /// Booster过流告警状态
        /// </summary>
        public bool BOOSTER_A_ALARM
        {
            get
            {
                return ((Data[11] & 0x01) == 0x01);
            }
        }

        /// <summary>
        /// 信号机电源设置反馈
        /// </summary>
        public double SIGNAL_SET_V
        {
            get
            {
                return Formula.DataToVoltageV2(Data[5]);
            }
        }

        /// <summary>
        /// 信号机电源输出电压反馈
        /// </summary>
        public double SIGNAL_OUT_V
        {
            get
            {
                return Formula.DataToVoltageV2(Data[6]);
            }
        }

        /// <summary>
        /// 信号机电源输出电流反馈
        /// </summary>
        public double SIGNAL_OUT_A
        {
            get
            {
                return Formula.DataToAmpV2(Data[7]);
            }
        }

        /// <summary>
        /// 信号机状态反馈1-2进制
        /// </summary>
        public String SINGAL_STATUS
        {
            get
            {

                // Bytes 8–11 become eight groups of four binary digits joined by underscores, high
                // nibble first; e.g. byte 8 = 0xA5 starts "1010_0101", and "(1)" is appended at
                // the end.
                return Convert.ToString((Data[8] & 0xF0) >> 4, 2).PadLeft(4, '0') + "_" +
                Convert.ToString((Data[8] & 0x0F), 2).PadLeft(4, '0') + "_" +
                Convert.ToString((Data[9] & 0xF0) >> 4, 2).PadLeft(4, '0') + "_" +
                Convert.ToString((Data[9] & 0x0F), 2).PadLeft(4, '0') + "_" +
                Convert.ToString((Data[10] & 0xF0) >> 4, 2).PadLeft(4, '0') + "_" +
                Convert.ToString((Data[10] & 0x0F), 2).PadLeft(4, '0') + "_" +
                Convert.ToString((Data[11] & 0xF0) >> 4, 2).PadLeft(4, '0') + "_" +
                Convert.ToString((Data[11] & 0x0F), 2).PadLeft(4, '0') + "(1)";
            }
        }

        /// <summary>
        /// 道岔电源设置反馈
        /// </summary>
        public double SWITCH_SET_V
        {
            get
            {
                return Formula.DataToVoltageV2(Data[5]);
            }
        }

        /// <summary>
        /// 道岔电源输出电压反馈
        /// </summary>
        public double SWITCH_OUT_V
        {
            get
            {
                return Formula.DataToVoltageV2(Data[6]);
            }
        }

        /// <summary>
        /// 道岔电源输出电流反馈
        /// </summary>
        public double SWITCH_OUT_A
        {
            get
            {
                return Formula.DataToAmpV2(Data[7]);
            }
        }

        /// <summary>
        /// 道岔状态反馈1-15个道岔
        /// </summary>
        public Byte SWITCH_STATUS
        {
            get
            {
                // Byte 8 as a whole.
                return Data[8];
            }
        }

        /// <summary>
        /// 分区状态反馈1-16个分区
        /// </summary>
        public UInt16 BLOCK_STATUS
        {
            get
            {
                // Byte 8 is the high byte, e.g. 0x12 and 0x34 give 0x1234.
                return (UInt16)((Data[8] << 8) + Data[9]);
            }
        }
        /// <summary>
        /// 红外状态反馈1-8
        /// </summary>
        public double IR_SET_V
        {
            get
            {
                // Same set/output/current pattern on bytes 5–7.
                return Formula.DataToVoltageV2(Data[5]);
            }
        }
        public double IR_OUT_V
        {
            get
            {
                return Formula.DataToVoltageV2(Data[6]);
            }
        }
        public double IR_OUT_A
        {
            get
            {
                return Formula.DataToAmpV2(Data[7]);
            }
        }
        /// <summary>
        /// 红外状态反馈1-16
        /// </summary>
        public UInt32 IR_STATUS
        {
            get
            {
                // Bytes 8–11 big-endian. A byte 8 of 0x80 or more makes the int sum negative, but
                // the cast to UInt32 keeps the same bits under default unchecked arithmetic.
                return (UInt32)((Data[8] << 24) + (Data[9] << 16) + (Data[10] << 8) + Data[11]);
            }
        }
        #endregion

    }
    #endregion

    /// <summary>
    /// RailwayPosition 反馈信息
    /// </summary>
    public class enpkgLocoBlock : GaltalixNet_Packet
    {
        /// <summary>
        /// RailwayPosition 反馈信息
        /// </summary>
        /// <param name="car_address">反馈机车编号</param>
        /// <param name="car_position">反馈机车位置</param>
        /// <param name="car_charge">备用</param>
        public enpkgLocoBlock(
            byte source_address,
            byte car_address,
            UInt16 car_position,
            byte car_charge) : base(13)
        {
            // 13-byte frame like the feedback packet; only the header is written and bytes 5–11
            // stay zero.
            Device_Type = _DXDCNET_DEVICE_TYPE.T_FEEDBACK;
            Device_Address = source_address;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_BLOCK;
            VerifyData();
        }

        public enpkgLocoBlock() : base(13)
        {
        }

        /// <summary>
        /// Shares the given packet's array.
        /// </summary>
        public enpkgLocoBlock(GaltalixNet_Packet packet) : base(packet)
        {
        }

        /// <summary>
        /// 反馈模块端口号
        /// </summary>
        public Byte Port_Index
        {
            get
            {
                // Byte 5 packs the port in its low nibble with four flags above it: 0x80 occupied,
                // 0x40 short, 0x20 direction flag, 0x10 speed flag.
                return Convert.ToByte(Data[5] & 0x0F);
            }
        }

        /// <summary>
        /// 反馈模块的机车占用状态
        /// </summary>
        public Boolean Is_Engross
        {
            get
            {
                return (Data[5] & 0x80) > 0;
            }
        }

        /// <summary>
        /// 反馈模块的分区短路状态
        /// </summary>
        public Boolean Is_Short
        {
            get
            {
                return (Data[5] & 0x40) > 0;
            }
        }

        /// <summary>
        /// 反馈模块的分区机车换向信号
        /// </summary>
        public Boolean Is_Direction_Flag
        {
            get
            {
                return (Data[5] & 0x20) > 0;
            }
        }

        /// <summary>
        /// 反馈模块的分区机车调速信号
        /// </summary>
        public Boolean Is_Speed_Flag
        {
            get
            {
                return (Data[5] & 0x10) > 0;
            }
        }

        /// <summary>
        /// 机车运行方向当前状态
        /// </summary>
        public _DXDCNET_LOCO_DIRECTION Loco_Direction
        {
            get
            {
                // Bit 7 of byte 8 set reads as T_LOCO_DIRECTION_F and clear as T_LOCO_DIRECTION_R;
                // the speed is in bits 0–6 of the same byte.
                return (Data[8] & 0x80) > 0 ? _DXDCNET_LOCO_DIRECTION.T_LOCO_DIRECTION_F : _DXDCNET_LOCO_DIRECTION.T_LOCO_DIRECTION_R;
            }
        }

        /// <summary>
        /// 机车运行速度,标准DCC协议速度值
        /// </summary>
        public Byte Loco_Speed
        {
            get
            {
                // Bits 0–6 of byte 8, so 0–127.
                return Convert.ToByte(Data[8] & 0x7F);
            }
        }

        /// <summary>
        /// 控制终端表征环境温度的量
        /// </summary>
        public Byte Loco_Temperature
        {
            get
            {
                return Data[9];
            }
        }

        /// <summary>
        /// 装包时机车地址类型
        /// </summary>
        public Boolean Is_LongAddress
        {
            get
            {
                // Bit 7 of byte 7 holds this flag; Loco_Address masks it off.
                return (Data[7] & 0x80) > 0;
            }
        }

        /// <summary>
        /// 装包时机车地址
        /// </summary>
        public UInt16 Loco_Address
        {
            get
            {
                // Little-endian: byte 6 is the low part and bits 0–6 of byte 7 the high part. E.g.
                // byte 6 = 0x34 and byte 7 = 0x81 give a long address of 1*256 + 52 = 308.
                return Convert.ToUInt16((Data[7] & 0x7F) * 256 + Data[6]);
            }
        }

        /// <summary>
        /// 装包时机车控制请求提交的地址
        /// </summary>
        public UInt16 Loco_Ack_Address
        {
            get
            {
                // Same encoding in bytes 10–11; the top bit of byte 11 is ignored.
                return Convert.ToUInt16((Data[11] & 0x7F) * 256 + Data[10]);
            }
        }
    }

    /// <summary>
    /// 机车控制协议的基类，提供与机车相关的操作
    /// 包括：允许接收机车控制器的控制，机车速度反馈，机车归属查询等
    /// </summary>
    public class enpkgLocoControlAck : GaltalixNet_Packet
    {
        /// <summary>
        /// 机车控制基类构造函数
        /// </summary>
        /// <param name="long_address">长地址为ture</param>
        /// <param name="address">机车地址</param>
        /// <param name="throttle">控制终端地址</param>
        public enpkgLocoControlAck(bool long_address,
            UInt16 address,
            byte throttle) : base(9)
        {
            // 9-byte frame addressed to 0: flag and high address bits in byte 5, low address byte
            // in 6, throttle in 7, checksum in 8. Is_Long_Address has to be set before
            // Loco_Address, because the address setter picks its encoding from that bit.
            Device_Type = _DXDCNET_DEVICE_TYPE.T_COMMAND_STATION;
            Device_Address = 0;
            Command_Type = _DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_CONTROL_REQUEST_ACK;
            Is_Long_Address = long_address;
            Loco_Address = address;
            Throttle_Address = throttle;
            VerifyData();
        }

        /// <summary>
        /// Zero payload and no checksum.
        /// </summary>
        public enpkgLocoControlAck() : base(9)
        {
        }

        /// <summary>
        /// Shares the given packet's array.
        /// </summary>
        public enpkgLocoControlAck(GaltalixNet_Packet packet) : base(packet)
        {
        }

        /// <summary>
        /// 是否长地址
        /// </summary>
        public Boolean Is_Long_Address
        {
            get
            {
                // Bit 7 of byte 5.
                return (Data[5] & 0x80) > 0;
            }
            set
            {
                if (value)
                    Data[5] |= 0x80;
                else
                    Data[5] &= 0x7F;
            }
        }

        /// <summary>
        /// 待控制的机车地址
        /// </summary>
        public UInt16 Loco_Address
        {
            get
            {
                // Long form: bits 0–5 of byte 5 are the high part and byte 6 the low part, so
                // 0–16383. Short form: only bits 0–6 of byte 6, so 0–127.
                return Is_Long_Address ? Convert.ToUInt16((Data[5] & 0x3F) * 256 + Data[6]) : Convert.ToUInt16(Data[6] & 0x7F);
            }
            set
            {
                // The short form writes byte 6 only and leaves byte 5 untouched, e.g. 200 stores
                // 200 & 0x7F = 72.
                if (!Is_Long_Address)
                    Data[6] = Convert.ToByte(value % 256 & 0x7F);
                else
                {
                    Data[6] = Convert.ToByte(value % 256);
                    // Sets bit 7 again while writing the high bits, e.g. 1000 stores 0xE8 in byte
                    // 6 and 0x83 in byte 5, which reads back as 3*256 + 232 = 1000.
                    Data[5] = Convert.ToByte(value / 256 & 0x3F | 0x80);
                }

            }
        }

        /// <summary>
        /// 控制终端ID
        /// </summary>
        public Byte Throttle_Address
        {
            get
            {
                // Bit 7 is masked off on read while the setter stores the full byte, so only 0–127
                // read back unchanged.
                return Convert.ToByte(Data[7] & 0x7F);
            }
            set
            {
                Data[7] = value;
            }
        }
    }


}
