/*
 * Seven fade modes, with In at 0 as the default value.
 */
using UnityEngine;

public enum FadeInOutStatus
{
    In,
    Out,
    InOut,
    In_OutAfterCollision,
    InAfterCollision,
    OutAfterCollision,
    InOutAfterCollision
}
