/*
 * Starts at 1, so default(GunRarity), which is 0, matches no named member.
 */
using UnityEngine;


public enum GunRarity
{
    Common = 1,
    Rare = 2,
    Epic = 3,
    Lengend = 4,
    Ultimate = 5
}
