/*
 * Bullet that freezes other players' guns. EnergySetup fires it at a fixed speed with no target
 * fish, the controller's current bet and the gun's stored elapse time, then replaces its power
 * with the gun's power rate. Each physics step it tests the other active guns, and the first one
 * hit is frozen with this gun's type, an effect and sound play, and the bullet removes itself.
 */
using UnityEngine;

public class FHEnergyBullet : FHBullet 
{
    private const float ENERGY_SPEED = 10f;

    public void EnergySetup(FHGun gun)
    {
        
        // BFSetup sets bulletRate from gunrate, so the power-rate override must come after it.
        BFSetup(gun, ENERGY_SPEED, gun.gunProperties.radius, gun.controller.CurrentBet, null, gun.fBFElapseTime);
        isEnergyBullet = true;
        this.bulletRate = gun.gunProperties.GetPowerRate();
       
    }

    // 因为只有自己能沾到别人（自己发的能量柱，在别人面前不动 
    protected override bool checkFishImpact()
    {
        if (gun.controller is FHPlayerOnline)
        {
            return false;
        }
        return base.checkFishImpact();
    }

	/// <summary>
	/// 检测是否打到了其它炮 冰冻
	/// </summary>
	/// <returns></returns>
    protected override bool checkOtherImpact()
    {
        Vector3 impactPos = Vector3.zero;
        FHGun impactGun = getGunImpact(out impactPos);
        if (impactGun == null)
        {
            return base.checkOtherImpact();
        }
        else
        {
            Debug.LogWarning("guninfo :" +gun.guninfo.guntype + "===" + impactPos);
            impactGun.OnGetFreeze(gun.guninfo.guntype);
            gun.SpawnFreezeImpactEffects(impactPos);
            SingletonMono<FHAudioManager>.instance.PlaySound("energy_hit", 0);
            DestroySelf();
            // Returning true keeps FixedUpdate from running the wall check after the bullet is
            // removed.
            return true;
        }
    }


    /// <summary>
    /// Guns are told apart by name, so a gun sharing this gun's name is skipped. Each gun is tested
    /// with the swept path from _prevPos to headPosition, then with a crosswise segment 2*size wide
    /// through the centre, and the first gun hit in list order is returned.
    /// </summary>
    private FHGun getGunImpact(out Vector3 impactPos)
    {
        var otherGuns = SingletonMono<FHGunManager>.instance.GetActiveGuns();
        foreach (var otherGun in otherGuns)
        {
            if (otherGun.name == gun.name)
            {
                continue;
            }
            Vector3 from = _transform.position - transform.right * size;
            Vector3 to = _transform.position + transform.right * size;
            if (otherGun.fastCollider.IsLineSegmentIntersect(_prevPos, headPosition, out impactPos))
            {
               return otherGun;
            }else if(otherGun.fastCollider.IsLineSegmentIntersect(from, to, out impactPos))
            {
                return otherGun;
            }
            
        }
        // An out parameter must be set on every path, so it is zero when nothing is hit.
        impactPos = Vector3.zero;
        return null;
    }
}
