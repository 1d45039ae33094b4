/// <summary>
/// Request of type 11 carrying a uid; the response returns properties as a single string.
/// </summary>
public class Request_Properties : BaseRequest
{
	public string uid;

	public Request_Properties(string _uid)
	{
		this.type = 11;
		this.uid = _uid;
	}
}
public class Response_Properties : BaseResponse
{
	public string properties;
}
