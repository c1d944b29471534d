/*
 * Shows the handbrake state on a UI image. Toogle flips HandBraking between 1 (engaged) and 0
 * (released) and then redraws. While engaged, the image pulses between white and faint red. When
 * released, it turns green.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HandBrakeToogle : MonoBehaviour
{
    public Image HandBrakePic;
    public int HandBraking = 1;


	// Use this for initialization
	void Start ()
	{
	    ShowBrakeState();
	}

   public void Toogle()
   {
       if (HandBraking == 1)
           HandBraking = 0;
       else
       {
           HandBraking = 1;
       }
       ShowBrakeState();
   }

    public void ShowBrakeState()
    {
        if (HandBraking == 1)
        {
            // Passing true completes the tagged tweens before killing them, so the earlier tween's
            // end colour is applied first.
            DOTween.Kill("BrakeBt", true);
            HandBrakePic.DOColor(new Color32(255, 255, 255, 255), 0.1f);
            // The tween loops forever until a later Kill with the "BrakeBt" id stops it.
            HandBrakePic.DOColor(new Color32(255,0,0,50), 0.25f).SetLoops(-1,LoopType.Yoyo).SetId("BrakeBt");

        }
        else
        {
            DOTween.Kill("BrakeBt", true);
            // This also stops any tween tagged "BrakeBtScale".
            DOTween.Kill("BrakeBtScale", true);
            HandBrakePic.DOColor(new Color32(0,255,0,255), 0.25f).SetId("BrakeBt");
        }

    }

}
