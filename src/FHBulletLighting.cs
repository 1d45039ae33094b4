/*
 * Bullet that keeps the base bounce behaviour without change.
 */
using UnityEngine;

//子弹发射后发生静电( 反弹
public class FHBulletLighting : FHBullet {


    protected override void doChangeDir(Vector3 vNor)
    {
        base.doChangeDir(vNor);
        
    }

  
}
