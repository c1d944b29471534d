/*
 * Watches a rigidbody's squared speed each frame and slides a stuck panel on screen after the
 * vehicle has stayed nearly still long enough. It slides the panel back off once the vehicle
 * speeds up. Update drives the timer and the isMoving flag that IsMoving exposes. CheckMovement is
 * a separate test over a short history of speeds. IsInterfaceVisible is shared by the show and
 * hide methods and decides whether a slide starts.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class IsVehicleMoving : MonoBehaviour
{
    /// <summary>
    /// This is the number of entries kept in previousLocations.
    /// </summary>
    private const int noMovementFrames = 3;
    //set this from the inspector
    public Rigidbody objectTransfom;
    public bool isMoving;
    public CanvasGroup StuckInterface;
    private bool IsInterfaceVisible = false;
    public bool IsMoving
    {
        get
        {
            return isMoving;
        }
    }

    private bool Inited = false;
    public float speed = 0;
    private float OldSpeed = 0;
    public float timer = 0.0f;
    public float noMovementThreshold = 0.1f;
    /// <summary>
    /// The array stores squared speeds, not positions, with the oldest first.
    /// </summary>
    public float[] previousLocations = new float[noMovementFrames];
    /// <summary>
    /// This is how many seconds the speed must stay under the threshold before the panel is shown.
    /// </summary>
    public float TempsArret = 5;

    public void Start()
    {
     }

   	private void InitSnapshot()
	{
		//record current speeds
		for (int i = 0; i < previousLocations.Length; i++)
        {
            previousLocations[i] = objectTransfom.velocity.sqrMagnitude;
		}
	}

    private void Update()
    {
        if (objectTransfom == null)
            return;

        speed = objectTransfom.velocity.sqrMagnitude;
        // The threshold applies to squared speed, so 0.1 means about 0.32 units per second.
        if (objectTransfom.velocity.sqrMagnitude > noMovementThreshold)
        {
            timer = 0;
            isMoving = true;
            HideStuckInterface();
        }
        else
        {
            // The timer grows only during slow frames, and any faster frame resets it. With
            // TempsArret at 5, the panel appears after five continuous seconds of near stillness.
            timer += Time.deltaTime;
            if (timer > TempsArret)
            {
                isMoving = false;
                ShowStuckInterface();
            }
        }


        
    }


	private void CheckMovement()
	{
        if (objectTransfom == null)
            return;

        // The first call only fills the history with the current speed and returns, so comparisons
        // begin on the second call.
        if (!Inited)
        {
            Inited = true;
            InitSnapshot();
            return;
        }

		//move existing locations

		for (int i = 0; i < previousLocations.Length - 1; i++)
		{
			// Shifting left drops the oldest entry and frees the last slot for the newest speed.
			previousLocations[i] = previousLocations[i + 1];
		}

		//save current speed
        speed = objectTransfom.velocity.sqrMagnitude;

        previousLocations[previousLocations.Length - 1] = speed;

		//check if we're moving
		for (int i = 0; i < previousLocations.Length - 1; i++)
		{
            // The first neighbouring pair whose speeds differ by less than the threshold marks the
            // vehicle as not moving and ends the loop. For example, [2.0, 2.0, 1.5] fails on its
            // first pair.
            if (Mathf.Abs(previousLocations[i] - previousLocations[i + 1]) >= noMovementThreshold)
			{
			    isMoving = true;
			    HideStuckInterface();
			}
			else
			{
			    isMoving = false;
			    ShowStuckInterface();
				break;
			}
		}
	}

	private void OnDestroy()
	{
		CancelInvoke("checkMovement");
	}


	public void ShowStuckInterface()
	{
        if (!IsInterfaceVisible)
        {
            // The flag becomes true only when the one-second slide to local x 320 finishes.
            StuckInterface.transform.DOLocalMoveX(320, 1f, false).OnComplete(() =>
             {
                 IsInterfaceVisible = true;
             });
            
        }
    }

public void HideStuckInterface()
{
    if (IsInterfaceVisible)
    {
        timer = 0;
        // The flag is cleared at once, before the one-second slide to local x 800 ends.
        IsInterfaceVisible = false;
        StuckInterface.transform.DOLocalMoveX(800, 1f, false).OnComplete(() =>
        {
            IsInterfaceVisible = false;
        });

    }
}
}
