using SocketIOClient.Messages;

/// <summary>
/// Game message 110: claims the present of an in-game message.
/// </summary>
public class M_C_RecivePresent : TextMessage
{
    public M_C_RecivePresent(int id)
        : base("{\"type\":" + (int)GameMessagesToServer.RecivePresent + ",\"id\":" + id + "}")
    {
    }
}
