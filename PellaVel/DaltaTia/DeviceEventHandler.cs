using System;
using System.Collections;
using System.Data;
using System.Threading;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using IxdaFen;
using EvneVia.V3;
namespace DaltaTia
{
    /// <summary>
    /// [derived class実装のための雛形]
    /// derived class(enterpriseを含む)では、この抽象Class型に従って実装する必要がある。
    ///派生物では移植を容易にするために同じ構造であることが好ましい。
    /// </summary>
    public abstract class Device
    {
        /// <summary>
        /// derived classには以下の変数を実装する必要があります。
        /// </summary>
        protected byte[] SoundData;
        /// <summary>
        /// Like SoundData, these arrays are only declared here and stay null until a derived class
        /// assigns them.
        /// </summary>
        protected byte[] SoundTableData;
        protected byte[] SoundConfigData;
        protected DataTable random_cv;
        /// <summary>
        /// These threads are only declared; creating, starting and stopping them is left to the
        /// derived class.
        /// </summary>
        protected Thread threadReadCV;
        protected Thread threadWriteCV;
        #region "イベント"
        /// <summary>
        /// [接続アウトプット]serial com受信イベント
        /// </summary>
        public event DaltaTiaPacketEventHandler EventRecievePacket;
        /// <summary>
        /// [接続アウトプット]serial com送信イベント
        /// </summary>
        public event DaltaTiaPacketEventHandler EventSendedPacket;
        /// <summary>
        /// [接続アウトプット]serial com状態変更イベント
        /// </summary>
        public event DaltaTiaStatusEventHandler EventStatusChange;
        /// <summary>
        /// [その他イベント出力]ファームウェアの進行状況を表す
        /// </summary>
        public event DaltaTiaProgramEventHandler EventDeviceProgram;
        /// <summary>
        /// [その他イベント出力]Connection含む各種作業進行の状態を表す
        /// </summary>
        public event DaltaTiaTestEventHandler EventDeviceTest;


        #region "event raise"
        /// <summary>
        /// event driverの起動
        /// </summary>
        /// <param name="sender">送信者自身</param>
        /// <param name="e">イベントパッケージ</param>
        protected void OnDeviceTest(object sender, DaltaTiaTestEventArgs e)
        {
            // The ?. reads the delegate once, so raising with no subscribers does nothing, and a
            // handler removed on another thread between the check and the call cannot cause a null
            // reference.
            EventDeviceTest?.Invoke(sender, e);
        }
        /// <summary>
        /// event driverの起動
        /// </summary>
        /// <param name="sender">送信者自身</param>
        /// <param name="e">イベントパッケージ</param>
        protected void OnDeviceProgram(object sender, DaltaTiaCheckEventArgs e)
        {
            // Progress is reported with DaltaTiaCheckEventArgs, not DaltaTiaTestEventArgs, so
            // handlers for this event must take the check type.
            EventDeviceProgram?.Invoke(sender, e);
        }

        /// <summary>
        /// event driverの起動
        /// </summary>
        /// <param name="sender">送信者自身</param>
        protected void OnStatusChanged(object sender)
        {
            // Only the sender is passed, so listeners must read the new state from the sender
            // itself.
            EventStatusChange?.Invoke(sender);
        }

        /// <summary>
        /// event driverの起動
        /// </summary>
        /// <param name="sender">送信者自身</param>
        /// <param name="e">イベントパッケージ</param>
        protected void OnPacketRecieved(object sender, DaltaTiaPacketEventArgs e)
        {
            // Receive and send events share DaltaTiaPacketEventArgs, so one handler method can
            // serve both.
            EventRecievePacket?.Invoke(sender, e);
        }

        /// <summary>
        /// event driverの起動
        /// </summary>
        /// <param name="sender">送信者自身</param>
        /// <param name="e">イベントパッケージ</param>
        protected void OnPackedSended(object sender, DaltaTiaPacketEventArgs e)
        {
            EventSendedPacket?.Invoke(sender, e);
        }

        #endregion 

        #endregion 
        /// <summary>
        /// 動作中封包群組
        /// </summary>
        protected ArrayList PackageGroup = new ArrayList();

        /// <summary>
        /// 貨車模組
        /// </summary>
        protected String ChipModule = "";
        /// <summary>
        /// 検査結果
        /// </summary>
        protected String device_result = "";
        /// <summary>
        /// 検査回数
        /// </summary>
        protected int cv_check_count = 0;
        /// <summary>
        /// CV検査アドレス
        /// </summary>
        protected int cv_address = 0;
        /// <summary>
        /// CV検査数値
        /// </summary>
        protected byte cv_value = 0;

        /// <summary>
        /// 開始時刻
        /// </summary>
        protected DateTime startCounter = DateTime.Now;
    }


    /// <summary>
    /// event occur from serial communication port
    /// </summary>
    public class DaltaTiaPacketEventArgs : EventArgs
    {
        /// <summary>
        /// Packet and Remote have no initialiser and stay null unless the raiser sets them, so
        /// handlers should check before use.
        /// </summary>
        public GaltalixNet_Packet Packet;
        public IPEndPoint Remote;
        /// <summary>
        /// These counters are UInt32; incremented past 4,294,967,295 in the default unchecked
        /// context, they wrap to 0 without an error.
        /// </summary>
        public UInt32 TotalRecieveBytes, RecieveBytes, SendBytes;
    }


    /// <summary>
    /// イベントセット：機能 / イベント種類: TestEventType
    /// </summary>
    public class DaltaTiaTestEventArgs : EventArgs
    {

        /// <summary>
        /// event number
        /// </summary>
        public int EventCode = 0;

        /// <summary>
        /// イベント種類
        /// </summary>
        public TestEventType EventType = TestEventType.TEST_NONE;

        /// <summary>
        /// event data string
        /// </summary>
        public String EventString = "";
    }
    /// <summary>
    /// イベントセット：機能 / イベント種類: ProgramEventType
    /// </summary>
    public class DaltaTiaCheckEventArgs : EventArgs
    {
        //標準定義
        /// <summary>
        /// イベント種類
        /// </summary>
        public ProgramEvent eventType;
        /// <summary>
        /// 製品モデル
        /// </summary>
        public string moduleName;
        /// <summary>
        /// 書きアドレス
        /// </summary>
        public string fileName;
        /// <summary>
        /// サイズ
        /// </summary>
        public double size;
        /// <summary>
        /// 検査結果
        /// </summary>
        public string resultString;
        /// <summary>
        /// 現在　
        /// </summary>
        public int processCurrent;
        /// <summary>
        /// サイズ 
        /// </summary>
        public int processSize;
        #region "補充定義"
        /// <summary>
        /// ハード ウエアバージョン
        /// </summary>
        public int hardwareVer = 0;
        /// <summary>
        /// ソフトウェアバージョン
        /// </summary>
        public int softwareVer = 0;
        /// <summary>
        /// Defaults to false, so args raised without setting it read as a failed result.
        /// </summary>
        public bool result = false;
        public UInt64 soundMac = 0;

        #endregion
    }


    /// <summary>
    /// [全体のイベントハンドラの親クラス] here is all devices event handle class aggregation
    /// </summary>
    public class DeviceEventHandler
    {

    }

}
