namespace EvneVia.V3
{
    public class Formula
    {
		/// <summary>
		/// 通讯板上产出的数据转换成对应的浮点数据
		/// </summary>
		/// <summary>
		/// 电压
		/// </summary>
		/// <param name="data">从211模块接收到的原始数据</param>
		/// <returns></returns>
		public static double DataToVoltage(byte data)
		{
			// For example, raw 100 gives 11.85.
			return data * 0.1185;
		}

		public static byte VoltageToData(double data)
		{
			// The result is truncated, and % 256 wraps values past 255. For example, 31 gives
			// 261.6, which becomes 5.
			return (byte)(data / 0.1185 % 256);
		}


		/// <summary>
		/// 计算电流
		/// </summary>
		/// <param name="data">从模块收到的电流数据</param>
		/// <returns>计算处理后的电流值</returns>
		public static double DataToAmp(byte data)
		{
			// For example, raw 100 gives 1.11.
			return data * 0.0111;
		}

		public static byte AmpToData(double data)
		{
			return (byte)(data / 0.0111 % 256);
		}

		/// <summary>
		/// 计算温度
		/// </summary>
		/// <param name="data">收到的温度数据</param>
		/// <returns>计算处理后的温度值</returns>
		public static double DataToTemperature(byte data)
		{
			return data;
		}

		public static byte TemperatureToData(double data)
		{
			// Values wrap at 256, so 300 gives 44.
			return (byte)(data % 256d);
		}

		/// <summary>
		/// 电压(数据*0.1)
		/// </summary>
		/// <param name="data">211模块上产出的数据</param>
		/// <returns></returns>
		public static double DataToVoltageV2(byte data)
		{
			// This is a tenth-unit scale, so raw 123 gives 12.3. It is used by the v2021 feedback
			// fields.
			return data * 0.1;
		}


		/// <summary>
		/// 电流(数据*0.1)
		/// </summary>
		/// <param name="data">收到的电流数据</param>
		/// <returns></returns>
		public static double DataToAmpV2(byte data)
		{
			return data * 0.1;
		}


	}
}
