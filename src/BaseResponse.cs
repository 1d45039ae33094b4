/// <summary>
/// A response type with no fields or members of its own.
/// </summary>
public class BaseResponse
{
}
