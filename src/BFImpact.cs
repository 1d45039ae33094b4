/*
 * Shows a shot effect that spans from the gun's barrel to the shot point and hides itself once a
 * time set by the gun has passed. Setup places, orients and stretches the sprite and then
 * activates it, and Update then counts down the lifetime on the real-time clock.
 */
using UnityEngine;

public class BFImpact : MonoBehaviour {
    private const float DEFAULT_HEIGHT = 12;
    private float lifeTime;
		private FHGun gun;
        private float startTime;
		public void Setup (FHGun gun, Vector3 target, Vector3 forward, FHFish fishTarget) {
				// The gun's speed value is used as the effect's lifetime in seconds.
				lifeTime = gun.gunProperties.gunspeed;
				this.gun = gun;
                startTime = Time.realtimeSinceStartup;
        // The effect sits halfway along the shot so it can stretch both ways; for example, a
        // barrel at (0,0,0) and a target at (0,10,0) give a position of (0,5,0) and a height of
        // 10.
        transform.position = Vector3.Lerp(gun.barrelAnchor.position, target, 0.5f);
        transform.forward = forward;
        PackedSprite packed = GetComponent<PackedSprite>();

        Debug.LogWarning("target : " +
                target);
        float distance = Vector3.Distance(gun.barrelAnchor.position, target);

        if (packed != null)
        {
            packed.height = distance;
        }

        gameObject.SetActive(true);
        if (packed != null && packed.animations.Length > 0)
        {
            packed.PlayAnim(0);
        }
    }
    void Update() {
        // The real-time clock keeps counting while time scale is changed.
        if (Time.realtimeSinceStartup - startTime >=lifeTime)
        {
        gameObject.SetActive(false);
    }
    }
}
