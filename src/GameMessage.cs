using SocketIOClient.Messages;

/// <summary>
/// Game message to the room server that carries only its code.
/// </summary>
public class GameMessage : TextMessage
{
    public GameMessage(GameMessagesToServer code)
        : base("{\"type\":" + (int)code + "}")
    {
    }
}
