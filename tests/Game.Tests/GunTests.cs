/*
 * Drives a seat's gun and its bullets frame by frame on a small table and checks where they fly,
 * bounce and stop, and which fish they hit. TableTest sets the play-area bounds in its constructor
 * and supplies builders. Gun wires a gun to pools, a bullet prefab and a seat before calling
 * Setup, Fish places a fish on the table plane, and LastBullet reads back what a fire call
 * spawned. Each test fires through BFOnFireBullet or spawns a bullet straight from a pool. It then
 * steps frames with RunUntil until the bullet or effect deactivates, and asserts on positions,
 * effects and fish hit counts.
 */
using System;
using PathologicalGames;
using UnityEngine;
using Xunit;

// A seat's gun and its bullets on a table built as the battle scene would (play area -10..10 x, -6..6 z).
public abstract class TableTest : GameTest
{
    protected TableTest()
    {
        // The bounds go on the shared FHSystem instance before any gun exists. The bounce test
        // relies on the top edge being z = 6 and the bottom z = -6.
        var sys = SingletonMono<FHSystem>.instance;
        sys.boundLeft = -10; sys.boundRight = 10; sys.boundBottom = -6; sys.boundTop = 6;
    }

    // A prefab: a blank placeholder asset with the components its art would carry.
    protected static GameObject Prefab(params Type[] components)
    {
        // Each call asks for a fresh Guid name, so no two calls share a path and components added
        // to one prefab stay off another.
        var go = Resources.Load<GameObject>("Prefabs/Test/" + Guid.NewGuid());
        foreach (var t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// Builds a gun at pos with a barrel child, a sprite with one animation, a collider, and bullet
    /// and effect pools on separate objects, so LastBullet and the effect lookups see only this
    /// gun's spawns. Without a seat, a new FHPlayerController is made, and its currentGun is set
    /// before Setup runs.
    /// </summary>
    protected static T Gun<T>(Vector3 pos, Type bullet, FHPlayerController seat = null, GunType type = GunType.Ice) where T : FHGun
    {
        var go = new GameObject("Gun");
        go.transform.position = pos;
        var gun = go.AddComponent<T>();
        gun.barrelAnchor = new GameObject("Barrel").transform;
        gun.barrelAnchor.SetParent(go.transform, false);
        gun.barrelSprite = go.AddComponent<PackedSprite>();
        gun.barrelSprite.animations = new[] { new TextureAnim() };
        gun.fastCollider = go.AddComponent<FHFastCollider>();
        gun.bulletPool = new GameObject("Bullets").AddComponent<SpawnPool>();
        gun.effectPool = new GameObject("Effects").AddComponent<SpawnPool>();
        gun.bulletPrefab = Prefab(bullet, typeof(PackedSprite));
        seat = seat ?? new GameObject("Seat").AddComponent<FHPlayerController>();
        seat.currentGun = gun;
        // The tests rely on these numbers. bulletspeed 10 gives the remote catch-up jump of 0.5 s
        // x 10 = 5 units. Radius 2.5 matches a fish 2 units from the hit being reached and one 14
        // away not. gunrate 2 is the bulletRate the homing test expects.
        gun.Setup(seat, new ConfigGunInfoRecord { guntype = type }, new ConfigGunPropertiesRecord { gunspeed = 0.4f, bulletspeed = 10, radius = 2.5f, gunrate = 2 });
        return gun;
    }

    protected static FHFish Fish(float x, float z, FHFishState state = FHFishState.Swimming)
    {
        var go = new GameObject("Fish");
        // Fish sit on y = 0, the plane that the table's x and z bounds describe.
        go.transform.position = new Vector3(x, 0, z);
        var fish = go.AddComponent<FHFish>();
        fish.fastCollider = go.AddComponent<FHFastCollider>();
        fish.state = state;
        return fish;
    }

    protected static FHBullet LastBullet(FHGun gun)
    {
        var pool = gun.bulletPool.transform;
        // The newest spawn is taken as the pool's last child; with nothing spawned, the index is
        // -1.
        return pool.GetChild(pool.childCount - 1).GetComponent<FHBullet>();
    }
}

public class GunTests : TableTest
{
    [Fact]
    public void BulletHomesOnLockedFishAndItsHitTellsTheFishAround()
    {
        var gun = Gun<FHGun>(new Vector3(0, 0, -5), typeof(FHBullet));
        gun.controller.CurrentBet = 3;
        FHFish locked = Fish(6, 3), near = Fish(8, 3), far = Fish(-8, 0);
        // Fired locally with uID 7 at the locked fish (6,3) from (0,-5) at bet 3. The bullet must
        // end past x = 4, and the hit must reach the fish 2 units away with the same bet but not
        // the one at (-8,0).
        gun.BFOnFireBullet(7, true, locked);
        FHBullet b = LastBullet(gun);
        Assert.Equal(7, b.uID);
        Assert.Equal(2, b.bulletRate);
        RunUntil(() => !b.gameObject.activeSelf, 200);
        Assert.True(b.transform.position.x > 4);
        Assert.Equal((1, 3), (locked.hitCount, locked.betMultiplier));
        Assert.Equal((1, 3), (near.hitCount, near.betMultiplier));
        Assert.Equal(0, far.hitCount);
    }

    [Fact]
    public void BulletBouncesTwiceAndIsCollectedOnTheThirdEdge()
    {
        // The plain and lighting bullets must follow the same bounce rule.
        foreach (var type in new[] { typeof(FHBullet), typeof(FHBulletLighting) })
        {
            var gun = Gun<FHGun>(new Vector3(0, 0, -5), type);
            gun.BFOnFireBullet(1, true, null);
            FHBullet b = LastBullet(gun);
            int flips = 0;
            float dir = 1;
            RunUntil(() =>
            {
                // A flip is counted each time forward.z changes sign against the last heading.
                // Starting at z = -5 heading up, the bullet meets the top (flip 1), then the
                // bottom (flip 2), and is collected at the top, ending at z = 6.
                if (b.transform.forward.z * dir < 0) { flips++; dir = -dir; }
                return !b.gameObject.activeSelf;
            }, 300);
            Assert.Equal(2, flips);
            Assert.Equal(6f, b.transform.position.z, 3);
        }
    }

    [Fact]
    public void RemoteBulletCatchesUpAndIsReAimed()
    {
        var gun = Gun<FHGun>(new Vector3(0, 0, -5), typeof(FHBullet));
        // Treats the remote shot as fired 0.1 s before it arrived. After one 0.02 s frame, the
        // bullet must stand 0.4 ahead of the muzzle at z = -5.
        gun.fBFElapseTime = 0.1f;
        gun.BFOnFireBullet(3, false, null);
        FHBullet b = LastBullet(gun);
        FrameLoop.Step(0.02f);
        Assert.Equal(-5f + 0.4f, b.transform.position.z, 3);
        // Re-aims with a timestamp 0.5 s old. From (2,0,1) heading +x at speed 10, it must land at
        // x = 2 + 0.5 x 10 = 7, facing +x.
        b.BFChangeDirPos(FHLanNetwork.GetNetworkTime() - 0.5f, new Vector3(1, 0, 0), new Vector3(2, 0, 1));
        Assert.True(b.transform.position == new Vector3(7, 0, 1));
        Assert.True(b.transform.forward == new Vector3(1, 0, 0));
    }

    [Fact]
    public void LineAndSparkBulletsEndAtTheFirstEdgeWithTheSparkGunsBeam()
    {
        // Both bullet kinds travel straight and stop at the first edge without bouncing.
        foreach (var type in new[] { typeof(FHBulletSpark), typeof(FHBulletLine) })
        {
            var gun = Gun<FHGunSpark>(new Vector3(0, 0, -5), type);
            gun.shootEffectPrefab = Prefab(typeof(BFImpact), typeof(PackedSprite));
            gun.BFOnFireBullet(1, true, null);
            FHBullet b = LastBullet(gun);
            RunUntil(() => !b.gameObject.activeSelf, 100);
            Assert.Equal(1f, b.transform.forward.z, 3);
            var beam = gun.effectPool.GetComponentInChildren<BFImpact>();
            // The beam spans from the muzzle at z = -5 to the top edge at z = 6, so it is centred
            // at 0.5 and is 11 long.
            Assert.Equal(0.5f, beam.transform.position.z, 3);
            Assert.Equal(11f, beam.GetComponent<PackedSprite>().height, 3);
            float shown = Time.realtimeSinceStartup;
            RunUntil(() => !beam.gameObject.activeSelf, 100);
            // The beam must stay up at least 0.4 s of real time after the bullet is gone.
            Assert.True(Time.realtimeSinceStartup - shown >= 0.4f);
        }
    }

    [Fact]
    public void SparkGunChainsLightningFromTheHitFishToThoseAround()
    {
        var gun = Gun<FHGunSpark>(new Vector3(0, 0, -5), typeof(FHBulletSpark));
        gun.impactEffectPrefab = Prefab(typeof(FHLightningBolt));
        FHFish hit = Fish(0, 2), near = Fish(2, 2);
        // The bolt is parented to the near fish 2 units away and aimed back at the hit fish, with
        // 10 zigs and a 0.8 s life. The hit fish gets none, and near.particle clears within 30
        // frames.
        gun.BFOnFireBullet(1, true, hit);
        RunUntil(() => near.particle != null, 100);
        var bolt = near.particle.GetComponent<FHLightningBolt>();
        Assert.Same(near.transform, bolt.transform.parent);
        Assert.Same(hit.transform, bolt.target);
        Assert.Equal(10, bolt.zigs);
        Assert.Null(hit.particle);
        Assert.Equal(0.8f, bolt.lifeTime);
        RunUntil(() => near.particle == null, 30);
    }

    [Fact]
    public void NukeShakesTheCameraAndHitsTheFirstLiveFishAtItsStart()
    {
        var cam = new GameObject("Main Camera").AddComponent<Camera>();
        // The tag makes this the camera that a Camera.main lookup finds.
        cam.tag = "MainCamera";
        cam.gameObject.AddComponent<FHCameraEffect>();
        var gun = Gun<FHGunNuke>(new Vector3(0, 0, -5), typeof(FHBullet));
        gun.controller.CurrentBet = 5;
        // The dead fish sits exactly at the gun's start (0,-5) and must be skipped. The live one,
        // half a unit off, is hit once with bet 5.
        FHFish dead = Fish(0, -5, FHFishState.Dead), live = Fish(0.5f, -4);
        gun.BFOnFireBullet(1, true, null);
        RunUntil(() => live.hitCount == 1, 10);
        Assert.Equal(5, live.betMultiplier);
        Assert.Equal(0, dead.hitCount);
        // The shake shows as the camera leaving local zero within 5 frames and returning to it
        // within 60.
        RunUntil(() => cam.transform.localPosition != Vector3.zero, 5);
        RunUntil(() => cam.transform.localPosition == Vector3.zero, 60);
    }

    [Fact]
    public void PowerupBulletFliesAtTheSeatsBetAndHitsTheLockedFish()
    {
        var gun = Gun<FHGunPowerup>(new Vector3(0, 0, -5), typeof(FHBullet));
        gun.controller.CurrentBet = 4;
        FHFish fish = Fish(6, 3);
        gun.BFOnFireBullet(1, true, fish);
        FHBullet b = LastBullet(gun);
        RunUntil(() => fish.hitCount == 1, 100);
        // The hit carries the seat's bet of 4, and the bullet is inactive by then.
        Assert.Equal(4, fish.betMultiplier);
        Assert.False(b.gameObject.activeSelf);
    }

    [Fact]
    public void EnergyShotFreezesAnotherGunAndAnOnlineShooterPassesFish()
    {
        foreach (bool online in new[] { false, true })
        {
            // Each pass gets its own x column, so objects left from the offline pass are off the
            // online bullet's path.
            float x = online ? 5 : -5;
            // The online pass uses an FHPlayerOnline seat. The offline pass passes null, so Gun
            // makes a local controller.
            var seat = online ? new GameObject("Remote").AddComponent<FHPlayerOnline>() : null;
            var shooter = Gun<FHGun>(new Vector3(x, 0, -5), typeof(FHBullet), seat, GunType.Volt);
            shooter.freezeImpactPrefab = Prefab();
            var target = Gun<FHGun>(new Vector3(x, 0, 4), typeof(FHBullet));
            target.freezeSprite = new GameObject("Freeze").AddComponent<FreezeSpriteController>();
            target.freezeSprite.VolEffect = new GameObject("Vol");
            target.freezeSprite.IceEffect = new GameObject("Ice");
            target.freezeSprite.PowerEffect = new GameObject("Pow");
            FHFish fish = Fish(x, 0);
            FrameLoop.Step();
            // The energy bullet is spawned from the shooter's pool and set up from the shooter
            // directly, without BFOnFireBullet.
            var b = shooter.bulletPool.Spawn(Prefab(typeof(FHEnergyBullet), typeof(PackedSprite)).transform).GetComponent<FHEnergyBullet>();
            b.EnergySetup(shooter);
            RunUntil(() => !b.gameObject.activeSelf, 100);
            // Offline, the shot hits the fish between the guns and the target stays unfrozen.
            // Online, it passes the fish, freezes the target gun at z = 4, and shows only the volt
            // effect.
            Assert.Equal(online ? 0 : 1, fish.hitCount);
            Assert.Equal(online, target.IsFrozen);
            Assert.Equal(online, target.freezeSprite.VolEffect.activeSelf);
            Assert.False(target.freezeSprite.IceEffect.activeSelf);
            if (!online) continue;
            // The freeze impact lands between z 2.9 and 3.3, short of the target gun at z = 4. The
            // freeze must then end within 200 frames.
            Assert.InRange(shooter.effectPool.transform.GetChild(0).position.z, 2.9f, 3.3f);
            RunUntil(() => !target.freezeSprite.VolEffect.activeSelf, 200);
            Assert.False(target.IsFrozen);
        }
    }
}
