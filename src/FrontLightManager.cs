/*
 * Turns the truck's front lights on or off once at start, following the scene's AtmosphereManager
 * setting.
 */
using UnityEngine;

public class FrontLightManager : MonoBehaviour
{

    public GameObject[] FrontLights;
	// Use this for initialization
	void Start ()
    {
	    // This requires an AtmosphereManager in the scene when Start runs.
	    if (FindObjectOfType<AtmosphereManager>().NeedTruckLight)
	    {
	        foreach (GameObject gam in FrontLights)
	        {
	            gam.gameObject.SetActive(true);
	        }
	    }
	    else
	    {
	        foreach (GameObject gam in FrontLights)
	        {
                gam.gameObject.SetActive(false);
            }
	    }
	}
    
}
