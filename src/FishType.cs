/*
 * Fish kinds None 0 to HeartFish 9, then chests jump to 11 through 14.
 */
using UnityEngine;

public enum FishType
{
	None,
	Connected,
	DoublePoint,
	Boss,
	MultiKill,
    AddHitTimes,
	BigBoom,
	LaserEventMultiKill,
	BonusGameCoupon,
	HeartFish,
	NormalChest = 11,
	GoodChest,
	RareChest,
	SpecialChest,

}
