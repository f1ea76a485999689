/*
 * Unit tests for the EvneVia.V3 packet classes. Most cases build a packet, check its raw Data
 * bytes, and then rebuild it from those bytes through Received to see that the properties read
 * back. ChecksumHolds checks the frame's XOR check byte. A few cases compare against EvneVia.V1
 * and V2 classes.
 */
using System;
using System.Linq;
using EvneVia.V3;
using Xunit;

namespace PellaVel.Tests
{
    /// <summary>
    /// EvneVia.V3 数据包: 帧格式与各指令组
    /// </summary>
    public class EvneViaPacketTests
    {
        static bool ChecksumHolds(GaltalixNet_Packet pkg)
        {
            // The XOR of all bytes, the last one included, is zero only when the last byte equals
            // the XOR of all the bytes before it. For FF FF 16 05 22 07 03, the two 0xFF bytes
            // cancel and 0x16^0x05^0x22^0x07^0x03 gives 0x35.
            return pkg.Data.Aggregate((byte)0, (v, b) => (byte)(v ^ b)) == 0;
        }

        static GaltalixNet_Packet Received(byte[] data)
        {
            // The array is assigned, not copied, so a packet read from it shares its bytes with
            // the one that built it.
            return new GaltalixNet_Packet { Data = data };
        }

        [Fact]
        public void Frame_HeaderNibblesAddressCommandChecksumAndStrings()
        {
            // Byte layout: two 0xFF header bytes, 0x16 with the type in the high nibble and the
            // length in the low nibble, address 5, command 0x22, target type 7 for T_BOOSTER,
            // target address 3, then the check byte. Packet_Length 6 counts the bytes after the
            // header (8 − 2).
            enpkgStatusRequest pkg = new enpkgStatusRequest(5, _DXDCNET_DEVICE_TYPE.T_BOOSTER, 3);

            Assert.Equal(new byte[] { 0xFF, 0xFF, 0x16, 0x05, 0x22, 0x07, 0x03, 0x35 }, pkg.Data);
            Assert.Equal(_DXDCNET_DEVICE_TYPE.T_THROTTLE, pkg.Device_Type);
            Assert.Equal(6, pkg.Packet_Length);
            Assert.Equal(_DXDCNET_COMMAND_TYPE.T_COMMAND_STATUS_REQUEST, pkg.Command_Type);
            Assert.True(ChecksumHolds(pkg));
            Assert.Equal("FF FF 16 05 22 07 03 35", pkg.ToDataString());

            // 类型与长度共用一个字节, 互不覆盖; 超过 15 的长度被拒绝, 不写入 (旧版本 V1 不写入)
            pkg.Device_Type = _DXDCNET_DEVICE_TYPE.T_SPECIAL;
            // Setting T_SPECIAL changes only the high nibble (0x16 to 0xF6). Lengths 16 and 17 do
            // not fit in four bits, so V3 throws and leaves the byte as it was, while V1 accepts
            // 16 silently and leaves its new byte at 0.
            Assert.Throws<ArgumentOutOfRangeException>(() => pkg.Packet_Length = 17);
            Assert.Equal(0xF6, pkg.Data[2]);
            Assert.Throws<ArgumentOutOfRangeException>(() => pkg.Packet_Length = 16);
            Assert.Equal(0xF6, pkg.Data[2]);
            EvneVia.V1.GaltalixNet_Packet v1 = new EvneVia.V1.GaltalixNet_Packet();
            v1.Packet_Length = 16;
            Assert.Equal(0, v1.Data[2]);

            // A subclass's ToString puts a readable description built from its fields before the
            // bracketed hex; the base packet gives only the brackets.
            enpkgAccessoryControl acc = new enpkgAccessoryControl(1, 300, true, false);
            Assert.Equal("附件控制-模块：1-端口：300-状态：True-方向：False[" + acc.ToDataString() + "]", acc.ToString());
            Assert.Equal("[" + pkg.ToDataString() + "]", pkg.ToString());
        }

