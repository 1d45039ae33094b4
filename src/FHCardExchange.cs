/*
 * Declares a singleton MonoBehaviour whose body adds no members.
 */
using UnityEngine;

public class FHCardExchange : SingletonMono<FHCardExchange>
{

}
