using UnityEngine;

[SoundClip("fire")]
[SoundClip("hit")]
public class FHGunPowerup : FHGun {
    /// <summary>
    /// Sets up a bullet at the seat's bet, then plays the powerup fire sound and barrel animation 0.
    /// </summary>
    public override void BFOnFireBullet(int buID, bool bMine, FHFish target) {
        int betMultiplier = controller.GetCurrentBetMultiplier();

        FHBullet bullet = bulletPool.Spawn(bulletPrefab.transform).GetComponent<FHBullet>();
        bullet.BFSetup(this, gunProperties.bulletspeed, gunProperties.radius, betMultiplier, target);
        SingletonMono<FHAudioManager>.instance.PlaySound("sound_fire_powerup");
        barrelSprite.PlayAnim(0);
    }
}
