using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// A seat's cannon: spawns bullets from its pool, checks their hits on fish, and can be frozen by
/// an energy shot.
/// </summary>
public class FHGun : MonoBehaviour {
    public Transform barrelAnchor;
    public PackedSprite barrelSprite;
    public SpawnPool bulletPool;
    public SpawnPool effectPool;
    public GameObject bulletPrefab;
    public GameObject shootEffectPrefab;
    public GameObject impactEffectPrefab;
    public GameObject freezeImpactPrefab;
    public FreezeSpriteController freezeSprite;
    public FHFastCollider fastCollider;
    public float freezeTime = 3f;

    [HideInInspector]
    public FHPlayerController controller;
    [HideInInspector]
    public ConfigGunInfoRecord guninfo;
    [HideInInspector]
    public ConfigGunPropertiesRecord gunProperties;
    /// <summary>
    /// Catch-up delay of a remote shot, handed to the next bullet's BFSetup.
    /// </summary>
    [HideInInspector]
    public float fBFElapseTime;

    /// <summary>
    /// Seconds between shots; starts at gunspeed.
    /// </summary>
    public float CurrentSpeed { get; set; }

    private float freezeLeft;
    public bool IsFrozen { get { return freezeLeft > 0; } }

    public virtual void Setup(FHPlayerController controller, ConfigGunInfoRecord gunInfo, ConfigGunPropertiesRecord gunProperties) {
        this.controller = controller;
        this.guninfo = gunInfo;
        this.gunProperties = gunProperties;
        CurrentSpeed = gunProperties.gunspeed;
        SingletonMono<FHGunManager>.instance.AddGun(this);
    }

    void OnDestroy() {
        if (SingletonMono<FHGunManager>.IsInstanceValid())
            SingletonMono<FHGunManager>.instance.RemoveGun(this);
    }

    public virtual void BFOnFireBullet(int buID, bool bMine, FHFish target) {
        FHBullet bullet = doSpawnBullet(controller.GetCurrentBetMultiplier(), target);
        bullet.uID = buID;
        bullet.isMine = bMine;
        SingletonMono<BFBulletManager>.instance.Add(bullet);
        doBulletSound();
        if (barrelSprite.animations.Length > 0)
            barrelSprite.PlayAnim(0);
    }

    protected virtual FHBullet doSpawnBullet(int betMultiplier, FHFish target) {
        FHBullet bullet = bulletPool.Spawn(bulletPrefab.transform).GetComponent<FHBullet>();
        bullet.BFSetup(this, gunProperties.bulletspeed, gunProperties.radius, betMultiplier, target, fBFElapseTime);
        return bullet;
    }

    protected virtual void doBulletSound() {
        SingletonMono<FHAudioManager>.instance.PlaySound("sound_fire");
    }

    public void SpawnEffectAfterShoot(Vector3 target, Vector3 targetForward, FHFish fishTarget = null) {
        doSpawnEffectAfterShoot(target, targetForward, fishTarget);
    }

    protected virtual void doSpawnEffectAfterShoot(Vector3 target, Vector3 targetForward, FHFish fishTarget = null) {
    }

    /// <summary>
    /// True when the bullet hit a fish this tick: the fish hit and those around it are told, and the
    /// bullet is recycled.
    /// </summary>
    public bool CheckBulletImpact(FHBullet bullet, FHFish target) {
        Vector3 hitPt;
        FHFish fish = GetBulletHitTarget(bullet._prevPos, bullet, bullet.headPosition, out hitPt);
        if (fish == null)
            return false;
        foreach (FHFish hit in CheckExplodeHitTargets(hitPt, fish))
            hit.OnHit(bullet);
        bullet.DestroySelf();
        return true;
    }

    /// <summary>
    /// First live fish whose collider the swept segment start..end crosses.
    /// </summary>
    protected virtual FHFish GetBulletHitTarget(Vector3 bulletPosStart, FHBullet bullet, Vector3 bulletPosEnd, out Vector3 hitPt) {
        foreach (FHFish fish in SingletonMono<FHFishManager>.instance.GetActiveFishes()) {
            if (fish.state == FHFishState.Swimming && fish.fastCollider.IsLineSegmentIntersect(bulletPosStart, bulletPosEnd, out hitPt))
                return fish;
        }
        hitPt = Vector3.zero;
        return null;
    }

    /// <summary>
    /// The fish hit plus every other live fish within gunProperties.radius of the impact.
    /// </summary>
    protected virtual List<FHFish> CheckExplodeHitTargets(Vector3 impactPosition, FHFish impactTarget) {
        List<FHFish> targets = new List<FHFish>();
        targets.Add(impactTarget);
        foreach (FHFish fish in SingletonMono<FHFishManager>.instance.GetActiveFishes()) {
            if (fish != impactTarget && fish.state == FHFishState.Swimming && fish.fastCollider.IsSphereOverlapped(impactPosition, gunProperties.radius))
                targets.Add(fish);
        }
        return targets;
    }

    public void CollectBullet(Transform bullet) {
        bulletPool.Despawn(bullet);
    }

    /// <summary>
    /// Hit by another gun's energy shot: shows the shooter type's freeze effect for freezeTime.
    /// </summary>
    public void OnGetFreeze(GunType type) {
        freezeLeft = freezeTime;
        freezeSprite.DisableEffectSprite();
        freezeSprite.EnableEffect(type);
    }

    public void SpawnFreezeImpactEffects(Vector3 pos) {
        effectPool.Spawn(freezeImpactPrefab.transform).position = pos;
    }

    void Update() {
        if (freezeLeft <= 0)
            return;
        freezeLeft -= Time.deltaTime;
        if (freezeLeft <= 0)
            freezeSprite.DisableEffectSprite();
    }
}
