/*
 * Shows the free-ride results panel, adds the level's base cash to the saved player cash, and
 * reveals a continue panel five seconds later. A rewarded video ad can then be offered. The game
 * is paused while the ad plays, and a finished view credits the base score a second time.
 * baseScore and playerbasecash are captured when the results are shown, so that call must come
 * before the doubling.
 */
using System.Collections;
using System.Timers;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class UiWinFreeRide : MonoBehaviour
{
    public Text ResultsText;

    int baseScore;
    int playerbasecash;

    public GameObject BtDouble;
    public CanvasGroup ThisPanel;
    public CanvasGroup ContinuePanel;
    public void ShowFreeRideResultes(int basecash)
    {
        ThisPanel.DOFade(1,1);
        ThisPanel.interactable = true;
        ThisPanel.blocksRaycasts = true;
        StartCoroutine("showContinuePanel");
        baseScore = basecash;
        playerbasecash = GlobalsSingleton.Instance.PlayerCash;
        
        int cash = basecash + playerbasecash;
        ResultsText.text = "Your cash : " + playerbasecash
            + "\n Level score :" + baseScore
            + "\n Total Cash: " + cash;

        // The text is built before crediting, so playerbasecash is the balance before this level:
        // 100 held plus 40 earned shows a total of 140 and stores 140.
        GlobalsSingleton.Instance.PlayerCash += basecash;


        GlobalsSingleton.Instance.SaveProgress();
        GlobalsSingleton.Instance.LogPage("Finished Freeride/" + basecash);

    }

    IEnumerator showContinuePanel()
    {
        // WaitForSeconds uses scaled time, so the delay stalls while an ad holds timeScale at
        // zero.
        yield return new WaitForSeconds(5);
        ContinuePanel.DOFade(1, 1);
        ContinuePanel.interactable = true;
        ContinuePanel.blocksRaycasts = true;
    }
   public void DougleGainFreeRideMode()
    {
        int cash = baseScore*2 + playerbasecash;
        ResultsText.text = "Your cash : " + playerbasecash
         + "\n Level score :" + baseScore*2
         + "\n Total Cash: " + cash;
        // Only one more baseScore is added because the first award is already stored: with 40
        // earned, 140 becomes 180, matching the displayed total.
        GlobalsSingleton.Instance.PlayerCash += baseScore;
        GlobalsSingleton.Instance.SaveProgress();
        GetComponent<AudioSource>().Play();
    }

    public void ShowRewardedAd()
    {
        // The button is hidden before the readiness check, so it stays hidden even when no ad is
        // ready.
        BtDouble.SetActive(false);
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);

            Time.timeScale = 0.0f;
        }
       
    }


    private void HandleShowResult(ShowResult result)
    {
        // Undoes the pause from ShowRewardedAd for every result, including skipped or failed ads.
        Time.timeScale = 1.0f;
        switch (result)
        {
            case ShowResult.Finished:
                DougleGainFreeRideMode();
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }


    }
}
