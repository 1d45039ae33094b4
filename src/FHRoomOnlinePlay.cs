public class FHRoomOnlinePlay
{
}
