using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Guns in play (each renamed uniquely, since energy shots tell guns apart by name) and the gun
/// prefabs loaded as samples for icons.
/// </summary>
public class FHGunManager : SingletonMono<FHGunManager> {
    public SpriteManager gunSpriteManager;

    private List<FHGun> activeGuns = new List<FHGun>();
    private Dictionary<string, FHGun> samples = new Dictionary<string, FHGun>();
    private int gunSerial;

    public IEnumerable<FHGun> GetActiveGuns() {
        return activeGuns;
    }

    public void AddGun(FHGun gun) {
        if (activeGuns.Contains(gun))
            return;
        gun.name += "_" + (++gunSerial);
        activeGuns.Add(gun);
    }

    public void RemoveGun(FHGun gun) {
        activeGuns.Remove(gun);
    }

    /// <summary>
    /// Loads Prefabs/Gun/name once. Without the art the placeholder gets an FHGun with a blank
    /// barrel sprite showing a placeholder texture of that name.
    /// </summary>
    public FHGun LoadGunSamplePrefab(string prefabName) {
        FHGun gun;
        if (samples.TryGetValue(prefabName, out gun) && gun != null)
            return gun;
        GameObject go = GameResources.Load<GameObject>("Prefabs/Gun/" + prefabName);
        gun = go.GetComponent<FHGun>();
        if (gun == null) {
            gun = go.AddComponent<FHGun>();
            gun.barrelSprite = go.AddComponent<PackedSprite>();
            (go.GetComponent<Renderer>() ?? go.AddComponent<Renderer>()).material.mainTexture = GameResources.Load<Texture2D>("Prefabs/Gun/" + prefabName);
        }
        samples[prefabName] = gun;
        return gun;
    }
}
