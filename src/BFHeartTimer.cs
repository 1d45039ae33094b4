/*
 * Declares a singleton MonoBehaviour through SingletonMono that adds no members of its own.
 */
using UnityEngine;

public class BFHeartTimer : SingletonMono<BFHeartTimer> {

}
