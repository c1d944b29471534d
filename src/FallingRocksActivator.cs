/*
 * Drops every rock in the list once, either when the player enters this trigger or when the A key
 * is pressed.
 */
using System.Collections.Generic;
using UnityEngine;

public class FallingRocksActivator : MonoBehaviour
{

    public List<FallinRocks> Rocks = new List<FallinRocks>();

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !hasbeenactivated)
        {
            // The flag is shared by both triggers, so whichever fires first uses up the single
            // activation.
            hasbeenactivated = true;

            MakeRocksFall();
        }
    }

    private bool hasbeenactivated;

    // Update is called once per frame
    public void Update()
    {
        // The A key is a second way to start the same fall.
        if (Input.GetKeyDown(KeyCode.A))
        {
            if (!hasbeenactivated)
            {
                hasbeenactivated = true;
                MakeRocksFall();
            }
        }
    }

    public void MakeRocksFall()
    {
        // Each rock falls only if its own Start has already cached its rigidbody.
        foreach (FallinRocks rock in Rocks)
        {
            rock.FallNow();
        }
    }
}
