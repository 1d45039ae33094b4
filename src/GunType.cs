using UnityEngine;

public enum GunType{
    /// <summary>
    /// Starts at 1, so a zero value is not a valid gun type.
    /// </summary>
    Pow = 1, //Normal
    Ice = 2, //Cold bullet
    Volt = 3, //Electric
}
