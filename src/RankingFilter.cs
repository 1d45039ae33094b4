/*
 * Three filters with explicit values 0 to 2, Local being the default.
 */
using UnityEngine;

public enum RankingFilter {
	LocalFilter = 0, 
	GlobalFilter = 1,
	FriendFilter = 2
}
