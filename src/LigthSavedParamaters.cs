/*
 * At start, gives this object's Light hard shadows or none, following the global shadows flag.
 */
using UnityEngine;

public class LigthSavedParamaters : MonoBehaviour {
	// Use this for initialization
	void Start ()
	{
		if(GlobalsSingleton.Instance.shadows)
		{
			GetComponent<Light>().shadows = LightShadows.Hard;
		}
		else
		{
			GetComponent<Light>().shadows = LightShadows.None;
		}

	}
}
