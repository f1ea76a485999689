using EvneVia;
using EvneVia.V3;

namespace DaltaTia
{
    /// <summary>
    /// 测试事件类型
    /// </summary>
    public enum TestEventType
    {
        /// <summary>
        /// TEST_NONE has value 0, so an unset TestEventType field reads as "no test".
        /// </summary>
        TEST_NONE,              //无测试
        TEST_DC,                //直流
        TEST_DCC,               //数字
        TEST_PROGRAM,           //定位
        TEST_SOUND              //音频测试
    }

    /// <summary>
    /// 事件类型
    /// </summary>
    public enum ProgramEvent
    {
        /// <summary>
        /// LOAD_MODULE has value 0, so an unset ProgramEvent field reads as LOAD_MODULE. The last
        /// two members are the only ones named as a check's end, success or failure.
        /// </summary>
        LOAD_MODULE,            //载入模块
        CHECK_MODULE,           //检查模块

        CHECK_HARDWARE,         //检查硬件
        CHECK_SOFTWARE,         //检查软件
        CHECK_FILE_SIZE,        //检查文件大小
        CHECK_PROCESS,          //检查升级进度
        CHECK_MESSAGE,          //检查消息
        CHECK_ERROR,            //检查错误

        CHECK_FINISH_SUCCESS,   //检查成功
        CHECK_FINISH_FAILED,    //检查失败
    }

    // 数据包产生的事件的回调函数定义(事件，事件参数)
    public delegate void DaltaTiaTestEventHandler(object sender, DaltaTiaTestEventArgs e);
    // 数据包产生的事件的回调函数定义(事件，事件参数)
    public delegate void DaltaTiaPacketEventHandler(object sender, DaltaTiaPacketEventArgs e);
    // 连接状态变化的回调函数定义
    public delegate void DaltaTiaStatusEventHandler(object sender);
    // 升级回调函数定义
    public delegate void DaltaTiaProgramEventHandler(object sender, DaltaTiaCheckEventArgs e);

}
