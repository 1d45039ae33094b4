/// <summary>
/// Fish life stages in declared order; FHFish starts at Swimming (0).
/// </summary>
public enum FHFishState {
    Swimming, Dying, Dead
}
