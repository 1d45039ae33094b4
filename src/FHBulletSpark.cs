/*
 * Bullet that, at its first wall contact, spawns the gun's after-shot effect and removes itself.
 */
using UnityEngine;

//子弹发射后变成一个点（火花）
public class FHBulletSpark : FHBullet {


    protected override void doChangeDir(Vector3 vNor)
    {
        gun.SpawnEffectAfterShoot(transform.position, transform.forward);
        DestroySelf();
    }

	 

}
