/*
 * Converts between raw bytes and physical values by fixed scale factors: 0.1185 V or 0.0111 A per
 * count, one degree per count, and 0.1 per count for the V2 voltage and current.
 */
namespace EvneVia.V2
{
    /// <summary>
    /// 格式化数据提取
    /// </summary>
    public class Formula
    {
        // 电源模块电压 数据——转化——电压值
        public static double DataToVoltage(byte data)
        {
            return data * 0.1185;
        }
        public static byte VoltageToData(double data)
        {
            // Divides, wraps modulo 256, then truncates: 40 V gives 337.55, then 81.55, stored as
            // 81.
            return (byte)((data / 0.1185) % 256);
        }
        // 电源模块电流 数据——转化——电流值
        public static double DataToAmp(byte data)
        {
            return data * 0.0111;
        }
        public static byte AmpToData(double data)
        {
            return (byte)((data / 0.0111) % 256);
        }
        // 温度 数据转化——温度
        public static double DataToTemperature(byte data)
        {
            return data;
        }
        public static byte TemperatureToData(double data)
        {
            return (byte)(data % 256);
        }

        // V2 电压换算.数据——转化——电压值
        public static double DataToVoltageV2(byte data)
        {
            return data * 0.1;
        }
        public static double DataToAmpV2(byte data)
        {
            return data * 0.1;
        }
    }
}
