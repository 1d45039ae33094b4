using System.Collections.Generic;

/// <summary>
/// Bullets in flight. Removing a bullet that was never added does nothing.
/// </summary>
public class BFBulletManager : SingletonMono<BFBulletManager> {
    private HashSet<FHBullet> bullets = new HashSet<FHBullet>();

    public void Add(FHBullet bullet) {
        bullets.Add(bullet);
    }

    public void Remove(FHBullet bullet) {
        bullets.Remove(bullet);
    }
}
