/// <summary>
/// Seat played by another player in an online room.
/// </summary>
public class FHPlayerOnline : FHPlayerController {
}
