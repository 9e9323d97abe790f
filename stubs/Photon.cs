// Stand-in for the Photon client library (ExitGames.Client.Photon: PhotonPeer and its types). The
// library and the game server behind it are not rebuilt: PhotonPeer hands every operation,
// in-process, to the game server's stand-in that the start registers (PhotonPeer.Server) and
// delivers its answers as operation responses, events and status changes when Service() is called.
// The address given to Connect is only recorded: no address is ever called.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol
    {
        Tcp
    }

    public enum DebugLevel
    {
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

    /// <summary>
    /// Not part of Photon's API: what the game server's stand-in takes from the peers. It answers
    /// through the peer's Accept, Respond, Send and Close, which deliver on the next Service().
    /// </summary>
    public interface IPhotonServer
    {
        void Connect(PhotonPeer peer);

        void Disconnect(PhotonPeer peer);

        void Operation(PhotonPeer peer, byte operationCode, Dictionary<byte, object> parameters);

        /// <summary>Runs the server's clock on to the game time; every Service() calls it.</summary>
        void Service();
    }

    public class PhotonPeer
    {
        /// <summary>The game server's stand-in; with none, every connect times out.</summary>
        public static IPhotonServer Server;

        readonly Queue<Action> incoming = new Queue<Action>();

        /// <summary>Counts the connections, so that what the last one left undelivered is dropped.</summary>
        int connection;

        bool connecting;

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
            connection++;
            connecting = true;
            if (Server == null)
            {
                Close(StatusCode.TimeoutDisconnect);
            }
            else
            {
                Server.Connect(this);
            }
            return true;
        }

        public void Disconnect()
        {
            if (!Connected && !connecting) return;
            Close(StatusCode.Disconnect);
            if (Server != null) Server.Disconnect(this);
        }

        public bool OpCustom(byte operationCode, Dictionary<byte, object> parameters, bool sendReliable)
        {
            if (!Connected) return false;
            Server.Operation(this, operationCode, parameters);
            return true;
        }

        /// <summary>Delivers what has arrived since the last call.</summary>
        public void Service()
        {
            if (Server != null) Server.Service();
            int count = incoming.Count;
            while (count-- > 0) incoming.Dequeue()();
        }

        // The server's side of the connection (not part of Photon's API).

        /// <summary>The server takes the connection: the peer reports Connect.</summary>
        public void Accept()
        {
            Deliver(() =>
            {
                connecting = false;
                Connected = true;
                Listener.OnStatusChanged(StatusCode.Connect);
            });
        }

        public void Respond(OperationResponse response)
        {
            Deliver(() => Listener.OnOperationResponse(response));
        }

        public void Send(EventData eventData)
        {
            Deliver(() => Listener.OnEvent(eventData));
        }

        /// <summary>The connection ends now; what it still had on the way is dropped.</summary>
        public void Close(StatusCode statusCode)
        {
            connection++;
            connecting = false;
            Connected = false;
            Deliver(() => Listener.OnStatusChanged(statusCode));
        }

        void Deliver(Action message)
        {
            int sent = connection;
            incoming.Enqueue(() =>
            {
                if (sent == connection) message();
            });
        }
    }
}
