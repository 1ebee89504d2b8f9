/*
 * Declares two values naming whether a singleton is destroyed on scene load or kept.
 */
using UnityEngine;

public enum ESingletonType {
	DESTROY_ON_LOAD,
	DONT_DESTROY
}
