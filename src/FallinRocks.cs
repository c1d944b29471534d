/*
 * Holds a rock still until FallNow lets physics drop it.
 */
using UnityEngine;

public class FallinRocks : MonoBehaviour
{

    private Rigidbody rb;
	// Use this for initialization
	void Start ()
	{
	    rb = GetComponent<Rigidbody>();
	}

    public void FallNow()
    {
        rb.isKinematic = false;
    }
}
