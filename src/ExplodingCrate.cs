using System.Linq;
using UnityEngine;

public class ExplodingCrate : MonoBehaviour {
    public Transform ExplodedCrate;

    public bool IsCrashed = false;

     public void Start()
     {
         // Assumes the broken version of the crate is the second child; the order of children
         // matters.
         ExplodedCrate = this.transform.GetChild(1);
     }

    void OnCollisionEnter(Collision collision)
    {
        // The IsCrashed flag keeps repeat terrain contacts from vibrating and bursting the crate
        // twice.
        if (collision.gameObject.tag == "Terrain")
        {
            if (!IsCrashed)
            {
                Handheld.Vibrate();
                IsCrashed = true;
                ExplodedCrate.gameObject.SetActive(true);
                DestroyCrate();
            }
        }
    }

    public void DestroyCrate()
    {
        // Pieces are unparented first, so they stay visible after this crate object is
        // deactivated. A copy of the list is walked, since each piece leaves it.
        foreach (Transform child in ExplodedCrate.Cast<Transform>().ToList())
        {
            child.transform.SetParent(null);
        }
        this.gameObject.SetActive(false);
    }
}
