/*
 * Values 1 and 2, so default 0 matches no member.
 */
using UnityEngine;

public enum Skin_Room
{
	AI = 1,
	Player = 2
}
