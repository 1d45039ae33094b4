/*
 * Bullet that spawns the gun's after-shot effect at its first wall contact, then removes itself.
 */
using UnityEngine;

//子弹发射后变成线 无限长（闪电）
public class FHBulletLine : FHBullet {
    protected override void doChangeDir(Vector3 vNor)
    {
        gun.SpawnEffectAfterShoot(_transform.position, _transform.forward);
        DestroySelf();
    }
}
