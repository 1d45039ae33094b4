using UnityEngine;

[SoundClip("fire")]
[SoundClip("hit")]
public class FHGunPowerup : FHGun {
    /// <summary>
    /// Plays the powerup fire sound and barrel animation 0 on every fire.
    /// </summary>
    public override void BFOnFireBullet(int buID, bool bMine, FHFish target) {
        int betMultiplier = controller.GetCurrentBetMultiplier();

        FHBullet bullet = bulletPool.Spawn(bulletPrefab.transform).GetComponent<FHBullet>();
        SingletonMono<FHAudioManager>.instance.PlaySound("sound_fire_powerup");
        barrelSprite.PlayAnim(0);
    }
}