        [Fact]
        public void BoosterPower_DccAndDcBitsAndVoltage()
        {
            enpkgBoosterPowerDCC dcc = new enpkgBoosterPowerDCC(0, 3, _DXDCNET_BOOSTER_POWER.ON, _DXDCNET_BOOSTER_AUTO_REPORT.OFF, (byte)150);
            // Data[5] holds target 3, Data[6] 0x80 is power on with auto report off, and Data[7]
            // holds the voltage value 150.
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0x17, 0x00, 0x20, 0x03, 0x80, 150 }, dcc.Data.Take(8).ToArray());
            Assert.True(ChecksumHolds(dcc));

            enpkgBoosterPowerDCC read = new enpkgBoosterPowerDCC(Received(dcc.Data));
            Assert.Equal(3, read.Target_Address);
            Assert.Equal(_DXDCNET_BOOSTER_POWER.ON, read.POWER);
            Assert.Equal(_DXDCNET_BOOSTER_OUTPUT_MODE.V_DCC, read.OUTPUT_MODE);
            Assert.Equal(_DXDCNET_BOOSTER_AUTO_REPORT.OFF, read.AUTO_REPORT);

            // These setters act on read, yet the asserts check dcc. They hold only because both
            // wrap the same array: power off clears Data[6] to 0x00, and OUTPUT_V rewrites the
            // voltage byte.
            read.POWER = _DXDCNET_BOOSTER_POWER.OFF;
            read.OUTPUT_V = _DXDCNET_BOOSTER_OUTPUT_V.V2_18;
            Assert.Equal(0x00, dcc.Data[6]);
            Assert.Equal(0xF9, dcc.OutVoltage);

            enpkgBoosterPowerDC dc = new enpkgBoosterPowerDC(0, 2, _DXDCNET_BOOSTER_POWER.ON, _DXDCNET_BOOSTER_DC_DIRECTION.POSITIVE, _DXDCNET_BOOSTER_AUTO_REPORT.ON, 120);
            // ON, POSITIVE and auto report ON together give 0xF0. Switching to NEGATIVE clears
            // only 0x20, giving 0xD0, and the output mode still reads V_DC.
            Assert.Equal(0xF0, dc.Data[6]);
            Assert.Equal(_DXDCNET_COMMAND_TYPE.T_COMMAND_BOOSTERPOWER_DC, dc.Command_Type);
            dc.DC_DIRECTION = _DXDCNET_BOOSTER_DC_DIRECTION.NEGATIVE;
            Assert.Equal(_DXDCNET_BOOSTER_OUTPUT_MODE.V_DC, dc.OUTPUT_MODE);
            Assert.Equal(0xD0, dc.Data[6]);

