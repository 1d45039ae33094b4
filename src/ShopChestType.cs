/*
 * Chest kinds numbered 11 to 24, with None at 0, and three names matching FishType's numbers.
 */
using UnityEngine;

public enum ShopChestType
{
	None = 0,
	NormalChest = 11,
	GoldChest = 12,
	RareChest = 13,
	SpecialChest = 14,
	BlueChest = 15,
	RedChest = 16,
	GreenChest = 17,
	BlackChest = 18,
	WhiteChest = 19,
	BlueChestSp = 20,
	RedChestSp = 21,
	GreenChestSp = 22,
	BlackChestSp = 23,
	WhiteChestSp = 24
}
