/*
 * Declares three byte enums: speed step modes 14, 28 and 128, reverse and forward direction, and
 * function groups 1 to 3.
 */
namespace EvneVia.V2
{
    #region 机车控制模式
    public enum _DXDCNET_SPEED_MODE:byte
    {
        T_SPEED_MODE_14=0X00,
        T_SPEED_MODE_28=0x01,
        T_SPEED_MODE_128=0X02
    }
#endregion

    #region 机车方向模式
    public enum _DXDCNET_LOCO_DIRECTION:byte
    {
        T_LOCO_DIRECTION_R=0X00,
        T_LOCO_DIRECTION_F=0X01
    }
    #endregion

    public enum _DXDCNET_FUNCTION_GROUP : byte
    {
        T_FUNCTION_GROUP_1 = 0X00,
        T_FUNCTION_GROUP_2 = 0X01,
        T_FUNCTION_GROUP_3 = 0X02
    }
}
