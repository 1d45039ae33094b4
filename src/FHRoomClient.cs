/*
 * Keeps one socket to the room server and routes what arrives on it. Replies go to the callback
 * stored under their request id in pending, and pushes go to every handler listed for their code.
 * The room pushes wired by RegisterHandlers update roomOnlinePlay and raise the public events that
 * scenes subscribe to. Connect must have run, with the socket still open, before SendRequest or
 * SendGameMessage, since both use socket directly. Handlers and their parse types outlive a
 * disconnect; only pending replies are dropped.
 */
using System;
using System.Collections.Generic;
using SocketIOClient;
using SocketIOClient.Messages;
using UnityEngine;

/// <summary>
/// Room-server client over socket.io text messages ("3:::json"). A request goes out as its fields
/// (with type and a fresh reqId); the reply carrying the same reqId is read as the requested type.
/// Any other message is a push whose "type" is a MessagesFromServer code, read as the type its
/// handler was registered with.
/// </summary>
public class FHRoomClient : IClient
{
    /// <summary>
    /// Only type and reqId are read first, so any message can be routed before its body is parsed
    /// into the right type.
    /// </summary>
    class Header { public int type; public int reqId; }
    class Pending { public Type type; public Action<BaseResponse> callBack; }
    /// <summary>
    /// A null type means the type in handlerTypes for the code; once removes the handler before its
    /// first call.
    /// </summary>
    class Handler { public Type type; public Action<object> callBack; public bool once; }
    class JoinResultMessage { public string roomName; public int roomType; public bool result; }
    class SycnReadyMessage { public int countReady; public string golds; public string rubies; public int tablemoney; }
    class ClientLogicMessage { public string json; public long timeServer; }
    class SeatMessage : OnlineUser { public bool started; }

    private Client socket;
    /// <summary>
    /// Pre-incremented, so the first request carries 1 and 0 never names a request; onMessage
    /// treats reqId 0 as a push.
    /// </summary>
    private int lastReqId;
    /// <summary>
    /// Replaced by a fresh instance on each successful join, so seats from the previous room do not
    /// carry over.
    /// </summary>
    private FHRoomOnlinePlay roomOnlinePlay = new FHRoomOnlinePlay();
    private Dictionary<int, Pending> pending = new Dictionary<int, Pending>();
    /// <summary>
    /// One parse type per push code, used by handlers registered with a null type; a later
    /// RegisterHandler for the same code replaces it.
    /// </summary>
    private Dictionary<MessagesFromServer, Type> handlerTypes = new Dictionary<MessagesFromServer, Type>();
    /// <summary>
    /// Several handlers may share a code; all of them run, in the order they were added.
    /// </summary>
    private Dictionary<MessagesFromServer, List<Handler>> handlers = new Dictionary<MessagesFromServer, List<Handler>>();

    public event Action<bool> networkError;
    public event Action<bool> checkedJoinRoomFailed;
    public event Action OnDisconnected;
    public event Action<int, string, string, int> BFcheckedUserOnlineReady;
    public event Action<string, long> logClientLogic;
    public event Action<string> getFinalResult;
    public event Action<bool> getReconnectResult;

    public FHRoomOnlinePlay fhRoomOnlinePlay { get { return roomOnlinePlay; } }
    public string roomName { get; set; }
    public int roomType { get; set; }
    public bool IsConnected { get { return socket != null && socket.IsConnected; } }

    public void Connect(string serverUrl)
    {
        // A second Connect first drops the old socket and its pending replies, so only one socket
        // feeds this client.
        MakeDisconnect();
        socket = new Client(serverUrl);
        socket.Message += onMessage;
        socket.Error += onError;
        socket.SocketConnectionClosed += onClosed;
        socket.Connect();
    }

    /// <summary>
    /// Closes the socket without raising OnDisconnected; pending replies are dropped.
    /// </summary>
    public void MakeDisconnect()
    {
        if (socket == null)
            return;
        // Unsubscribing before Close keeps onClosed from running for this close, which is why
        // OnDisconnected is not raised.
        socket.Message -= onMessage;
        socket.Error -= onError;
        socket.SocketConnectionClosed -= onClosed;
        socket.Close();
        socket = null;
        pending.Clear();
    }

    /// <summary>
    /// Pushes arriving after this are ignored until handlers are registered again.
    /// </summary>
    public void ClearAllMessHandler()
    {
        handlers.Clear();
        handlerTypes.Clear();
    }

    /// <summary>
    /// Waiting replies are forgotten without closing the socket; if one still arrives it falls
    /// through to push handling by its type code.
    /// </summary>
    public void RemoveCallback()
    {
        pending.Clear();
    }

    public void RegisterHandler(MessagesFromServer type, Type handlerType)
    {
        handlerTypes[type] = handlerType;
    }

