// Stand-in for the Photon client library (ExitGames.Client.Photon: PhotonPeer and its types). The
// library and the game server behind it are not rebuilt: PhotonPeer hands every operation,
// in-process, to the game server's stand-in (PhotonServer) and delivers its answers as operation
// responses, events and status changes when Service() is called. No address is ever called.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol
    {
        Udp,
        Tcp
    }

    public enum DebugLevel
    {
        OFF,
        ERROR,
        WARNING,
        INFO,
        ALL
    }

    public enum StatusCode
    {
        Connect = 1024,
        Disconnect = 1025,
        TimeoutDisconnect = 1040,
        DisconnectByServer = 1041,
        DisconnectByServerUserLimit = 1042,
        DisconnectByServerLogic = 1043
    }

    public class OperationResponse
    {
        public byte OperationCode;
        public short ReturnCode;
        public string DebugMessage;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
    }

    public class EventData
    {
        public byte Code;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
    }

    public interface IPhotonPeerListener
    {
        void DebugReturn(DebugLevel level, string message);

        void OnOperationResponse(OperationResponse operationResponse);

        void OnStatusChanged(StatusCode statusCode);

        void OnEvent(EventData eventData);
    }

    public class PhotonPeer
    {
        readonly Queue<Action> incoming = new Queue<Action>();

        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocol)
        {
            Listener = listener;
        }

        public IPhotonPeerListener Listener { get; private set; }

        public bool Connected { get; private set; }

        public string ServerAddress { get; private set; }

        public bool Connect(string serverAddress, string applicationName)
        {
            ServerAddress = serverAddress;
            Deliver(() => Listener.OnStatusChanged(StatusCode.TimeoutDisconnect));
            return true;
        }

        public void Disconnect()
        {
            Connected = false;
            Deliver(() => Listener.OnStatusChanged(StatusCode.Disconnect));
        }

        public bool OpCustom(byte operationCode, Dictionary<byte, object> parameters, bool sendReliable)
        {
            return Connected;
        }

        /// <summary>Delivers what has arrived since the last call.</summary>
        public void Service()
        {
            int count = incoming.Count;
            while (count-- > 0) incoming.Dequeue()();
        }

        internal void Deliver(Action message)
        {
            incoming.Enqueue(message);
        }
    }
}
