/*
 * Moves a bullet across a bounded playing area each physics step, steering toward a target fish
 * while that fish lies inside the bounds and otherwise flying straight along its facing. BFSetup
 * places it at the gun barrel, copies speed, bet and power from the gun, and takes an elapsed time
 * so a late shot can catch up. Each FixedUpdate moves first, then asks the gun for a fish hit,
 * then a subclass hook for other hits, and checks the walls only if neither hit. Leaving the
 * bounds clamps the bullet to the edge and reflects it twice at most; the next wall contact calls
 * DestroySelf.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class FHBullet : MonoBehaviour
{
    public float size;
    public float speed;
    public int betMultiplier;
    public int uID = -1;
    public bool isMine = false;
	
    /// <summary>
    /// bullet power
    /// </summary>
    public int bulletRate { get; protected set; }
    private float prevTime = 0.0f;
    public float elapsedTime = 0.0f;
    [HideInInspector]
    public bool isEnergyBullet = false;

    protected FHGun gun;
    private Renderer _renderer;
    public Vector3 _prevPos { get; private set; }
    public Transform _transform { get; private set; }

    public GameObject particle;
    private FHFish TargetFish;

    private float fElapse = 0;
    private float fLastEventTime;

    private int _reflectTime = 0;

    private float startFireTime = 0;

    public void BFSetup(FHGun gun, float speed, float aoe, int betMultiplier, FHFish fishTarget, float fTime = 0)
    {
        startFireTime = FHLanNetwork.GetNetworkTime() - fTime;

        // While fElapse is positive, FixedUpdate adds a second forward move each step. With fTime
        // 0.1 and a 0.02 step, the bullet moves at double speed for roughly four steps.
        fElapse = fTime;

        // _transform is cached in Awake, so this must not run before Awake.
        _transform.position = gun.barrelAnchor.position;
        _transform.forward = gun.barrelAnchor.forward;
        this.speed = speed;
        this.betMultiplier = betMultiplier;
        this.gun = gun;
        TargetFish = fishTarget;
        // Subclasses may overwrite this after the call, as FHEnergyBullet does.
        bulletRate = gun.gunProperties.gunrate;
        doPlayAnimation();
        if (particle != null)
        {
            Destroy(particle);
        }
        
    }

    /// <summary>
    /// Front tip, size units ahead of the centre along the facing.
    /// </summary>
    public Vector3 headPosition
    {
        get
        {
            return _transform.position + transform.forward * size;
        }
    }

    /// <summary>
    /// Needs a PackedSprite component, and plays the first animation only if it has any.
    /// </summary>
    protected virtual void doPlayAnimation()
    {
        PackedSprite packSprite = GetComponent<PackedSprite>();
        if (packSprite.animations.Length > 0)
        {
            GetComponent<PackedSprite>().PlayAnim(0);
        }
    }

    void Awake()
    {
        _transform = transform;
        _renderer = GetComponentInChildren<Renderer>();
    }

    void OnSpawned()
    {
        prevTime = Time.realtimeSinceStartup;
        elapsedTime = 0;
    }

   

    void FixedUpdate()
    {
        float deltaTime = Time.fixedDeltaTime;
        // Saved before moving so that the segment from _prevPos to headPosition covers this step's
        // path.
        _prevPos = _transform.position;

        // 方向修正
        if (IsVisibleTarget())
        {
            // The direction is recomputed every step, so the bullet keeps turning toward a fish
            // that moves.
            Vector3 dir = TargetFish._transform.position - _transform.position;
            dir.Normalize();
            _transform.position = _transform.position + dir * speed * deltaTime;
        }
        else
        {
            _transform.position = _transform.position + _transform.forward * speed * deltaTime;
        }


        if (fElapse > 0)
        {
            fElapse -= deltaTime;
            if (fElapse > 0)
            {
                // This catch-up move always follows forward, even when the step above steered
                // toward a fish.
                _transform.position = _transform.position + _transform.forward * speed * deltaTime;
            }
            else
            {
                fElapse = 0;
            }
        }


        // Until BFSetup assigns a gun, the bullet still moves but is never tested for hits or
        // walls.
        if (gun == null)
        {
            return;
        }

        // Short-circuit order: a fish hit skips the other-impact test, and either hit skips the
        // wall check.
        if (!checkFishImpact() && !checkOtherImpact())
        {
            CheckReflect();
        }
    }

    protected virtual bool checkFishImpact()
    {
        return gun.CheckBulletImpact(this,TargetFish);
    }

    protected virtual bool checkOtherImpact()
    {
        return false;
    }
    
    private bool IsVisible()
    {
        // Bounds are inclusive, with x running from left to right and z from bottom up to top, so
        // a bullet exactly on an edge still counts as inside.
        if (_transform.position.x >= SingletonMono<FHSystem>.instance.boundLeft && _transform.position.x <= SingletonMono<FHSystem>.instance.boundRight && 
            _transform.position.z <= SingletonMono<FHSystem>.instance.boundTop && _transform.position.z >= SingletonMono<FHSystem>.instance.boundBottom)
        {
            return true;
        }
        return false;
    }

    private bool IsVisibleTarget()
    {
        // A target fish outside the bounds does not steer the bullet.
        if (TargetFish != null && 
            TargetFish._transform.position.x >= SingletonMono<FHSystem>.instance.boundLeft && TargetFish._transform.position.x <= SingletonMono<FHSystem>.instance.boundRight &&
            TargetFish._transform.position.z <= SingletonMono<FHSystem>.instance.boundTop && TargetFish._transform.position.z >= SingletonMono<FHSystem>.instance.boundBottom)
        {
            return true;
        }
        return false;
    }

    public void CheckReflect()
    {
        if (IsVisible())
        {
            return;
        }
        // Each later test overwrites vNor. At a corner such as x below left and z above top, both
        // axes are clamped but only the z normal is used.
        Vector3 vNor = Vector3.zero;
        bool isRefect = false;
        if (_transform.position.x <= SingletonMono<FHSystem>.instance.boundLeft)
        {
            //向量x 分量反向
            vNor = new Vector3(1, 0, 0);
            // Clamping also sets y to 0.
            _transform.position = new Vector3(SingletonMono<FHSystem>.instance.boundLeft, 0, _transform.position.z);
            isRefect = true;
        }

        if (_transform.position.x >= SingletonMono<FHSystem>.instance.boundRight)
        {
            //向量x 分量反向
            vNor = new Vector3(-1, 0, 0);
            _transform.position = new Vector3(SingletonMono<FHSystem>.instance.boundRight, 0, _transform.position.z);
            isRefect = true;
        }

        if (_transform.position.z >= SingletonMono<FHSystem>.instance.boundTop)
        {
            //向量z分量反向
            vNor = new Vector3(0, 0, -1);
            _transform.position = new Vector3(_transform.position.x, 0, SingletonMono<FHSystem>.instance.boundTop);
            isRefect = true;
        }
        if (_transform.position.z <= SingletonMono<FHSystem>.instance.boundBottom)
        {
            //向量z分量反向
            vNor = new Vector3(0, 0, 1);
            _transform.position = new Vector3(_transform.position.x, 0, SingletonMono<FHSystem>.instance.boundBottom);
            isRefect = true;
        }

        if (isRefect)
        {
            doChangeDir(vNor);
        }
    }


	/// <summary>
	/// The reflect counter is reset so that a reused bullet starts with no bounces.
	/// </summary>
	public void DestroySelf()
    {       
        SingletonMono<BFBulletManager>.instance.Remove(this);
        gun.CollectBullet(_transform);
        _reflectTime = 0;
    }

    #region 同步
    public void BFChangeDirPos(float fTime,Vector3 vDir, Vector3 vPos)
    {
        // Extrapolates from the sent position. At speed 10, a message 0.05 seconds old places the
        // bullet 0.5 units along vDir from vPos.
        float elapseTime = FHLanNetwork.GetNetworkTime() - fTime;
        _transform.forward = vDir;
        Vector3 vCurPos = vPos + vDir * speed * elapseTime;
        Vector3 path = vCurPos - _transform.position;
        // This sets the position to vCurPos.
        _transform.position = _transform.position + path;
    }

   
#endregion

    protected virtual void doChangeDir(Vector3 vNor)
    {
        // Counts 0 and 1 reflect, so the third wall contact removes the bullet.
        if (_reflectTime == 2)
        {
            DestroySelf();
        }
        else
        {
            // Mirrors the facing about the wall normal. Forward (-1,0,0.5) against the left wall
            // normal (1,0,0) becomes (1,0,0.5).
            Vector3 vDir = Vector3.Reflect(_transform.forward, vNor);
            vDir.y = 0;
            _transform.forward = vDir;
            _reflectTime++;
            // Cleared so that homing does not pull the bullet back toward the wall after a bounce.
            TargetFish = null;
        }


    }

    public void CheckVisible()
    {
        if (!IsVisible())
        {
            // Only returns the bullet to the gun, without the manager removal or counter reset
            // done by DestroySelf.
            gun.CollectBullet(_transform);
        }
    }


    /// <summary>
    /// Draws a cross of half-length size along the facing and sideways; the sideways arm matches
    /// the crosswise segment FHEnergyBullet tests.
    /// </summary>
    void OnDrawGizmos()
    {
        
        Gizmos.color = Color.red;
        Vector3 dis = transform.forward * size;
        Gizmos.DrawLine(transform.position - dis, transform.position + dis);
        Vector3 from = transform.position - transform.right * size;
        Vector3 to = transform.position + transform.right * size;
        Gizmos.DrawLine(from, to);
    }



}