            enpkgTrackPower track = new enpkgTrackPower(Received(new enpkgTrackPower(0, 4, _DXDCNET_BOOSTER_OUTPUT_V.V1_OFF).Data));
            Assert.Equal(4, track.Target_Address);
            Assert.Equal(_DXDCNET_BOOSTER_OUTPUT_V.V1_OFF, track.OUTPUT_V);
        }

        [Fact]
        public void AccessoryAndTurnout_TargetAddressAndState()
        {
            enpkgAccessoryControl acc = new enpkgAccessoryControl(Received(new enpkgAccessoryControl(1, 300, true, true).Data));
            // 300 = 1 × 256 + 44 is stored low byte first in Data[5..6]. Data[7] = 0xC0 holds open
            // (0x80) and left (0x40), so clearing Is_Left leaves 0x80.
            Assert.Equal(new byte[] { 44, 1, 0xC0 }, acc.Data.Skip(5).Take(3).ToArray());
            Assert.Equal(300, acc.Target_Address);
            Assert.True(acc.Is_Open);
            Assert.True(acc.Is_Left);
            acc.Is_Left = false;
            Assert.Equal(0x80, acc.Data[7]);

            enpkgSwitchControl sw = new enpkgSwitchControl(Received(new enpkgSwitchControl(1, 300, false).Data));
            // Unlike the accessory packet, the switch packet puts the high part (1, with 0x80 also
            // set, so 0x81) before the low byte 44. Is_Open reads true even though the constructor
            // takes only the direction.
            Assert.Equal(new byte[] { 0x81, 44, 0x80 }, sw.Data.Skip(5).Take(3).ToArray());
            Assert.Equal(300, sw.Target_Address);
            Assert.True(sw.Is_Open);
            Assert.False(sw.Is_Left);
            Assert.True(ChecksumHolds(sw));
        }

        [Fact]
        public void Loco_SpeedFunctionAndControl()
        {
            enpkgLocoSpeed speed = new enpkgLocoSpeed(Received(new enpkgLocoSpeed(1, true, 1000, _DXDCNET_LOCO_DIRECTION.T_LOCO_DIRECTION_F, 100, _DXDCNET_SPEED_MODE.T_SPEED_MODE_128).Data));
            // 1000 = 0x3E8: the low byte 0xE8 comes first, then 0x83, which is the high part 3
            // plus the long-address bit 0x80. Data[7] holds forward in its top bit and speed 100
            // in the low seven bits. Data[8] holds the speed mode.
            Assert.Equal(new byte[] { 0xE8, 0x83, 0x80 | 100, 2 }, speed.Data.Skip(5).Take(4).ToArray());
            Assert.Equal(1000, speed.Loco_Address);
            Assert.Equal(_DXDCNET_LOCO_DIRECTION.T_LOCO_DIRECTION_F, speed.Loco_Direction);
            Assert.Equal(100, speed.Loco_Speed);

            enpkgLocoSpeed shortAddress = new enpkgLocoSpeed(1, false, 3, _DXDCNET_LOCO_DIRECTION.T_LOCO_DIRECTION_R, 127, _DXDCNET_SPEED_MODE.T_SPEED_MODE_128);
            Assert.False(shortAddress.Is_Long_Address);
            Assert.Equal(3, shortAddress.Loco_Address);
            // In reverse the top bit stays clear, so speed 127 alone fills Data[7].
            Assert.Equal(127, shortAddress.Data[7]);

            bool[] f = { true, false, true, false, true };
            enpkgLocoFunction function = new enpkgLocoFunction(Received(new enpkgLocoFunction(1, false, 3, _DXDCNET_FUNCTION_GROUP.T_FUNCTION_GROUP_1, f).Data));
            // F0–F4 map to bits 0–4: true, false, true, false, true gives 0b10101 = 0x15.
            // Assigning { false } rewrites only F0, so 0x15 becomes 0x14.
            Assert.Equal(0x15, function.Data[8]);
            Assert.Equal(_DXDCNET_FUNCTION_GROUP.T_FUNCTION_GROUP_1, function.Function_Group);
            Assert.Equal(f, function.Function.Take(5).ToArray());
            function.Function = new bool[] { false };
            Assert.Equal(0x14, function.Data[8]);
            // 旧版本小车控制: 第 8 个以后的功能不在功能字节中
            bool[] carFunction = new bool[13];
            carFunction[0] = carFunction[8] = true;
            // F0 and F8 are both set, but the byte is 0x01, so F8 is not carried in it.
            Assert.Equal(0x01, new EvneVia.V1.enpkgCarControl(1, 2, 3, carFunction).Data[7]);

            enpkgLocoControlRequestAck ack = new enpkgLocoControlRequestAck(true, 1000, 5);
            // The request ack is 10 bytes long, and loco 1000 and throttle 5 survive the round
            // trip.
            Assert.Equal(10, ack.Data.Length);
            Assert.True(ChecksumHolds(ack));
            enpkgLocoControlRequestAck ackRead = new enpkgLocoControlRequestAck(Received(ack.Data));
            Assert.Equal(1000, ackRead.Loco_Address);
            Assert.Equal(5, ackRead.Throttle_Address);

            // 长地址的高位写入 Data[5] 并保留长地址标志; 旧版本同样
            enpkgLocoControlAck controlAck = new enpkgLocoControlAck(Received(new enpkgLocoControlAck(true, 1000, 5).Data));
            Assert.True(controlAck.Is_Long_Address);
            Assert.Equal(1000, controlAck.Loco_Address);
            // The V2 classes give the same address, length and throttle as V3.
            Assert.Equal(1000, new EvneVia.V2.enpkgLocoControlAck(true, 1000, 5).Loco_Address);
            EvneVia.V2.enpkgLocoControlRequestAck v2Ack = new EvneVia.V2.enpkgLocoControlRequestAck(true, 1000, 5);
            Assert.Equal(10, v2Ack.Data.Length);
            Assert.Equal(5, v2Ack.Throttle_Address);

            enpkgLocoControlRequest request = new enpkgLocoControlRequest(2, true, 300);
            Assert.Equal(_DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_CONTROL_REQUEST, request.Command_Type);
            // Request and release both carry a long address of 300; the release is checked by
            // reading it back from its own bytes.
            Assert.Equal(300, new enpkgLocoControlRelease(Received(new enpkgLocoControlRelease(2, true, 300).Data)).Loco_Address);
        }

        [Fact]
        public void StatusFeedbackAndLocoBlock_ReadTheReportBytes()
        {
            enpkgDeviceFeedback report = new enpkgDeviceFeedback(_DXDCNET_DEVICE_TYPE.T_BOOSTER, 2, 0, 0, 0);
            // The device report is 13 bytes long. Voltages and current are tenths: 150 gives 15.0
            // V set, 148 gives 14.8 V out, 25 gives 2.5 A. The temperature byte 40 is read
            // unscaled. Data[11] = 0x80 | 0x10 | 0x04 reads as power on, auto report on and a
            // voltage alarm, with no current alarm.
            Assert.Equal(13, report.Data.Length);
            Assert.Equal(_DXDCNET_COMMAND_TYPE.T_COMMAND_NETDEVICE_STATUS, report.Command_Type);
            report.Data[5] = 150;
            report.Data[6] = 148;
            report.Data[7] = 25;
            report.Data[8] = 40;
            report.Data[11] = 0x80 | 0x10 | 0x04;
            enpkgDeviceFeedback booster = new enpkgDeviceFeedback(Received(report.Data));
            Assert.Equal(15.0, booster.BOOSTER_SET_V, 3);
            Assert.Equal(14.8, booster.BOOSTER_OUT_V, 3);
            Assert.Equal(2.5, booster.BOOSTER_OUT_A, 3);
            Assert.Equal(40.0, booster.BOOSTER_TEMP, 3);
            Assert.Equal(_DXDCNET_BOOSTER_POWER.ON, booster.BOOSTER_ON);
            Assert.Equal(_DXDCNET_BOOSTER_OUTPUT_MODE.V_DCC, booster.BOOSTER_MODE);
            Assert.Equal(_DXDCNET_BOOSTER_AUTO_REPORT.ON, booster.BOOSTER_AUTO_REPORT);
            Assert.True(booster.BOOSTER_V_ALARM);
            Assert.False(booster.BOOSTER_A_ALARM);

            // 信号板 32 路, 道岔板 8 路, 区间板 16 路, 红外板 32 路的状态位
            report.Data[8] = 0xA5;
            // The same bytes read differently for each board type. The switch status is Data[8];
            // the block status is Data[8..9] high byte first (0xA50F); the IR status is
            // Data[8..11] (0xA50F0180); the signal status is a 32-bit string in groups of four. IR
            // voltages and current reuse the Data[5..7] scaling.
            report.Data[9] = 0x0F;
            report.Data[10] = 0x01;
            report.Data[11] = 0x80;
            Assert.Equal("1010_0101_0000_1111_0000_0001_1000_0000(1)", booster.SINGAL_STATUS);
            Assert.Equal(0xA5, booster.SWITCH_STATUS);
            Assert.Equal(0xA50F, booster.BLOCK_STATUS);
            Assert.Equal(0xA50F0180u, booster.IR_STATUS);
            Assert.Equal(15.0, booster.IR_SET_V, 3);
            Assert.Equal(14.8, booster.IR_OUT_V, 3);
            Assert.Equal(2.5, booster.IR_OUT_A, 3);

            enpkgLocoBlock block = new enpkgLocoBlock(2, 0, 0, 0);
            Assert.Equal(_DXDCNET_DEVICE_TYPE.T_FEEDBACK, block.Device_Type);
            Assert.Equal(_DXDCNET_COMMAND_TYPE.T_COMMAND_LOCO_BLOCK, block.Command_Type);
            // The low bits of Data[5] give port 5, and its three high bits set engross, short and
            // the direction flag, leaving the speed flag false. Data[6..7] give long address 1000,
            // as in the speed packet. Data[8] holds forward plus speed 60, and Data[10] the ack
            // address 7.
            block.Data[5] = 0x80 | 0x40 | 0x20 | 0x05;
            block.Data[6] = 0xE8;
            block.Data[7] = 0x83;
            block.Data[8] = 0x80 | 60;
            block.Data[10] = 7;
            enpkgLocoBlock read = new enpkgLocoBlock(Received(block.Data));
            Assert.Equal(5, read.Port_Index);
            Assert.True(read.Is_Engross);
            Assert.True(read.Is_Short);
            Assert.True(read.Is_Direction_Flag);
            Assert.False(read.Is_Speed_Flag);
            Assert.True(read.Is_LongAddress);
            Assert.Equal(1000, read.Loco_Address);
            Assert.Equal(_DXDCNET_LOCO_DIRECTION.T_LOCO_DIRECTION_F, read.Loco_Direction);
            Assert.Equal(60, read.Loco_Speed);
            Assert.Equal(7, read.Loco_Ack_Address);
        }

        [Fact]
        public void Programmer_ModeRegisterAndBits()
        {
            enpkgProgrammer direct = new enpkgProgrammer(Received(new enpkgProgrammer(0, _DXDCNET_PROGRAMMER_MODE.T_DIRECT_WRITE_MODE, 300, 5).Data));
            // Register 300 puts 44 in Data[6] and its high part 1 in the low bits of Data[5], next
            // to the mode bits, giving 0xE1. Data[7] holds the value 5.
            Assert.Equal(new byte[] { 0xE1, 44, 5 }, direct.Data.Skip(5).Take(3).ToArray());
            Assert.Equal(_DXDCNET_PROGRAMMER_MODE.T_DIRECT_WRITE_MODE, direct.Programmer_Mode);
            Assert.Equal(300, direct.Programmer_Register);
            Assert.Equal(5, direct.Programmer_Data);

            enpkgProgrammer page = new enpkgProgrammer(0, _DXDCNET_PROGRAMMER_MODE.T_PAGE_WRITE_MODE, 5, 9);
            // Page mode shifts register 5 left by two and adds 0x20, giving 0x34.
            Assert.Equal(0x20 | (5 << 2), page.Data[5]);
            Assert.Equal(5, page.Programmer_Register);

            enpkgProgrammer bit = new enpkgProgrammer(0, _DXDCNET_PROGRAMMER_BIT_MODE.T_BIT_WRITE_MODE, 29, 3, true);
            // The bit-write constructor reads back as DIRECT_BIT_MODE, with position 3, the bit
            // mode and the value kept, and Data[7] = 0x03.
            Assert.Equal(_DXDCNET_PROGRAMMER_MODE.T_DIRECT_BIT_MODE, bit.Programmer_Mode);
            Assert.Equal(3, bit.Programmer_Bit_Position);
            Assert.Equal(_DXDCNET_PROGRAMMER_BIT_MODE.T_BIT_WRITE_MODE, bit.Programmer_Bit_Mode);
            Assert.True(bit.Programmer_Bit_Value);
            Assert.Equal(0x03, bit.Data[7]);
        }

        [Fact]
        public void UpdateResetAndVersion_TargetFields()
        {
            enpkgUpdateRequest update = new enpkgUpdateRequest(0, _DXDCNET_UPDATE_MODE.T_UPDATE_DECODER_MCU_MAIN, _DXDCNET_DEVICE_TYPE.T_WIRELESS, 0x80);
            // The test expects 0x58 in Data[5] and the last argument 0x80 in Data[6], with the
            // mode and target type reading back as given.
            Assert.Equal(new byte[] { 0x58, 0x80 }, update.Data.Skip(5).Take(2).ToArray());
            Assert.Equal(_DXDCNET_UPDATE_MODE.T_UPDATE_DECODER_MCU_MAIN, update.Update_Mode);
            Assert.Equal(_DXDCNET_DEVICE_TYPE.T_WIRELESS, update.Target_Device_Type);

            enpkgUpdateData data = new enpkgUpdateData(0, true, 4, new byte[] { 1, 2, 3, 4 });
            Assert.True(data.Is_Address);
            // Length reports the count of update bytes, 4 here.
            Assert.Equal(4, data.Length);
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, data.Update_Data);

            enpkgResetNetDevice reset = new enpkgResetNetDevice(0, _DXDCNET_DEVICE_TYPE.T_BOOSTER, 2);
            Assert.Equal(_DXDCNET_COMMAND_TYPE.T_COMMAND_UPDATE_RESET_NET_DEVICE, reset.Command_Type);
            // Target type 7 for T_BOOSTER, as in the frame test, then address 2; the version
            // request below gives 6 for T_SWITCH_CONTROL and address 4.
            Assert.Equal(new byte[] { 7, 2 }, reset.Data.Skip(5).Take(2).ToArray());

            enpkgVersionRequest version = new enpkgVersionRequest(0, _DXDCNET_DEVICE_TYPE.T_SWITCH_CONTROL, 4);
            Assert.Equal(new byte[] { 6, 4 }, version.Data.Skip(5).Take(2).ToArray());
            // Read from hand-built bytes: the hardware version comes from Data[5] and the software
            // version from Data[6].
            enpkgVersionData answer = new enpkgVersionData(Received(new byte[] { 0xFF, 0xFF, 0x66, 4, 0x85, 0x65, 0x12, 0x00 }));
            Assert.Equal(0x65, answer.Hardware_Version);
            Assert.Equal(0x12, answer.SoftWare_Version);
        }

        [Fact]
        public void DeviceConfigAndDownload_Fields()
        {
            enpkgDeviceConfig update = new enpkgDeviceConfig(3, _DXDCNET_CONFIG_FILE.MAIN);
            // The constructor overload is chosen by the argument's enum type: a config file gives
            // DEVICE_UPDATE, a firewall value puts 1 in Data[6], and an STA value gives
            // DEVICE_WIFI_STA.
            Assert.Equal(_DXDCNET_CONFIG_COMMAND.DEVICE_UPDATE, update.ConfigCommandType);
            Assert.Equal(_DXDCNET_CONFIG_FILE.MAIN, update.UpdateType);
            Assert.Equal(1, new enpkgDeviceConfig(3, _DXDCNET_CONFIG_DATA_FIREWALL.ON).Data[6]);
            Assert.Equal(_DXDCNET_CONFIG_COMMAND.DEVICE_WIFI_STA, new enpkgDeviceConfig(3, _DXDCNET_CONFIG_DATA_STA.OFF).ConfigCommandType);

            enpkgDeviceConfigData config = new enpkgDeviceConfigData(Received(new enpkgDeviceConfigData(3, _DXDCNET_CONFIG_DATA_TYPE.WIFI_SSID, 2, 3, new byte[] { 9, 8, 7 }).Data));
            Assert.Equal(_DXDCNET_CONFIG_DATA_TYPE.WIFI_SSID, config.ConfigDataType);
            // Start position 2 and the three data bytes survive the round trip.
            Assert.Equal(2, config.StartPosition);
            Assert.Equal(new byte[] { 9, 8, 7 }, config.ConfigData);

            enpkgDeviceConfigAck ack = new enpkgDeviceConfigAck(Received(new byte[] { 0xFF, 0xFF, 0x07, 3, 0xEA, 1, 0x11, 0xA5, 0 }));
            Assert.Equal(_DXDCNET_CONFIG_ACKTYPE.RESULT, ack.AckType);
            Assert.Equal(_DXDCNET_CONFIG_ACKSOURCE.PROCESS_UPDATE_MAIN, ack.SourceType);
            // 0xA5 splits as the top bit for Result, 2 in the three bits below it and 5 in the low
            // nibble, matching code and reason.
            Assert.True(ack.Result);
            Assert.Equal(2, ack.code);
            Assert.Equal(5, ack.reason);

            enpkgDeviceDownload download = new enpkgDeviceDownload(3, _DXDCNET_CONFIG_FILE.SOUND, 0x0A0B0C0D, "ABC123");
            Assert.Equal(_DXDCNET_CONFIG_FILE.SOUND, download.DownloadType);
            Assert.Equal(0x0A0B0C0Du, download.UserID);
            Assert.Equal("ABC123", download.Key);
            // The user ID and the six-character key read back, and the check byte still holds over
            // the longer frame.
            Assert.True(ChecksumHolds(download));
        }

        [Fact]
        public void MacAndThrottleId_Fields()
        {
            enpkgMacRequest request = new enpkgMacRequest(0, _DXDCNET_DEVICE_TYPE.T_BOOSTER, 2);
            Assert.Equal(_DXDCNET_COMMAND_TYPE.T_COMMAND_MAC_REQUEST, request.Command_Type);
            Assert.Equal(_DXDCNET_DEVICE_TYPE.T_BOOSTER, request.Target_Device_Type);
            Assert.Equal(2, request.Target_Address);

            enpkgMacAddress mac = new enpkgMacAddress(2, _DXDCNET_MAC_ADDRESS_TYPE.T_MAC_ADDRESS_HIGH);
            for (int i = 0; i < 6; i++) mac.Data[6 + i] = (byte)(i + 1);
            // Bytes 1 to 6 written into Data[6..11] come back reversed in MAC.
            Assert.Equal(new byte[] { 6, 5, 4, 3, 2, 1 }, new enpkgMacAddress(Received(mac.Data)).MAC);
            Assert.Equal(_DXDCNET_MAC_ADDRESS_TYPE.T_MAC_ADDRESS_HIGH, mac.Address_Type);

            enpkgThrottleIDAssign assign = new enpkgThrottleIDAssign(_DXDCNET_MAC_ADDRESS_TYPE.T_MAC_ADDRESS_LOW, new byte[] { 0x23, 0x10, 0x09, 0xB8 }, 0x83);
            Assert.Equal(_DXDCNET_COMMAND_TYPE.T_COMMAND_NETID_ASSIGN, assign.Command_Type);
            Assert.Equal(new byte[] { 0x23, 0x10, 0x09, 0xB8 }, assign.Mac_Head);
            // ID byte 0x83 reads as 3, so its top bit is not part of the throttle ID.
            Assert.Equal(3, assign.Throttle_ID);
        }

        [Fact]
        public void DccPacket_LengthFollowsPayload()
        {
            enpkgDccPacket dcc = new enpkgDccPacket(2, 3, new byte[] { 0x03, 0x3F, 0x3C });
            // A three-byte DCC payload makes a nine-byte frame with length 7 (9 − 2). A 12-byte
            // payload would need length 16, which is why the next line expects an exception.
            Assert.Equal(9, dcc.Data.Length);
            Assert.Equal(2, dcc.Device_Address);
            Assert.Equal(7, dcc.Packet_Length);
            Assert.Equal(_DXDCNET_COMMAND_TYPE.T_COMMAND_DCC_PACKET, dcc.Command_Type);
            Assert.Equal(new byte[] { 0x03, 0x3F, 0x3C }, dcc.DCCPacket);
            Assert.True(ChecksumHolds(dcc));
            // 长度半字节装不下 12 字节的 DCC 包: 报错, 而不是发出没有数据的包
            Assert.Throws<ArgumentOutOfRangeException>(() => new enpkgDccPacket(2, 12, new byte[12]));
        }
    }
}
