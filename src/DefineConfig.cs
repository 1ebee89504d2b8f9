/*
 * Plain class with empty Start and Update; it does not derive from MonoBehaviour, so Unity never
 * calls them.
 */
using UnityEngine;

public class DefineConfig {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
