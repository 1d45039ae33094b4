/*
 * OK is 0, so a default ResultCode reads as OK.
 */
using UnityEngine;


public enum ResultCode
{
	OK = 0,
	FAILED = 1,
	NOT_FOUND = 2,
	PENDING = 3,
	CLOSED = 4,
	TIME_OUT = 5,
	EXPIRED = 6,
	OTHER_PLAYING = 7
}
