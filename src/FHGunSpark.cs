/*
 * Spawns the spark bullet, sound and barrel-to-target beam through the base gun's fire hooks. It
 * also draws lightning from every fish in an explosion's hit list back to the first one in that
 * list. Bolts are parented to the fish they start from and are stored on that fish.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chain-lightning gun. It fires pooled bullets, shows a beam from the barrel to the shot point,
/// and links the fish around a hit with lightning bolts.
/// </summary>
public class FHGunSpark : FHGun {
    private const float FISH_FLICK_TIME = 1f;
    private const float LIGHTNING_LIFE_TIME = 0.8f;

    public PackedSprite effectSprite;

    //hit efffect sprite
    public override void Setup(FHPlayerController controller, ConfigGunInfoRecord gunInfo, ConfigGunPropertiesRecord gunProperties) {
        base.Setup(controller, gunInfo, gunProperties);
        // The hit-effect sprite starts its first animation only if it has one.
        if(effectSprite != null && effectSprite.animations.Length>0)
        {
            effectSprite.PlayAnim(0);
        }

    }


    protected override FHBullet doSpawnBullet(int betMultiplier, FHFish target) {
        FHBullet bullet = bulletPool.Spawn(bulletPrefab.transform).GetComponent<FHBullet>();
        bullet.BFSetup(this, gunProperties.bulletspeed, gunProperties.radius, betMultiplier, target);
        return bullet;
    }
    protected override void doBulletSound() {
        SingletonMono<FHAudioManager>.instance.PlaySound("sound_fire_megavolt");
    }
    //do start animation for line
    protected override void doSpawnEffectAfterShoot(Vector3 target, Vector3 targetForward, FHFish fishTarget = null) {
        BFImpact impact = effectPool.Spawn(shootEffectPrefab.transform).GetComponent<BFImpact>();
              // Kept hidden until Setup has placed and sized the beam; Setup then turns it on.
              impact.gameObject.SetActive(false);
              impact.Setup(this, target, targetForward, fishTarget);
    }
  
    protected override List<FHFish> CheckExplodeHitTargets(Vector3 bulletPosition, FHFish impactTarget) {
        // The hit list comes unchanged from the base gun; this override only adds the bolts.
        List<FHFish> targets = base.CheckExplodeHitTargets(bulletPosition, impactTarget);
        DrawChainLaser(targets);
        return targets;
    }

    private void DrawChainLaser(List<FHFish> fishes) {
        // Index 0 is the hub every bolt points to, so a list with fewer than two fish draws
        // nothing.
        for (int i=1;i<fishes.Count;i++)
        {
            float distance = (fishes[i]._transform.position - fishes[0]._transform.position).magnitude;
            GameObject boltObject = Instantiate<GameObject>(impactEffectPrefab);
            // Parenting with a zero local position makes the bolt start at the fish and move with
            // it.
            boltObject.transform.parent = fishes[i].transform;
            boltObject.transform.localPosition = Vector3.zero;
            FHLightningBolt bolt = boltObject.GetComponent<FHLightningBolt>();
            // The segment count is distance times five, truncated; for example, a distance of 4.3
            // gives 21.5, which becomes 21.
            bolt.zigs = (int)(distance * 50f / 10);
            bolt.target = fishes[0]._transform;
            bolt.lifeTime = LIGHTNING_LIFE_TIME;
            bolt.Init();
            // The bolt object is kept on the fish it starts from.
            fishes[i].particle = boltObject;
        }
    }
}
