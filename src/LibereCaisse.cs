/*
 * At start, moves every listed transform to the scene root, keeping its world position.
 */
using UnityEngine;

public class LibereCaisse : MonoBehaviour {
	public Transform[] Caisses;
	public int NombreCaisse;
	// Use this for initialization
	void Start () {
		foreach (Transform item in Caisses)
		{
			item.gameObject.transform.SetParent(null);
		}
	}
}
