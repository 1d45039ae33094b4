/*
 * Resolves a fish ID to its config record, loads that fish's prefab, and briefly spawns it from
 * the pool to read which sprite manager it uses. It then registers the prefab's PackedSprite with
 * the manager of the same name and returns that sprite. Any exception is logged and gives null.
 */
using System;
using UnityEngine;
using PathologicalGames;

public class FHFishIconManager : SingletonMono<FHFishIconManager> {

    [SerializeField]
    SpawnPool fishPool;
    
    [SerializeField]
    SpriteManager[] FishSpriteManager;

    public PackedSprite GetFishSpriteByID(int id) {
        try {
            ConfigFishRecord _record = ConfigManager.configFish.GetFishByID(id);

            GameObject go = GameResources.Load<GameObject>("Prefabs/Fish/" + _record.name);
            // The spawned fish is used only to read its spriteManagerName, then goes back to the pool.
            FHFish fish   = fishPool.Spawn(go.transform).GetComponent<FHFish>();
            
            // The sprite comes from the loaded prefab, not from the spawned instance.
            PackedSprite packedSprite = go.GetComponent<PackedSprite>();

            // If no manager name matches, the sprite is still returned but not added.
            for (int i = 0; i < FishSpriteManager.Length; i++) {
                if (fish.spriteManagerName == FishSpriteManager[i].name) {
                    FishSpriteManager[i].AddSprite (packedSprite);
                    break;
                }
            }
            fishPool.Despawn(fish.transform);
            return packedSprite;
        } catch (Exception e) {
            Debug.LogError ("Get FishSprite Error: " + e);
            return null;
        }
    }
}
