using System.Collections.Generic;

/// <summary>
/// Keeps the fish that are active in the scene.
/// </summary>
public class FHFishManager : SingletonMono<FHFishManager> {
    private HashSet<FHFish> activeFishes = new HashSet<FHFish>();

    public HashSet<FHFish> GetActiveFishes() {
        return activeFishes;
    }

    public void AddFish(FHFish fish) {
        activeFishes.Add(fish);
    }

    public void RemoveFish(FHFish fish) {
        activeFishes.Remove(fish);
    }
}
