/*
 * Drives one level-selection button. UpdateBt fills in its number and star gauge and hides the
 * lock image when the level is open. Clicked either plays a refusal sound or, for an open level,
 * shrinks the button and asks the LevelSelectionManager to load level BtNum after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BtScripts : MonoBehaviour {

    public int BtNum;
    public LevelSelectionManager lvlselection;

    public Text ChiffreLabel;
    public Image StarsImage;

    public float StarsFill;
    public AudioClip BadChoiceSound;
    public GameObject LockImage;
	// Use this for initialization
	void Start ()
	{
	    // The manager is found by object name, so a scene object named exactly
	    // "LevelSelectionManager" must exist before Clicked can load anything.
	    lvlselection = GameObject.Find("LevelSelectionManager").GetComponent<LevelSelectionManager>();
	}
	
    public void UpdateBt()
    {
        // BtNum is zero-based, so button 0 shows the label "1".
        ChiffreLabel.text = (BtNum+1).ToString();
        // Each star fills a third of the image: for example, 3 stars give 0.99 and 1 star gives
        // 0.33.
        StarsImage.fillAmount = StarsFill * 0.33f;
        if (StarsFill > -1)
        {
            LockImage.gameObject.SetActive(false);
        }
    }

    public void Clicked()
    {
        // A negative StarsFill marks a locked level.
        if (StarsFill < 0)
        {
            AudioSource.PlayClipAtPoint(BadChoiceSound, Vector3.zero);
        }
        else
        {
            // The load waits for the 0.15-second shrink to finish and then for another 0.25
            // seconds in ClickBt.
            transform.DOScale(new Vector3(0.75f, 0.75f, 0.75f), 0.15f).OnComplete(() =>
            {
                StartCoroutine("ClickBt");

            });
            GetComponent<AudioSource>().Play();
        }
    }

    IEnumerator ClickBt()
    {
        yield return new WaitForSeconds(0.25f);
        lvlselection.LoadNow(BtNum);
    }
}
