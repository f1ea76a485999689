/*
 * Declares an internal class with no members; it builds no packet.
 */
namespace EvneVia.V1
{
    #region 重置网络设备程序命令
    class enpkgResetDevice
    {
    }
    #endregion
}
