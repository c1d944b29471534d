using UnityEngine;

/// <summary>
/// Empty behaviour; it adds nothing beyond being a component on the object.
/// </summary>
public class Crate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
}
