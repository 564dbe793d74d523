/*
 * Defines the remoting object through which two processes hand each other objects, along with
 * enums and a DEVICE_INFO record passed between them. Hello derives from MarshalByRefObject, so
 * another process holds a proxy, and SendObject runs in the publishing process, where it passes
 * the object to OnObject.
 */
using System;

namespace HelloRemoting
{
    /// <summary>
    /// IPC对象：每一方在自己的IpcChannel上发布一个，另一方通过它把对象交过来
    /// (the editor hands requests to ipc_recv_id, this program hands results back to ipc_send_id)
    /// </summary>
    public class Hello : MarshalByRefObject
    {
        public delegate void ObjectArrived(object obj);
        public ObjectArrived OnObject;          //本进程设置，收到对象时调用

        public void SendObject(object obj)
        {
            // Copying to a local keeps a concurrent reset of OnObject between the null test and
            // the call from causing a null call.
            ObjectArrived cb = OnObject;
            if (cb != null)
                cb(obj);
        }

        public override object InitializeLifetimeService()
        {
            return null;                        //长期有效
        }
    }

    public enum DEV_NET_MODE : byte
    {
        UDP,
        TCP,
        COMPORT,
    }

    public enum DEVICE_SPECIFY_FLAG
    {
        NORMAL,
        BLUETOOTH,
    }

    public enum RETURN_RESULT_STATE
    {
        NONE,
        SUCCESS,
        FAILED,
        TIMEOUT,
    }

    public enum Protocol_Dialog : ushort
    {
        UPDATE_ASK = 0x2D,                      //寻机
    }

    /// <summary>
    /// Serializable makes remoting pass this record by value, as a copy.
    /// </summary>
    [Serializable]
    public class DEVICE_INFO
    {
        public byte cur_use_net_mode;           //DEV_NET_MODE
        public DEVICE_SPECIFY_FLAG device_sflag;
        public ushort Rs485_Adr;
        public string MAC;
        public string password;
        public byte firmware_comm_ver;
        public string ip;                       //UDP/TCP
        public int port;
        public string comport_name;             //COMPORT
        public int BT;
    }
}
