/*
 * Two gun categories, with Normal at 0 and Event at 1.
 */
using UnityEngine;

public enum GunTypeEvent {
    Normal = 0,
    Event = 1
}
