/*
 * Wraps a TCP PhotonPeer and turns pipe-separated command strings into custom operations, then
 * turns replies back into strings. OpCustom splits a string such as "2|room7|1" into a short code
 * under key 201 and the remaining fields under key 202. Codes 2 and 222 disconnect and record a
 * pending create or join, and the next successful authorization then carries it out. Code 22222
 * joins the stored room and code 112 sends operation 249; every other code goes out as operation
 * 200. OnStatusChanged sends the authorization on connect, and responses or events with code 200
 * come back through OnDataReceived as "code|field|..." strings.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace CustomServer
{
    public class Client : IPhotonPeerListener
    {
        public enum PhotonState
        {
            Connecting = 0,
            Connected,
            Disconnected
        }

        /// <summary>
        /// Built on first read by Address from MainSettings.HostSocket and a fixed port, then
        /// reused.
        /// </summary>
        private string address;
        /// <summary>
        /// Application name that the parameterless Connect passes to the peer.
        /// </summary>
        private string nameServer = "Master";
        private string clientId = string.Empty;

        /// <summary>
        /// roomId, myIndex and the two flags hold a pending room action, set by OpCustom codes 2
        /// and 222 and used when the authorization response arrives.
        /// </summary>
        private string roomId = string.Empty;
        private int myIndex = -1;
        private bool isJoining;
        private bool isCreate;
        /// <summary>
        /// Copy of the parameters of the last code-1 command; CreateRoom reads its fields 2 to 5.
        /// </summary>
        private Dictionary<byte, object> createParams;

        private PhotonPeer peer;
        /// <summary>
        /// Starts Disconnected, so the first Connect raises OnConnecting.
        /// </summary>
        private PhotonState statePhoton = PhotonState.Disconnected;

        public event Action<string> OnDataReceived;
        public event Action OnConnecting;
        public event Action OnConnected;
        public event Action OnDisconnect;

        /// <summary>
        /// The id is sent as parameter 225 in Authorization.
        /// </summary>
        public Client(string id)
        {
            UnityEngine.Debug.Log("Initialazes photon with client id: " + id);
            clientId = id;
            peer = new PhotonPeer(this, ConnectionProtocol.Tcp);
        }

        public string Id
        {
            get { return clientId; }
        }

        public PhotonState State
        {
            get { return statePhoton; }
        }

        public string Address
        {
            get { return address ?? (address = MainSettings.HostSocket + ':' + "4530"); }
        }

        public string NameServer
        {
            get { return nameServer; }
        }

        public int MyIndex
        {
            get { return myIndex; }
            set { myIndex = value; }
        }

        /// <summary>
        /// Clears any pending create or join, so authorization ends with the Connected state and no
        /// room operation.
        /// </summary>
        public void Connect()
        {
            isCreate = false;
            isJoining = false;
            SetState(PhotonState.Connecting);
            peer.Connect(Address, nameServer);
        }

        /// <summary>
        /// Keeps isCreate and isJoining, so a room action recorded before the reconnect still runs
        /// after authorizing on this host.
        /// </summary>
        public void Connect(string host, string name)
        {
            SetState(PhotonState.Connecting);
            peer.Connect(host, name);
        }

        public void Disconnect()
        {
            peer.Disconnect();
        }

        public void Service()
        {
            peer.Service();
        }

        /// <summary>
        /// Example "2|room7|1": code 2, fields ["room7","1"], so the client disconnects, sets
        /// isCreate, stores roomId "room7" and myIndex 1. Codes 2 and 222 need at least two fields
        /// after the code, or the indexing throws.
        /// </summary>
        public void OpCustom(string args)
        {
            var splitArgs = GetSplitArgs(args);
            var customParams = GetCustomParams(splitArgs);

            // No return follows, so a code-1 command is also sent through the final else as
            // operation 200.
            if ((short) customParams[201] == 1)
                createParams = new Dictionary<byte, object>(customParams);

            if ((short) customParams[201] == 2)
            {
                Disconnect();
                isCreate = true;
                roomId = ((string[]) customParams[202])[0];
                myIndex = int.Parse(((string[]) customParams[202])[1]);
            }
            else if ((short) customParams[201] == 222)
            {
                Disconnect();
                isJoining = true;
                roomId = ((string[]) customParams[202])[0];
                myIndex = int.Parse(((string[]) customParams[202])[1]);
            }
            else if ((short) customParams[201] == 22222)
                JoinRoom(roomId, myIndex);
            else if ((short) customParams[201] == 112)
                peer.OpCustom(249, new Dictionary<byte, object>(), true);
            else
                peer.OpCustom(200, customParams, true);
        }

        public void OnOperationResponse(OperationResponse operationResponse)
        {

            // Only return code 0 is dispatched by operation code; any other return code is logged
            // first.
            if (operationResponse.ReturnCode == 0)
            {
                switch (operationResponse.OperationCode)
                {
                    case 230:
                        // A pending create takes priority over a join. The early return skips
                        // SetState, so Connected is raised only once the room operation's response
                        // arrives.
                        if (isCreate)
                        {
                            CreateRoom(roomId, createParams);
                            return;
                        }
                        else if (isJoining)
                        {
                            JoinRoom(roomId, myIndex);
                            return;
                        }
                        SetState(PhotonState.Connected);
                        break;
                    case 226:
                        // Each room response clears its own flag, so a later plain reconnect does
                        // not repeat the action.
                        isJoining = false;
                        SetState(PhotonState.Connected);
                        break;
                    case 227:
                        isCreate = false;
                        SetState(PhotonState.Connected);
                        break;
                    case 200:
                        OnCustomOperation(operationResponse);
                        break;
                    case 249:
                        OnDataReceived("ping");
                        break;
                }
            }
            else
            {
                UnityEngine.Debug.Log(operationResponse.ReturnCode);
                switch (operationResponse.ReturnCode)
                {
                    // Return code 32758 is reported to the listener as "4|0"; any other failure
                    // drops the connection.
                    case 32758:
                        isJoining = false;
                        OnDataReceived("4|0");
                        break;
                    default:
                        Disconnect();
                        break;
                }
            }
        }

        private void OnCustomOperation(OperationResponse operationResponse)
        {
            var args = GetResponseArgs(operationResponse.Parameters);
            OnDataReceived(args);
        }

        public void OnStatusChanged(StatusCode statusCode)
        {
            // Only non-local disconnect statuses are logged to analytics; statuses not listed here
            // are ignored.
            switch (statusCode)
            {
                case StatusCode.Connect:
                    Authorization();
                    break;
                case StatusCode.Disconnect:
                case StatusCode.DisconnectByServer:
                case StatusCode.DisconnectByServerUserLimit:
                case StatusCode.DisconnectByServerLogic:
                case StatusCode.TimeoutDisconnect:
                {
                    if(statusCode != StatusCode.Disconnect)
                    {
                        EnvironmentDomino.Analitic.LogScreen("DISCONNECT " + statusCode);
                    }
                    SetState(PhotonState.Disconnected);
                }
                    break;
            }
        }

        public void DebugReturn(DebugLevel level, string message)
        {
        }

        public void OnEvent(EventData eventData)
        {
            // Events with other codes are dropped.
            if (eventData.Code == 200)
            {
                var args = GetResponseArgs(eventData.Parameters);
                OnDataReceived(args);
            }
        }

        private void Authorization()
        {
            var param = new Dictionary<byte, object>();
            param[225] = clientId;
            peer.OpCustom(230, param, true);
        }

        /// <summary>
        /// Fields come from createParams: field 2 becomes a byte under key 255, field 3 the bet,
        /// and fields 4 and 5 the args. For example, "1|a|b|4|100|x|y" yields byte 4, bet "100" and
        /// args ["x","y"].
        /// </summary>
        private void CreateRoom(string roomId, Dictionary<byte, object> param)
        {
            var op = new Dictionary<byte, object>();
            op[255] = roomId;
            
            var subList = new System.Collections.Hashtable();
            string[] fields=(string[])param[202];
            string[] args = new string[] {(fields[4]),(fields[5])};
            subList.Add("args", args);
            subList.Add("bet", ((string[]) param[202])[3]);
            subList.Add("logicId", 6);
            subList.Add((byte) 255,
                Convert.ToByte(((string[]) param[202])[2]));
            op[248] = subList;
            peer.OpCustom(227, op, true);
        }

        private void JoinRoom(string roomName, int myIndex)
        {
            var op = new Dictionary<byte, object>();
            op[255] = roomName;
            // The index is sent one higher, so myIndex 0 goes out as 1 and -1 as 0.
            op[254] = myIndex + 1;
            peer.OpCustom(226, op, true);
        }

        private List<string> GetSplitArgs(string args)
        {
            char[] separators = {'|'};
            // Empty entries are dropped, so "a||b" gives ["a","b"] and later fields shift
            // position.
            return new List<string>(args.Split(separators, StringSplitOptions.RemoveEmptyEntries));
        }

        private Dictionary<byte, object> GetCustomParams(List<string> args)
        {
            var result = new Dictionary<byte, object>();
            // The first entry must parse as a short or Convert throws. It is removed from the list
            // before the rest become field array 202.
            result[201] = Convert.ToInt16(args[0]);
            args.RemoveAt(0);
            result[202] = args.ToArray();
            return result;
        }

        /// <summary>
        /// Example: code 10 with ["1","5"] gives "10|1|5". With no fields, "10|" is trimmed to
        /// "10".
        /// </summary>
        private string GetResponseArgs(Dictionary<byte, object> parameters)
        {
            var code = (short) parameters[201];
            var args = (string[]) parameters[202];
            var result = string.Format("{0}|", code.ToString());
            foreach (string item in args)
            {
                result += string.Format("{0}|", item);
            }
            
            result = result.Substring(0, result.Length - 1);
            
            return result;
        }

        private void SetState(PhotonState state)
        {
            // Repeated calls with the same state raise no event; the assignment happens inside the
            // switch expression.
            if (statePhoton == state)
                return;

            switch (statePhoton = state)
            {
                case PhotonState.Connected:
                    if (OnConnected != null) OnConnected();
                    break;
                case PhotonState.Connecting:
                    if (OnConnecting != null) OnConnecting();
                    break;
                case PhotonState.Disconnected:
                    if (OnDisconnect != null) OnDisconnect();
                    break;
            }
        }
    }
}
