/*
 * Declares the contract for a socket client: connecting to a URL, registering handlers keyed by
 * MessagesFromServer values, sending requests and game messages, and reporting link state through
 * IsConnected. It also carries the room name and type, along with callbacks and events for join
 * results, ready syncing, client logic, final results, reconnects, network errors and disconnects.
 */
using System;
using UnityEngine;
using System.Net.Sockets;
using SocketIOClient.Messages;
using SocketIOClient;

public interface IClient
{
	FHRoomOnlinePlay fhRoomOnlinePlay { get; }
	/// <summary>
	/// connect to socket server ( call when finish load level)
	/// </summary>
	/// <param name="serverUrl"></param>
	void Connect(string serverUrl);

	void MakeDisconnect();

	void ClearAllMessHandler();

	void RemoveCallback();

	void RegisterHandler(MessagesFromServer type, Type handlerType);

	void RegisterHandlers();

	/// <summary>
	/// When called through IClient, removeAfterCallBack defaults to false from this declaration,
	/// whatever default an implementing class declares.
	/// </summary>
	void RegisterHandlerWithCallback(MessagesFromServer type, Type responseType, Action<object> callBack, bool removeAfterCallBack = false);

	void SendRequest(BaseRequest req, Type respType, Action<BaseResponse> respCallback);

	void SendGameMessage(IMessage msg);



	bool IsConnected { get; }


	
	void OnJoinPlayResult(string _roomName, int _roomType, bool _result);
	void OnBFSycnUserReady(int countReady, string golds, string rubies, int tablemoney);
	void OnCaptureClientLogic(string json, long timeServer);

	string roomName {get;set;}
	int roomType {get;set;}
	void SetNetworkException();
	event Action<bool> networkError;

	event Action<bool> checkedJoinRoomFailed;
	event Action OnDisconnected;
	event Action<int, string , string, int> BFcheckedUserOnlineReady;


	event Action<string, long> logClientLogic;
	event Action<string> getFinalResult;

	event Action<bool> getReconnectResult;
}
