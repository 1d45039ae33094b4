using System.IO.Compression;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
#if UNITY_EDITOR
using UnityEditor;
#endif

using JsonFx.Json;
using Facebook.MiniJSON;
using MiniJSON;
using UnityEngine.Events;
using UnityEngine.UI.Extensions;
using System.Net.Sockets;
using SocketIOClient;
using TNetSdk;

internal enum TitleType
{
    StageType = 1,
    StartType = 2
}