    /// <summary>
    /// The pushes that drive a room: join result, seats, ready state, game logic and final result.
    /// </summary>
    public void RegisterHandlers()
    {
        // The null-typed handlers below read their pushes through these types, looked up at
        // dispatch time.
        RegisterHandler(MessagesFromServer.OtherPlayerJoin, typeof(SeatMessage));
        RegisterHandler(MessagesFromServer.UserLeaveRoom, typeof(SeatMessage));
        // A join takes started from the push itself; a leave keeps the room's current started
        // flag.
        RegisterHandlerWithCallback(MessagesFromServer.OtherPlayerJoin, null, o => roomOnlinePlay.Seat((SeatMessage)o, true, ((SeatMessage)o).started));
        RegisterHandlerWithCallback(MessagesFromServer.UserLeaveRoom, null, o => roomOnlinePlay.Seat((SeatMessage)o, false, roomOnlinePlay.started));
        RegisterHandler(MessagesFromServer.SubscribeResult, typeof(JoinResultMessage));
        RegisterHandler(MessagesFromServer.SycnReady, typeof(SycnReadyMessage));
        RegisterHandler(MessagesFromServer.ClientLogic, typeof(ClientLogicMessage));
        // Registered as string, so the final result reaches getFinalResult as unparsed text.
        RegisterHandler(MessagesFromServer.FinalResult, typeof(string));
        // Each call appends a further set of handlers; calling RegisterHandlers twice without
        // ClearAllMessHandler makes each push handled twice.
        RegisterHandlerWithCallback(MessagesFromServer.SubscribeResult, null, o => {
            JoinResultMessage m = (JoinResultMessage)o;
            OnJoinPlayResult(m.roomName, m.roomType, m.result);
        });
        RegisterHandlerWithCallback(MessagesFromServer.SycnReady, null, o => {
            SycnReadyMessage m = (SycnReadyMessage)o;
            OnBFSycnUserReady(m.countReady, m.golds, m.rubies, m.tablemoney);
        });
        RegisterHandlerWithCallback(MessagesFromServer.ClientLogic, null, o => {
            ClientLogicMessage m = (ClientLogicMessage)o;
            OnCaptureClientLogic(m.json, m.timeServer);
        });
        RegisterHandlerWithCallback(MessagesFromServer.FinalResult, null, o => {
            if (getFinalResult != null)
                getFinalResult((string)o);
        });
    }

    /// <summary>
    /// responseType null reads the push as the type given to RegisterHandler (else as its text).
    /// </summary>
    public void RegisterHandlerWithCallback(MessagesFromServer type, Type responseType, Action<object> callBack, bool removeAfterCallBack = false)
    {
        List<Handler> typeHandlers;
        if (!handlers.TryGetValue(type, out typeHandlers))
            handlers[type] = typeHandlers = new List<Handler>();
        typeHandlers.Add(new Handler { type = responseType, callBack = callBack, once = removeAfterCallBack });
    }

    public void SendRequest(BaseRequest req, Type respType, Action<BaseResponse> respCallback)
    {
        req.reqId = ++lastReqId;
        // With a null callback nothing is stored, and a reply with this id is handled as a push of
        // its type code.
        if (respCallback != null)
            pending[req.reqId] = new Pending { type = respType, callBack = respCallback };
        // ToJson uses the request's runtime type, so the derived request's fields go out along
        // with reqId.
        socket.Send(new TextMessage(JsonUtility.ToJson(req)));
    }

    public void SendGameMessage(IMessage msg)
    {
        socket.Send(msg);
    }

    public void OnJoinPlayResult(string _roomName, int _roomType, bool _result)
    {
        // Only a successful join resets the room state and records its name and type; a failure
        // keeps the previous values.
        if (_result)
        {
            roomOnlinePlay = new FHRoomOnlinePlay();
            roomName = _roomName;
            roomType = _roomType;
        }
        // The event carries the inverse of the server's result: true means the join failed.
        if (checkedJoinRoomFailed != null)
            checkedJoinRoomFailed(!_result);
    }

    public void OnBFSycnUserReady(int countReady, string golds, string rubies, int tablemoney)
    {
        if (BFcheckedUserOnlineReady != null)
            BFcheckedUserOnlineReady(countReady, golds, rubies, tablemoney);
    }

    public void OnCaptureClientLogic(string json, long timeServer)
    {
        if (logClientLogic != null)
            logClientLogic(json, timeServer);
    }

    public void SetNetworkException()
    {
        if (networkError != null)
            networkError(true);
    }

    private void onMessage(object sender, MessageEventArgs e)
    {
        string text = e.Message.MessageText;
        if (e.Message.MessageType != SocketIOMessageTypes.Message || string.IsNullOrEmpty(text))
            return;
        // Fields missing from the JSON stay 0, so a message without reqId is a push.
        Header header = JsonUtility.FromJson<Header>(text);
        Pending req;
        // The entry is removed before its callback, so the callback can send new requests and a
        // repeated reply goes to push handling.
        if (header.reqId > 0 && pending.TryGetValue(header.reqId, out req))
        {
            pending.Remove(header.reqId);
            req.callBack((BaseResponse)read(text, req.type));
            return;
        }
        MessagesFromServer code = (MessagesFromServer)header.type;
        List<Handler> typeHandlers;
        if (!handlers.TryGetValue(code, out typeHandlers))
            return;
        // Iterating a copy lets once-handlers remove themselves mid-loop; handlers added during
        // dispatch wait for the next push.
        foreach (Handler h in typeHandlers.ToArray())
        {
            if (h.once)
                typeHandlers.Remove(h);
            Type type = h.type;
            // Lookup order: the handler's own type, then the code's registered type, else the raw
            // text.
            if (type == null && !handlerTypes.TryGetValue(code, out type))
                type = typeof(string);
            h.callBack(read(text, type));
        }
    }

    private static object read(string text, Type type)
    {
        return type == typeof(string) ? text : JsonUtility.FromJson(text, type);
    }

    private void onError(object sender, ErrorEventArgs e)
    {
        Debug.LogWarning("room socket error : " + e.Message);
        // Errors only raise networkError; the socket stays and pending replies are kept.
        SetNetworkException();
    }

    private void onClosed(object sender, EventArgs e)
    {
        // Dropping the reference makes IsConnected false and lets a later Connect skip closing it
        // again.
        socket = null;
        pending.Clear();
        if (OnDisconnected != null)
            OnDisconnected();
    }
}
