/// <summary>
/// Request to the room server. type is the RequestType code; reqId is set by the room client to
/// match the reply to its request.
/// </summary>
public class BaseRequest
{
    public int type;
    public int reqId;
}
