using UnityEngine;

public class ForestGuyController : MonoBehaviour
{

    public enum AnimToPlay { Avancer, Ralentir, Stop };
    public Animator _animator;
    public AnimToPlay AnimAjouer;
    public bool ShouldLookAt;
    public Transform Target;
	// Use this for initialization
	void Start ()
	{
        // The state name is the enum name, so Animator states must be named exactly Avancer,
        // Ralentir or Stop.
        _animator.Play(AnimAjouer.ToString());
	}
	
	// Update is called once per frame
	void Update () {
	    if (!ShouldLookAt)
	    {
	        return;
	    }

	    if (Target == null)
	    {
	        getTarget();
	    }
	    else
	    {
	        transform.LookAt(Target.position);
	    }
	}

    public void getTarget()
    {
        // Looks up the object named "Truck" every frame until one is found.
        GameObject truck = GameObject.Find("Truck");
        if (truck != null)
            Target = truck.transform;
    }
}
