/*
 * Nuke gun that fires pooled bullets with no fish target. A bullet hits the first live fish whose
 * collider touches a one-unit sphere at its start point. Each explosion also shakes the main
 * camera before the base gun works out the hit list.
 */
using System.Collections.Generic;
using UnityEngine;

[SoundClip("fire")]
[SoundClip("hit")]
public class FHGunNuke : FHGun {
    public override void BFOnFireBullet(int buID, bool bMine, FHFish target) {
        int betMultiplier = controller.GetCurrentBetMultiplier();

        FHBullet bullet = bulletPool.Spawn(bulletPrefab.transform).GetComponent<FHBullet>();
        // Passing null as the target lets the bullet fly without a fish to follow.
        bullet.BFSetup(this, gunProperties.bulletspeed, gunProperties.radius, betMultiplier, null);

        SingletonMono<FHAudioManager>.instance.PlaySound("sound_fire_megavolt");
        barrelSprite.PlayAnim(0);
    }

    protected override FHFish GetBulletHitTarget(Vector3 bulletPosStart, FHBullet bullet, Vector3 bulletPosEnd, out Vector3 hitPt) {
       HashSet<FHFish> activeFish =  SingletonMono<FHFishManager>.instance.GetActiveFishes();
       foreach (FHFish _fish in activeFish) {
            // Dead and dying fish can't be hit, so the bullet passes through them.
            if (_fish.state == FHFishState.Dead || _fish.state == FHFishState.Dying) {
                continue;
            }
            // The test uses the start position, but the reported hit point is the end position;
            // the first match in the set's iteration order wins.
            if (_fish.fastCollider.IsSphereOverlapped(bulletPosStart, 1f)) {
                hitPt = bulletPosEnd;
                return _fish;
            }
        }
        // When nothing overlaps, the hit point is zero and the target is null.
        hitPt = Vector3.zero;
        return null;
    }

    protected override List<FHFish> CheckExplodeHitTargets(Vector3 impactPosition, FHFish impactTarget) {

      // The shake runs before the base explosion check, on every explosion.
      FHCameraEffect cameraEffect =  Camera.main.gameObject.GetComponent<FHCameraEffect>();
      cameraEffect.Shake();
      return base.CheckExplodeHitTargets(impactPosition, impactTarget);

    }

}
